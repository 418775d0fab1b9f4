using Protocol.Dto.AccountDto;

public class WQZData : Singleton<WQZData>
{
    public void SetUserID(int id) { throw new System.NotImplementedException("D"); }
    public int GetUserID() { throw new System.NotImplementedException("D"); }
    public void SetBlackID(int id) { throw new System.NotImplementedException("D"); }
    public bool GetBoolIsBlack() { throw new System.NotImplementedException("D"); }
    public void SetUserData(UserListDataDto dto) { throw new System.NotImplementedException("D"); }
    public UserListDataDto GetUserData() { throw new System.NotImplementedException("D"); }
}
