/*
 * Maps a ranked score to a name and an icon, loading each icon from the dw asset bundle on first
 * use and caching it until Close releases the bundle references. The score and name arrays are
 * parallel and must stay the same length.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 段位 按排位积分分段,段位图标从AB包加载一次,Close时释放
/// </summary>
public class DWManager : Singleton<DWManager>
{
    //每个段位的最低积分
    private int[] dwScores = { 0, 100, 300, 600, 1000, 1500 };
    private string[] dwNames = { "青铜", "白银", "黄金", "铂金", "钻石", "王者" };
    private string abPath = Application.streamingAssetsPath + "/GameRes/dw";
    private Dictionary<int, Sprite> spriteDic = new Dictionary<int, Sprite>();

    private int GetDWIndex(int score)
    {
        // Scans every threshold and keeps the last one not above the score, so thresholds must be
        // ascending; e.g. 650 passes 0, 100, 300 and 600, giving index 3, while any negative score
        // stays at 0.
        int index = 0;
        for (int i = 0; i < dwScores.Length; i++)
        {
            if (score >= dwScores[i])
            {
                index = i;
            }
        }
        return index;
    }

    public string GetDWStr(int score)
    {
        return dwNames[GetDWIndex(score)];
    }

    public Sprite GetDWSprite(int score)
    {
        int index = GetDWIndex(score);
        Sprite sprite = null;
        if (!spriteDic.TryGetValue(index, out sprite))
        {
            sprite = Singleton<ResManager>.Instance.ResLoadTforAsset<Sprite>("dw_" + index, abPath, true);
            // A failed load is not cached, so the next call for that index tries again.
            if (sprite != null)
            {
                spriteDic.Add(index, sprite);
            }
        }
        return sprite;
    }

    /// <summary>
    /// 释放加载的段位图标
    /// </summary>
    public void Close()
    {
        foreach (var item in spriteDic.Values)
        {
            Singleton<ResManager>.Instance.ReleaseUnInsAsset(abPath, item);
        }
        spriteDic.Clear();
    }
}
