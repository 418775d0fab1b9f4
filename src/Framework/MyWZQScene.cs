/// <summary>
/// 场景名
/// </summary>
public class MyWZQScene
{
    /// <summary>
    /// These must match scene names exactly, as GameStartManager compares them when a scene loads.
    /// </summary>
    public const string WZQHomeScene = "WZQHomeScene";
    public const string WZQMainScene = "WZQMainScene";
}
