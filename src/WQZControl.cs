using System.Collections.Generic;
using UnityEngine;

public class WQZControl : MonoSingleton<WQZControl>
{
    public static System.Action<int> playTownDown;
    public static System.Action<bool> onFightValueChange;

    public void StartFight() { throw new System.NotImplementedException("D"); }
    public bool GetIsFight() { throw new System.NotImplementedException("D"); }
    public void SetIsFight() { throw new System.NotImplementedException("D"); }
    public void SendNullChessMsg() { throw new System.NotImplementedException("D"); }
    public void ProgressNullChessMsg() { throw new System.NotImplementedException("D"); }
    public void ZhiXingHuiQi() { throw new System.NotImplementedException("D"); }
    public void SetDianBool(bool show) { throw new System.NotImplementedException("D"); }
    public void SetWindDian(List<Vector3> posList) { throw new System.NotImplementedException("D"); }
    public void SetBiaoPos(Vector3 pos) { throw new System.NotImplementedException("D"); }
}
