using UnityEngine;

public class DWManager : Singleton<DWManager>
{
    public string GetDWStr(int score) { throw new System.NotImplementedException("C"); }
    public Sprite GetDWSprite(int score) { throw new System.NotImplementedException("C"); }
    public void Close() { throw new System.NotImplementedException("C"); }
}
