/*
 * Keeps this client's id, the black player's id and both players' data for one match; each setter
 * overwrites, and nothing is cleared between matches.
 */
using Protocol.Dto.AccountDto;

/// <summary>
/// 对战数据 自己的ID,黑棋的ID,双方数据
/// </summary>
public class WQZData : Singleton<WQZData>
{
    private int userID;
    private int blackID;
    private UserListDataDto userListDataDto;

    public void SetUserID(int id)
    {
        this.userID = id;
    }

    public int GetUserID()
    {
        return userID;
    }

    public void SetBlackID(int id)
    {
        this.blackID = id;
    }

    /// <summary>
    /// 自己是否执黑
    /// </summary>
    public bool GetBoolIsBlack()
    {
        // Both ids default to 0, so before either is set this returns true.
        return userID == blackID;
    }

    public void SetUserData(UserListDataDto dto)
    {
        this.userListDataDto = dto;
    }

    public UserListDataDto GetUserData()
    {
        return userListDataDto;
    }
}
