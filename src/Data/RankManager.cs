/*
 * Reads and writes the cached leaderboard as JSON in RankData.json under the persistent data path,
 * the other file GameStartManager checks for at startup.
 */
using UnityEngine;

/// <summary>
/// 本地排行榜缓存的读写
/// </summary>
public class RankManager : Singleton<RankManager>
{
    public const string FileName = "RankData.json";

    public RankDataDic Read()
    {
        return JsonDataManager.ReadData<RankDataDic>(Application.persistentDataPath + "/" + FileName);
    }

    public void Write(RankDataDic data)
    {
        JsonDataManager.WriteData(data, Application.persistentDataPath + "/" + FileName);
    }
}
