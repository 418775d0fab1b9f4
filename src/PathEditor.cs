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
    /// Replaces every "Assets" in the project path, not just the last folder.
    /// </summary>
    public static string versionPath = Application.dataPath.Replace("Assets", "Version");
    public static string hotfixPath = Application.dataPath.Replace("Assets", "Hot");
}
