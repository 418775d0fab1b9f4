/*
 * Reads and writes the local settings as JSON in AllMsgData.json under the persistent data path, a
 * file GameStartManager copies there at startup when missing.
 */
using UnityEngine;

/// <summary>
/// 本地设置数据的读写
/// </summary>
public class AllGameMsgManager : Singleton<AllGameMsgManager>
{
    public const string FileName = "AllMsgData.json";

    public AllMsgData Read()
    {
        return JsonDataManager.ReadData<AllMsgData>(Application.persistentDataPath + "/" + FileName);
    }

    public void Write(AllMsgData data)
    {
        JsonDataManager.WriteData(data, Application.persistentDataPath + "/" + FileName);
    }
}
