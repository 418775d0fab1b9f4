/*
 * While enabled, sends a heartbeat request about every 5 seconds of frame time.
 */
using Protocol.Code;
using UnityEngine;

/// <summary>
/// 心跳 打开后每隔一段时间向服务端发送一次
/// </summary>
public class HeartBeatManager : MonoSingleton<HeartBeatManager>
{
    private const float interval = 5;
    private bool isActive;
    private float time;

    public void SetActive(bool active)
    {
        this.isActive = active;
    }

    void Update()
    {
        if (isActive)
        {
            time += Time.deltaTime;
            // The timer keeps its value while disabled, so the first send after re-enabling can
            // come sooner than 5 seconds.
            if (time >= interval)
            {
                time = 0;
                MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.ACCOUNT, AccountCode.HEART_BEAT_CREQ);
            }
        }
    }
}
