/*
 * Loads assets from AssetBundles by file path, opening each bundle once and counting references to
 * it. Each successful load through ResLoadInstanceGameObjct or ResLoadTforAsset adds one
 * reference, and each ReleaseInsGameObject or ReleaseUnInsAsset call removes one. At zero the
 * bundle is unloaded along with its assets. A load that finds no asset gives its reference back at
 * once, so callers release only what they actually received.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理 每个AB包路径只加载一次,按引用计数释放
/// </summary>
public class ResManager : Singleton<ResManager>
{
    private Dictionary<string, AssetBundle> abDic = new Dictionary<string, AssetBundle>();
    private Dictionary<string, int> abRefDic = new Dictionary<string, int>();

    private AssetBundle LoadAB(string path)
    {
        AssetBundle ab = null;
        if (path == null)
        {
            return null;
        }
        if (!abDic.TryGetValue(path, out ab))
        {
            ab = AssetBundle.LoadFromFile(path);
            if (ab == null)
            {
                return null;
            }
            abDic.Add(path, ab);
            // Starts at 0 so that the shared increment below gives a newly opened bundle a count
            // of 1.
            abRefDic.Add(path, 0);
        }
        abRefDic[path]++;
        return ab;
    }

    private void UnLoadAB(string path)
    {
        // Releasing an unknown or already unloaded path does nothing.
        if (path != null && abRefDic.ContainsKey(path))
        {
            abRefDic[path]--;
            if (abRefDic[path] <= 0)
            {
                // Unload(true) also destroys every asset loaded from this bundle, including any
                // still shown.
                abDic[path].Unload(true);
                abDic.Remove(path);
                abRefDic.Remove(path);
            }
        }
    }

    /// <summary>
    /// 加载并实例化物体
    /// </summary>
    /// <param name="isLoadNewSceneDestroy">是否跨场景销毁</param>
    public GameObject ResLoadInstanceGameObjct(string name, string path, bool isLoadNewSceneDestroy, Transform parent)
    {
        AssetBundle ab = LoadAB(path);
        if (ab == null)
        {
            return null;
        }
        GameObject prefab = ab.LoadAsset<GameObject>(name);
        if (prefab == null)
        {
            UnLoadAB(path);
            return null;
        }
        GameObject obj = Object.Instantiate(prefab, parent);
        obj.name = name;
        // With isLoadNewSceneDestroy false the object survives scene loads and stays until it is
        // released.
        if (!isLoadNewSceneDestroy)
        {
            Object.DontDestroyOnLoad(obj);
        }
        return obj;
    }

    /// <summary>
    /// 加载不实例化的资源
    /// </summary>
    public T ResLoadTforAsset<T>(string name, string path, bool isCache) where T : Object
    {
        AssetBundle ab = LoadAB(path);
        if (ab == null)
        {
            return null;
        }
        T asset = ab.LoadAsset<T>(name);
        if (asset == null)
        {
            UnLoadAB(path);
        }
        return asset;
    }

    /// <summary>
    /// 释放实例化的物体
    /// </summary>
    public void ReleaseInsGameObject(string path, GameObject obj)
    {
        if (obj != null)
        {
            Object.Destroy(obj);
        }
        UnLoadAB(path);
    }

    /// <summary>
    /// 释放不实例化的资源
    /// </summary>
    public void ReleaseUnInsAsset(string path, Object asset)
    {
        UnLoadAB(path);
    }
}
