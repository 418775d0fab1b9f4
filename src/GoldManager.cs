/*
 * Formats a user's gold for display, placing goldTwo and 亿 before goldOne when goldTwo is
 * positive, e.g. 3 and 500 give "3亿500", and opens the panel showing a gold gain.
 */
using Protocol.Dto.AccountDto;

/// <summary>
/// 金币显示 goldTwo是goldOne之上的大单位(亿)
/// </summary>
public class GoldManager : Singleton<GoldManager>
{
    public string GetGoldStrByUserData(UserDataDto dto)
    {
        if (dto.goldTwo > 0)
        {
            return dto.goldTwo + "亿" + dto.goldOne;
        }
        return dto.goldOne.ToString();
    }

    /// <summary>
    /// 显示获得的金币
    /// </summary>
    public void AddGoldShowPanel(int gold)
    {
        UIManagerTools.Instance.OpenGoldShowPanel(gold);
    }
}
