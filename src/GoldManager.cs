using Protocol.Dto.AccountDto;

public class GoldManager : Singleton<GoldManager>
{
    public string GetGoldStrByUserData(UserDataDto dto) { throw new System.NotImplementedException("C"); }
    public void AddGoldShowPanel(int gold) { throw new System.NotImplementedException("C"); }
}
