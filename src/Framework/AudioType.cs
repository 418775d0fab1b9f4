/// <summary>
/// 声音类型
/// </summary>
public enum AudioType
{
    /// <summary>
    /// Values follow declaration order, so inserting a member shifts every later value.
    /// </summary>
    btnClick,
    btnClose,
    bgHome,
    bgMain,
    fbxZhanShi,
    fbxJinBi,
    fbxFail,
    fbxSuccess,
    fbxChess,
    fbxFight,
}
