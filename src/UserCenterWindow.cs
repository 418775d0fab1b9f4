/*
 * User profile window that fills its labels from the cached user data and lets the player request
 * a name change. Opening subscribes OnNameUpdate to AccountHandler.onUpdateNameCallBack; when that
 * fires, the labels are refilled from the cache and the rename box hides. OnClose removes the
 * subscription, so a closed window gets no further rename callbacks, and it also closes DWManager.
 */
using LitJson;
using Protocol.Code;
using Protocol.Dto.AccountDto;
using Protocol.Dto.JinBiDto;
using Protocol.Dto.MapDto;
using Protocol.Dto.RankDto;
using UnityEngine;
using UnityEngine.UI;

public class UserCenterWindow : Window
{
    private UserCenterPanel centerPanel;

    private UserDataDto dataDto;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        centerPanel = MyGameObj.GetComponent<UserCenterPanel>();
        AddButtonClickListener(centerPanel.btnClose, OnCloseClick);
        AddButtonClickListener(centerPanel.btnChangeName, OnNameChangeClick);
        AddButtonClickListener(centerPanel.btnChangeYes, OnChangeYesClick);
        AddButtonClickListener(centerPanel.btnChangeNo, OnChangeNoClick);
        AccountHandler.onUpdateNameCallBack += OnNameUpdate;
        Init();
    }

    private void OnNameUpdate()
    {
        Init();
        centerPanel.changObj.SetActive(false);
    }

    private void OnChangeNoClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        centerPanel.changObj.SetActive(false);
    }

    private void OnChangeYesClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        string newName = centerPanel.inputName.text;
        if (newName != "")
        {
            // A rename needs a goldOne balance of at least 100000 (written 10_0000). The length
            // check runs only after the gold check passes, so an empty, unaffordable or
            // over-six-character name sends nothing.
            if (WQZUserCenter.Instance.GetUserData().goldOne >= 10_0000)
            {
                if (newName.Length > 6)
                {
                    GameStartManager.DebugLog("名字要少于6个字。");
                    return;
                }
                // The labels are not changed here; they refresh only through OnNameUpdate when the
                // callback fires.
                MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.ACCOUNT, AccountCode.UPDATE_NAME_CREQ, newName);
            }
            else
                GameStartManager.DebugLog("缺少金币,无法完成改名。");
        }
    }

    public void Init()
    {
        // Null user data leaves every label as it was.
        dataDto = WQZUserCenter.Instance.GetUserData();
        if (dataDto != null)
        {
            centerPanel.bianHaoTx.text = "ID:" + dataDto.userGamePH.ToString();
            centerPanel.nameTx.text = "昵称:" + dataDto.userName;
            centerPanel.goldTx.text = ":" + GoldManager.Instance.GetGoldStrByUserData(dataDto);

            centerPanel.baoXiangTx.text = ":" + dataDto.coinkey.ToString() + "个";
            // The rank label, rank text, score and rank icon are all derived from dwScore through
            // DWManager.
            centerPanel.duanWeiTx.text = "段位:" + DWManager.Instance.GetDWStr(dataDto.dwScore);
            centerPanel.duanWeiShowTx.text = DWManager.Instance.GetDWStr(dataDto.dwScore);
            centerPanel.duanWeiShowScordTx.text = dataDto.dwScore.ToString();
            centerPanel.dwImg.sprite = DWManager.Instance.GetDWSprite(dataDto.dwScore);
        }
    }

    private void OnNameChangeClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        centerPanel.changObj.SetActive(true);
    }

    public override void OnClose()
    {
        base.OnClose();
        AccountHandler.onUpdateNameCallBack -= OnNameUpdate;
        DWManager.Instance.Close();
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        UIManagerTools.Instance.CloseUserCenterPanel();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
