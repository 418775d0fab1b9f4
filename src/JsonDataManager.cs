using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System.IO;

public class JsonDataManager
{
    /// <summary>
    /// 将配置json 保存到持久路径
    /// </summary>
    /// <param name="_fileStremingName"> 包里路径下的jar文件名</param>
    /// <param name="_filePerName"> 持久化路径</param>
    public static IEnumerator ConfigJsonData(string _fileStremingName, string _filePerName, System.Action OnFinish)
    {
        // This jar:file URL reaches a file inside the Android APK, so this path only works on
        // Android builds.
        string strUrl = "jar:file://"+ Application.dataPath + "!/assets/"+ _fileStremingName;


        WWW www = new WWW(strUrl);
        yield return www;
        if (www.isDone && www.error==null)
        {
            string perPath = Application.persistentDataPath + "/" + _filePerName;
            FileInfo file = new FileInfo(perPath);

            // An existing file is never overwritten; OnFinish is called either way. It is skipped
            // when the load fails, which is logged as an error.
            if (!file.Exists)
            {
                using (StreamWriter sw = file.CreateText())
                {
                    Debug.Log("开始写入新内容..." + perPath);
                    sw.Write(www.text);
                }
            }          
            OnFinish();
        }
        else
        {
            Debug.LogError("配置文件加载失败:" + strUrl + " " + www.error);
        }
        www.Dispose();
    }
    /// <summary>
    /// 读取 配置表数据
    /// </summary>
    /// <param name="perPath"></param>
    public static T ReadData<T> (string perPath) where T : class
    {
        T data = null;

        FileInfo file = new FileInfo(perPath);
        // Returns null when the file is missing.
        if(file.Exists)
        {
            using (StreamReader sr = file.OpenText())
            {
                //获取文件所有内容    
                string content = sr.ReadToEnd();

                data = LitJson.JsonMapper.ToObject<T>(content);

                return data;
            }
        }
        return data;
    }

    /// <summary>
    /// 写入数据
    /// </summary>
    public static void WriteData(object objClass, string perPath)
    {
        FileInfo file = new FileInfo(perPath);
        // Only an existing file is rewritten. If it is missing, nothing is written.
        if(file.Exists )
        {
            string text = LitJson.JsonMapper.ToJson(objClass);
            File.WriteAllText(perPath, text);
        }
        
    }
}
