/*
 * Lobby window that wires the home buttons, asks the server to enter chat and to send version
 * info, starts the lobby music and preloads a reward ad. The ranked, user centre, shop and
 * leaderboard buttons share one 1.2-second cooldown run in OnUpdate, which also animates six
 * matching pieces while a match search is open. The first-login flag in the saved data opens
 * GameStartManager's first-run panel once, and the version callback subscribed on awake is removed
 * in OnClose.
 */
using Protocol.Code;
using Protocol.Dto;
using Protocol.Dto.AccountDto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 五子棋游戏大厅
/// </summary>
public class WZQHomeWindow : Window
{
    private WZQHomePanel homePanel;

    /// <summary>
    /// Per-button gates, each closed by its own click and all reopened together when clickCoolTime
    /// reaches 1.2 seconds.
    /// </summary>
    private bool isRankCanClick = true;
    private bool isUserCenterClick = true;
    private bool isShopClick = true;

    private float clickCoolTime;
    private bool isClickCooling;

    /// <summary>
    /// qiziIntervalTime paces the matching animation at one step per 0.8 seconds; qiziCount selects
    /// which pieces are shown.
    /// </summary>
    private float qiziIntervalTime;
    private int qiziCount = 1;

    /// <summary>
    /// True from a successful ranked request until the player cancels; it drives the animation.
    /// </summary>
    private bool isMatching;

    private bool isPaiHangBangClick = true;

    /// <summary>
    /// Compared as a plain string with the server's version, so any difference, older or newer,
    /// shows the update notice.
    /// </summary>
    private string version ="1.0.10";

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        this.isMatching = false;

        homePanel = MyGameObj.GetComponent<WZQHomePanel>();
        // If the panel component is missing, no button listeners are added.
        if (homePanel != null)
        {
            AddButtonClickListener(homePanel.btnRank, OnRankClick);
            AddButtonClickListener(homePanel.btnTW, OnTWClick);
            AddButtonClickListener(homePanel.btnUser, OnUserClick);
            AddButtonClickListener(homePanel.btnShop, OnShopClick);
            AddButtonClickListener(homePanel.btnPHB, OnPaiHangBangClick);
            AddButtonClickListener(homePanel.btnMathcingClose, OnMatchingCloseClick);
            AddButtonClickListener(homePanel.btnKaiFangRank, OnRoomModelClick);
            AddButtonClickListener(homePanel.btnSet, OnSetClick);
            AddButtonClickListener(homePanel.btnUserBook, OnUserBookClick);
            AddButtonClickListener(homePanel.btn1, OnWangZheClick);
            AddButtonClickListener(homePanel.btn2, OnSaijiClick);
        }

        AccountHandler.onVersionCallBack += OnVersionCallBack;

        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.CHAT, ChatCode.INTO_CHAT_CREQ);

        MonoSingleton<AudioManager>.Instance.PlayHomeBg();

        AllMsgData data = AllGameMsgManager.Instance.Read();

        // FirstLogin 0 marks a first visit; writing 1 back before the first-run panel opens makes
        // later lobby visits skip it.
        if (data.FirstLogin == 0)
        {
            data.FirstLogin = 1;
            AllGameMsgManager.Instance.Write(data);
            MonoSingleton<GameStartManager>.Instance.SetFirstPanel();
        }
        AdManager.Instance.LoadRewardAd();

        SendGetVersion();
    }

    private void OnSaijiClick()
    {
    }

    private void OnWangZheClick()
    {
    }

    private void OnVersionCallBack(object obj)
    {
        // A null version field skips the comparison, but the group label is still updated whenever
        // the message itself is non-null.
        AllVersionMsg versionMsg = (AllVersionMsg)obj;
        if (versionMsg != null)
        {
            if (versionMsg.version != null)
                if (version != versionMsg.version)
                    GameStartManager.DebugLog("有最新的版本请到您下载的地址如:taptap或者苹果商店,更新最新版本,不用卸载旧版本,如果最终更新失败时请卸载后去下载最新版本.");
            homePanel.qQunTx.text = "游戏Q群:" + versionMsg.qqQun;
        }
    }

    private void SendGetVersion()
    {
        // The reply comes through onVersionCallBack.
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.ACCOUNT, AccountCode.VERSION_CREQ, null);
    }

    private void OnUserBookClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        UIManagerTools.Instance.OpenUserBookPanel();
    }

    private void OnSetClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();

        UIManagerTools.Instance.OpenSetPanel();
    }

    private void OnRoomModelClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // Several lobby actions re-enable HeartBeatManager before opening a panel or contacting
        // the server.
        HeartBeatManager.Instance.SetActive(true);
        UIManagerTools.Instance.OpenOpenRoomRankPanel();
    }

    private void OnMatchingCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        HeartBeatManager.Instance.SetActive(true);
        // Tells the server to stop matching and hides the search overlay; clearing isMatching
        // halts the animation.
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.MATCHING, MatchingCode.MATCHING_STOP_C);
        this.isMatching = false;
        homePanel.matchObj.SetActive(false);
    }

    private void OnPaiHangBangClick()
    {
        if (isPaiHangBangClick)
        {
            MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();

            HeartBeatManager.Instance.SetActive(true);
            // The saved DataMsg string is sent as the payload of the leaderboard request.
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.USER, UserCode.INTO_GO_LD_CREQ, AllGameMsgManager.Instance.Read().DataMsg);
            isPaiHangBangClick = false;
            isClickCooling = true;
        }
    }

    private void OnShopClick()
    {
        if (isShopClick)
        {
            MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
            HeartBeatManager.Instance.SetActive(true);
            UIManagerTools.Instance.OpenGoldVideoPanel();
            isShopClick = false;
            isClickCooling = true;
        }
    }

    private void OnUserClick()
    {
        if (isUserCenterClick)
        {
            MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
            UIManagerTools.Instance.OpenUserCenterPanel();
            isUserCenterClick = false;
            isClickCooling = true;
        }
    }

    private void OnTWClick()
    {
    }

    private void OnRankClick()
    {
        if (isRankCanClick)
        {
            MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
            HeartBeatManager.Instance.SetActive(true);

            UserDataDto dto = WQZUserCenter.Instance.GetUserData();

            // Matching needs any goldTwo or more than 10000 goldOne (written 1_0000); for example,
            // goldOne 10000 with goldTwo 0 is refused. The fallback OnShopClick obeys its own
            // gate, so during the cooldown only the message appears.
            if (dto.goldTwo > 0 || dto.goldOne > 1_0000)
            {
                MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.MATCHING, MatchingCode.MATCHING_BEGIN_C);
                // Only a successful request closes the rank gate; after a refusal isRankCanClick
                // stays true.
                isRankCanClick = false;

                homePanel.matchObj.SetActive(true);
                this.isMatching = true;
                isClickCooling = true;
            }
            else
            {
                OnShopClick();
                GameStartManager.DebugLog("金币不足,请开启宝箱获取金币。");
            }
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // One timer reopens all four gates and is not restarted by later clicks. For example, a
        // shop click and then a user centre click 1 second later both reopen 0.2 seconds after the
        // second click.
        if (isClickCooling)
        {
            clickCoolTime += Time.deltaTime;
            if (clickCoolTime >= 1.2f)
            {
                clickCoolTime = 0;
                isClickCooling = false;
                this.isUserCenterClick = true;
                this.isRankCanClick = true;
                this.isShopClick = true;
                this.isPaiHangBangClick = true;
            }
        }

        if (this.isMatching)
        {
            qiziIntervalTime += Time.deltaTime;
            if (qiziIntervalTime >= 0.8f)
            {
                qiziIntervalTime = 0;
                // qiziCount steps 2, 3, then reaches 4 and wraps to 1, so the cases cycle 2, 3, 1;
                // each case shows three of the six pieces.
                qiziCount += 1;
                if (qiziCount >= 4)
                {
                    qiziCount = 1;
                }
                switch (qiziCount)
                {
                    case 1:
                        homePanel.qizi_1.SetActive(false);
                        homePanel.qizi_2.SetActive(true);
                        homePanel.qizi_3.SetActive(true);
                        homePanel.qizi_4.SetActive(false);
                        homePanel.qizi_5.SetActive(true);
                        homePanel.qizi_6.SetActive(false);
                        break;
                    case 2:
                        homePanel.qizi_1.SetActive(true);
                        homePanel.qizi_2.SetActive(false);
                        homePanel.qizi_3.SetActive(false);
                        homePanel.qizi_4.SetActive(true);
                        homePanel.qizi_5.SetActive(true);
                        homePanel.qizi_6.SetActive(false);
                        break;
                    case 3:
                        homePanel.qizi_1.SetActive(true);
                        homePanel.qizi_2.SetActive(false);
                        homePanel.qizi_3.SetActive(true);
                        homePanel.qizi_4.SetActive(false);
                        homePanel.qizi_5.SetActive(false);
                        homePanel.qizi_6.SetActive(true);
                        break;
                }
            }
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        AccountHandler.onVersionCallBack -= OnVersionCallBack;
    }
}
