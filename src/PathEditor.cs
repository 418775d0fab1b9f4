using UnityEditor;
using UnityEngine;

public class PathEditor
{
    /// <summary>
    ///StreamAsset地址
    /// </summary>
    public static string abStremingPath = Application.streamingAssetsPath + "/GameRes";
    public const string abConfigPath = "Assets/Editor/Resource/ABConfig.asset";
    /// <summary>
    /// Replaces only the last folder, Assets, of the project path.
    /// </summary>
    public static string versionPath = Application.dataPath.Remove(Application.dataPath.LastIndexOf("Assets")) + "Version";
    public static string hotfixPath = Application.dataPath.Remove(Application.dataPath.LastIndexOf("Assets")) + "Hot";
}
