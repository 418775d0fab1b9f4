/*
 * Keeps the last user data handed to Init; GetUserData returns null before Init is called.
 */
using Protocol.Dto.AccountDto;

/// <summary>
/// 本地用户数据 服务端同步
/// </summary>
public class WQZUserCenter : Singleton<WQZUserCenter>
{
    private UserDataDto userData;

    public void Init(UserDataDto dto)
    {
        this.userData = dto;
    }

    public UserDataDto GetUserData()
    {
        return userData;
    }
}
