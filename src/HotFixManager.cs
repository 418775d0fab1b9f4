/*
 * Finds and downloads changed resource files. CheckVersion reads the update URL from local
 * settings, fetches ServerInfo.xml and compares each listed file with LocalInfo.xml, the server
 * list saved after the last complete download; files that are new, have another Md5 or are missing
 * on disk go into a download list whose sizes add up in LoadSumSize. StartDownLoadAB runs after
 * CheckVersion has called back with true, writes each file into the persistent path and saves
 * LocalInfo.xml only after every file succeeded. GetLoadSize and GetProgress report progress while
 * it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 热更服务器上的信息 版本和资源文件列表
/// </summary>
public class ServerInfo
{
    [XmlAttribute]
    public string Version;
    public List<PatchFile> Files = new List<PatchFile>();
}

public class PatchFile
{
    [XmlAttribute]
    public string Name;
    [XmlAttribute]
    public string Md5;
    [XmlAttribute]
    public long Size;//字节
}

/// <summary>
/// 热更管理 对比服务器信息和本地已有的,下载不同的资源到持久化路径
/// </summary>
public class HotFixManager : Singleton<HotFixManager>
{
    public const string ServerInfoName = "ServerInfo.xml";
    public const string LocalInfoName = "LocalInfo.xml";

    public event Action ServerInfoError;
    public event Action<string> ItemError;

    public bool StartDownLoad;//正在下载
    public float LoadSumSize;//需要下载的总大小 KB
    public string CurVersion;//服务器版本

    private string hotFixUrl;
    private ServerInfo serverInfo;
    private List<PatchFile> downLoadList = new List<PatchFile>();
    private float loadedSize;//已经下载的大小 KB

    /// <summary>
    /// 检测是否需要热更 回调true表示有资源要下载
    /// </summary>
    public void CheckVersion(Action<bool> hotCallBack)
    {
        MonoSingleton<GameStartManager>.Instance.StartCoroutine(CheckVersionIE(hotCallBack));
    }

    IEnumerator CheckVersionIE(Action<bool> hotCallBack)
    {
        // Reset first so a repeated check does not add to the previous list or total.
        downLoadList.Clear();
        LoadSumSize = 0;
        AllMsgData data = AllGameMsgManager.Instance.Read();
        hotFixUrl = data != null ? data.HotFixUrl : null;
        if (string.IsNullOrEmpty(hotFixUrl))
        {
            // No URL means nothing to update: the callback gets false and no request is sent.
            hotCallBack(false);
            yield break;
        }

        WWW www = new WWW(hotFixUrl + "/" + ServerInfoName);
        yield return www;
        string serverInfoPath = Application.persistentDataPath + "/" + ServerInfoName;
        if (www.error != null)
        {
            // On a failed fetch or an unreadable info file the callback is never called; only
            // ServerInfoError fires, so callers must also listen to it.
            ServerInfoError?.Invoke();
            yield break;
        }
        // The server info is written to disk first because the deserializer reads from a file
        // path.
        File.WriteAllBytes(serverInfoPath, www.bytes);
        serverInfo = BinarySerializeTool.XmlDeSerializeforClass(serverInfoPath, typeof(ServerInfo)) as ServerInfo;
        if (serverInfo == null)
        {
            ServerInfoError?.Invoke();
            yield break;
        }
        CurVersion = serverInfo.Version;

        //本地已经下载过的信息
        ServerInfo localInfo = null;
        string localInfoPath = Application.persistentDataPath + "/" + LocalInfoName;
        if (File.Exists(localInfoPath))
        {
            localInfo = BinarySerializeTool.XmlDeSerializeforClass(localInfoPath, typeof(ServerInfo)) as ServerInfo;
        }
        foreach (PatchFile file in serverInfo.Files)
        {
            PatchFile local = localInfo == null ? null : localInfo.Files.Find(f => f.Name == file.Name);
            // The file check also catches files deleted after a download even when LocalInfo.xml
            // still lists a matching Md5.
            if (local == null || local.Md5 != file.Md5 || !File.Exists(Application.persistentDataPath + "/" + file.Name))
            {
                downLoadList.Add(file);
                // Sizes are in bytes, so dividing by 1024f gives KB; e.g. a 2048-byte file adds 2.
                LoadSumSize += file.Size / 1024f;
            }
        }
        hotCallBack(downLoadList.Count > 0);
    }

    /// <summary>
    /// 下载需要更新的资源 完成后回调
    /// </summary>
    public IEnumerator StartDownLoadAB(Action callBack)
    {
        StartDownLoad = true;
        loadedSize = 0;
        foreach (PatchFile file in downLoadList)
        {
            WWW www = new WWW(hotFixUrl + "/" + file.Name);
            yield return www;
            if (www.error != null)
            {
                StartDownLoad = false;
                // Files written before the failure stay on disk, but LocalInfo.xml is unchanged,
                // so the next check lists them again.
                ItemError?.Invoke(file.Name);
                yield break;
            }
            File.WriteAllBytes(Application.persistentDataPath + "/" + file.Name, www.bytes);
            loadedSize += file.Size / 1024f;
        }
        //等一帧让进度显示到1
        yield return null;
        // Saving the whole server list marks every file as current for the next CheckVersion.
        BinarySerializeTool.ClassSerializeforXml(Application.persistentDataPath + "/" + LocalInfoName, serverInfo);
        downLoadList.Clear();
        StartDownLoad = false;
        callBack();
    }

    /// <summary>
    /// 已下载大小 KB
    /// </summary>
    public float GetLoadSize()
    {
        return loadedSize;
    }

    /// <summary>
    /// 下载进度 0..1
    /// </summary>
    public float GetProgress()
    {
        if (LoadSumSize <= 0)
        {
            // With nothing to download, progress reads as complete instead of dividing by zero.
            return 1;
        }
        // e.g. 512 KB done out of 2048 KB gives 0.25.
        return loadedSize / LoadSumSize;
    }
}
