/*
 * Ranked match window that drives the match UI from server events and per-frame timers. On awake
 * it subscribes to FightHandler and WQZControl events, asks the server to enter the game and shows
 * a waiting background. The show callback displays both players for 3 seconds, after which
 * OnUpdate switches to the board and starts WQZControl. During play, OnUpdate also runs the turn
 * clocks, the chat and request cooldowns and a heartbeat. A game-over event stops the clocks and,
 * 4 seconds later, shows the win or loss panel. OnClose removes every subscription made on awake.
 */
using LitJson;
using Protocol.Code;
using Protocol.Dto;
using Protocol.Dto.AccountDto;
using Protocol.Dto.CheckDto;
using Protocol.Dto.MapDto;
using Protocol.Dto.RankDto;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Selectable;

/// <summary>
/// 排位对战界面
/// </summary>
public class WZQFightWindow : Window
{
    private WZQFightPanel panel;

    /// <summary>
    /// Set by OnFightShowCallBack; while true, OnUpdate counts showFightTime up to 3 seconds before
    /// entering the board.
    /// </summary>
    private bool showFight;

    private float showFightTime;

    private UserListDataDto userListDataDto;
    /// <summary>
    /// Read from WQZData in OnFight and used only to choose the colour label.
    /// </summary>
    private bool isBlack;

    /// <summary>
    /// Guards OnWinPanelCloseClick so repeated clicks send INTO_HOME_C and load the home scene only
    /// once per awake.
    /// </summary>
    private bool isWinClose = true;

    /// <summary>
    /// isFight_1 runs the local player's clock and isFight_2 the opponent's; each turn handler sets
    /// one and clears the other, and game over clears both.
    /// </summary>
    private bool isFight_1;
    private bool isFight_2;
    /// <summary>
    /// Both clocks share timeFight (seconds accumulated toward the next tick) and fightDaoJiShi
    /// (the countdown shown), which each turn change resets to 0 and 80.
    /// </summary>
    private float timeFight;
    private int fightDaoJiShi = 120;
    /// <summary>
    /// Result received at game over, held until SetWinPanel reads it.
    /// </summary>
    private WinChessDto chessDto;
    private bool isGameOver;
    private float gameOverTime;
    /// <summary>
    /// dianTime paces the 0.8-second calls to WQZControl.SetDianBool during the game-over delay;
    /// isDianShow is the value passed on the next call.
    /// </summary>
    private float dianTime;
    private bool isDianShow;

    /// <summary>
    /// Accumulates toward the 30-second heartbeat in OnUpdate.
    /// </summary>
    private float heartBeatTime;

    private float requestCoolTime;
    private bool isRequestCooling;
    private bool isPingJuCon = true;
    private bool isHuiQiCon = true;

    /// <summary>
    /// Gates the display of incoming chat in OnUpdate.
    /// </summary>
    private bool isChating = true;

    /// <summary>
    /// Per-match allowances, three undo and two draw requests, reset on awake and spent only when a
    /// request is actually sent.
    /// </summary>
    private int huiQiCount;
    private int heQiCount;

    /// <summary>
    /// Counts turn changes reported through onFightValueChange; OnHuiQiClick refuses undo until it
    /// exceeds 2.
    /// </summary>
    private int downChessCount;

    /// <summary>
    /// Accumulates every frame while isChating is set; each time it passes 20 seconds the chat
    /// bubble is cleared and hidden.
    /// </summary>
    private float chatShowTime;

    /// <summary>
    /// Cooldown for sending chat; isChatLengQue blocks sending until this reaches 3 seconds.
    /// </summary>
    private float chatCoolTime;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);

        panel = MyGameObj.GetComponent<WZQFightPanel>();
        // The list must exist before OnUpdate first reads its Count.
        msgChatList = new List<string>();
        isChating = true;
        showFight = false;
        showFightTime = 0;
        isWinClose = true;

        huiQiCount = 3;
        heQiCount = 2;

        downChessCount = 0;

        // Background music stops here and restarts in OnFight once the board appears.
        MonoSingleton<AudioManager>.Instance.CloseBgAudio();

        if (panel != null)
            panel.uiBgPanel.SetActive(true);

        // Each of these eight subscriptions has a matching removal in OnClose.
        FightHandler.showHandler += OnFightShowCallBack;
        FightHandler.gameOverHandler += OnGameOverCallBack;
        FightHandler.openPingJuPanelHandler += OnOpenPingJuCallBack;
        FightHandler.onHuiQiRequestHandler += OnHuiQiPanelCallBack;
        FightHandler.onHuiQiResultHandler += OnHuiQiResultCallBack;
        FightHandler.onChatMsgSendHandler += OnHaveChatMsgCallBack;

        WQZControl.playTownDown += OnPlayTownDownCallBack;
        WQZControl.onFightValueChange += OnFightValueChangeCallBack;

        // Sent after the subscriptions, so all handlers are in place before any reply is
        // processed.
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.GAME_INTO_C, null);

        AddButtonClickListener(panel.btnWinPanelClose, OnWinPanelCloseClick);

        AddButtonClickListener(panel.btn_Fight_Quit, OnCloseFightClick);
        AddButtonClickListener(panel.btn_Fight_HuiQi, OnHuiQiClick);
        AddButtonClickListener(panel.btn_Fight_QiuHe, OnPingJuClick);
        AddButtonClickListener(panel.btn_heqi_yes, OnHeQiYesClick);
        AddButtonClickListener(panel.btn_heqi_no, OnHeQiNoClick);
        AddButtonClickListener(panel.btn_Fight_Set, OnSetClick);
        AddButtonClickListener(panel.btn_HuiQi_Yes, OnHuiQiPanelYesClick);
        AddButtonClickListener(panel.btn_HuiQi_no, OnHuiQiPanelNoClick);
        AddButtonClickListener(panel.btnSendMsg, OnSendChatMsg);
    }

    private bool isChatLengQue;
    List<string> msgChatList;
    private void OnSendChatMsg()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // isChatLengQue limits sending to one message per 3 seconds, timed in OnUpdate.
        if (!isChatLengQue)
        {
            // Empty, null or over-36-character input is rejected without starting the cooldown.
            if (panel.chatField.text == "" || panel.chatField.text == null)
            {
                GameStartManager.DebugLog("请输入有效消息...");
                return;
            }
            if (panel.chatField.text.Length > 36)
            {
                GameStartManager.DebugLog("输入的消息太长了...");
                return;
            }
            // The sent text is echoed locally with the "您:" prefix, then the input is cleared and
            // the cooldown begins.
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.CHAT_C, panel.chatField.text);
            panel.chatObj.SetActive(true);
            panel.chatTx.text = "您:" + panel.chatField.text;
            panel.chatField.text = "";
            isChatLengQue = true;
        }
        else
            GameStartManager.DebugLog("消息传输中,请稍后重试...");
    }

    /// <summary>
    /// Incoming messages are queued; OnUpdate shows at most one per frame, oldest first.
    /// </summary>
    private void AddChatMsg(string msg)
    {
        msgChatList.Add(msg);
    }

    private void OnHaveChatMsgCallBack(string obj)
    {
        AddChatMsg(obj);
    }

    /// <summary>
    /// Called from OnFight; the label is chosen by ChessPiecesManager.GetJinShowBool.
    /// </summary>
    private void OnJinShowCallBack()
    {
        if (Singleton<ChessPiecesManager>.Instance.GetJinShowBool())
        {
            panel.jingShowTx.text = "黑棋禁手";
        }
        else
        {
            panel.jingShowTx.text = "无禁手";
        }
    }

    /// <summary>
    /// Value 1 means the opponent accepted and the undo is applied locally with ZhiXingHuiQi; any
    /// other value is a refusal. The object is unboxed straight to int, so it must hold a boxed int
    /// or the cast throws.
    /// </summary>
    private void OnHuiQiResultCallBack(object value)
    {
        if ((int)value == 1)
        {
            //同意了悔棋请求。
            GameStartManager.DebugLog("对手同意了你的悔棋请求。");

            WQZControl.Instance.ZhiXingHuiQi();
        }
        else
        {
            //拒绝了悔棋请求。
            GameStartManager.DebugLog("对手拒绝了你的悔棋请求。");
        }
    }

    /// <summary>
    /// The opponent asked to undo; the yes and no buttons send the answer.
    /// </summary>
    private void OnHuiQiPanelCallBack()
    {
        panel.huiQiPanelObj.SetActive(true);
    }

    private void OnHuiQiPanelNoClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // 0 refuses; only the accepting path also applies the undo on this client.
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.HUI_QI_CBACK_C, 0);
        panel.huiQiPanelObj.SetActive(false);
    }

    private void OnHuiQiPanelYesClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // Sends acceptance (1) and applies the same undo here, matching what the requester does in
        // OnHuiQiResultCallBack.
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.HUI_QI_CBACK_C, 1);
        WQZControl.Instance.ZhiXingHuiQi();
        panel.huiQiPanelObj.SetActive(false);
    }

    private void OnSetClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();

        UIManagerTools.Instance.OpenSetPanel();
    }

    /// <summary>
    /// WQZControl calls this on each turn change: true starts the local clock and false the
    /// opponent's, each from 80 seconds, and the idle side's label is cleared. Every call counts as
    /// one move toward the undo rule.
    /// </summary>
    private void OnFightValueChangeCallBack(bool isFight)
    {
        downChessCount++;
        if (isFight)
        {
            isFight_1 = true;
            isFight_2 = false;
            timeFight = 0;
            fightDaoJiShi = 80;

            panel.fight_2_timeTx.text = "";
        }
        else
        {
            isFight_2 = true;
            isFight_1 = false;
            timeFight = 0;
            fightDaoJiShi = 80;
            panel.fight_1_timeTx.text = "";
        }
    }

    /// <summary>
    /// The opponent proposed a draw; the yes and no buttons answer with FIGHT_HE_QI_C.
    /// </summary>
    private void OnOpenPingJuCallBack()
    {
        panel.heQiPanel.SetActive(true);
    }

    private void OnHeQiYesClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();

        // 1 accepts the draw; OnHeQiNoClick sends 0 to refuse.
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.FIGHT_HE_QI_C, 1);

        panel.heQiPanel.SetActive(false);
    }

    private void OnHeQiNoClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();

        panel.heQiPanel.SetActive(false);

        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.FIGHT_HE_QI_C, 0);
    }

    private void OnPingJuClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();

        // isPingJuCon and isHuiQiCon share one timer, isRequestCooling, which re-enables both
        // buttons 6 seconds after either request.
        if (isPingJuCon)
        {
            // heQiCount starts at 2 and drops only when the request is sent, so a third attempt in
            // a match only logs the message.
            if (heQiCount > 0)
            {
                heQiCount--;
                MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.HE_QI_C, null);
                isRequestCooling = true;
                isPingJuCon = false;
            }
            else
            {
                GameStartManager.DebugLog("您的两次和棋次数已经用完了。");
            }
        }
        else
            GameStartManager.DebugLog("按钮冷却中,请3s后重新尝试");
    }

    private void OnHuiQiClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();

        // Undo is refused while downChessCount is 0, 1 or 2, and allowed from the third reported
        // turn change on.
        if (downChessCount <= 2)
        {
            GameStartManager.DebugLog("刚开局不支持悔棋");
            return;
        }

        if (isHuiQiCon)
        {
            // When GetIsFight reports the local player's turn, the request is refused and no
            // allowance is spent.
            if (WQZControl.Instance.GetIsFight())
            {
                GameStartManager.DebugLog("目前是您的回合,无法悔棋。");
            }
            else
            {
                if (huiQiCount > 0)
                {
                    huiQiCount--;
                    MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.HUI_QI_C, null);
                    isRequestCooling = true;
                    isHuiQiCon = false;
                }
                else
                {
                    GameStartManager.DebugLog("您的三次悔棋已经用完了。");
                }
            }
        }
        else
        {
            GameStartManager.DebugLog("按钮冷却中,请3s后重新尝试。");
        }
    }

    private void OnCloseFightClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // Sends the quit request without changing any local state.
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.FIGHT_QUIT_C, null);
    }

    public override void OnClose()
    {
        base.OnClose();
        FightHandler.showHandler -= OnFightShowCallBack;
        WQZControl.playTownDown -= OnPlayTownDownCallBack;
        WQZControl.onFightValueChange -= OnFightValueChangeCallBack;

        FightHandler.gameOverHandler -= OnGameOverCallBack;
        FightHandler.openPingJuPanelHandler -= OnOpenPingJuCallBack;

        FightHandler.onHuiQiRequestHandler -= OnHuiQiPanelCallBack;
        FightHandler.onHuiQiResultHandler -= OnHuiQiResultCallBack;
        FightHandler.onChatMsgSendHandler -= OnHaveChatMsgCallBack;

        // Closes DWManager, which supplied the rank strings and sprites for the show and fight
        // panels.
        DWManager.Instance.Close();
    }

    private void OnWinPanelCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // isWinClose is set only on awake, so only the first click after that acts.
        if (isWinClose)
        {
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.INTO_HOME_C, null);
            isWinClose = false;
            GameSceneManager.Instance.LoadScene(MyWZQScene.WZQHomeScene);
            UIManagerTools.Instance.CloseWZQFightPanel();
        }
    }

    private void OnGameOverCallBack(object value)
    {
        // The results panel is not shown at once. OnUpdate waits 4 seconds while
        // WQZControl.SetDianBool is toggled. The turn clocks stop with the match.
        chessDto = (WinChessDto)value;
        isGameOver = true;
        isFight_1 = false;
        isFight_2 = false;
        isDianShow = false;

        panel.gameOverTx.text = "游戏结束";
    }

    /// <summary>
    /// Called from OnUpdate 4 seconds after game over. winUserID 1 selects the win sound and texts;
    /// any other value shows the loss texts, with rankScord and winGold shown as deductions. A null
    /// result clears the game-over text but leaves the fight panel showing.
    /// </summary>
    private void SetWinPanel()
    {
        panel.gameOverTx.text = "";

        if (chessDto != null)
        {
            panel.uiWinPanel.SetActive(true);
            panel.uiFightPanel.SetActive(false);

            if (chessDto.winUserID == 1)
            {
                MonoSingleton<AudioManager>.Instance.PlaySuccessFbx();
                panel.over_txBiaoYu.text = "恭喜您获胜了!";
                panel.over_txScord.text = "排位积分:+" + chessDto.rankScord.ToString();
                panel.over_txGold.text = "金币:+" + chessDto.winGold.ToString();
            }
            else
            {
                MonoSingleton<AudioManager>.Instance.PlayFailFbx();
                panel.over_txBiaoYu.text = "一不小心失败了!";
                panel.over_txScord.text = "排位积分:-" + chessDto.rankScord.ToString();
                panel.over_txGold.text = "金币:-" + chessDto.winGold.ToString();
            }
        }
    }

    /// <summary>
    /// Value 0 starts the local clock and any other value the opponent's, both from 80 seconds;
    /// unlike OnFightValueChangeCallBack this does not add to downChessCount.
    /// </summary>
    private void OnPlayTownDownCallBack(int value)
    {
        MonoSingleton<AudioManager>.Instance.PlayFightFbx();

        if (value == 0)
        {
            isFight_1 = true;
            isFight_2 = false;
            timeFight = 0;
            fightDaoJiShi = 80;

            panel.fight_2_timeTx.text = "";
        }
        else
        {
            isFight_2 = true;
            isFight_1 = false;
            timeFight = 0;
            fightDaoJiShi = 80;
            panel.fight_1_timeTx.text = "";
        }
    }

    /// <summary>
    /// Receives the matched players, stores them in WQZData for OnFight, and puts each entry on
    /// side A if its id matches the logged-in user's and on side B otherwise; with more than two
    /// entries, the last non-matching one ends up on side B.
    /// </summary>
    private void OnFightShowCallBack(object value)
    {
        panel.uiBgPanel.SetActive(false);
        panel.uiShowPanel.SetActive(true);
        MonoSingleton<AudioManager>.Instance.PlayZhanShiFbx();
        userListDataDto = (UserListDataDto)value;
        if (userListDataDto != null)
        {
            WQZData.Instance.SetUserData(userListDataDto);
            //有值了做其他操作
            for (int i = 0; i < userListDataDto.userDataDtos.Count; i++)
            {
                if (WQZUserCenter.Instance.GetUserData().id == userListDataDto.userDataDtos[i].id)
                {
                    panel.show_A_NameTx.text = userListDataDto.userDataDtos[i].userName;
                    panel.show_A_ScordTx.text = userListDataDto.userDataDtos[i].dwScore.ToString();
                    panel.show_aDwImg.sprite = DWManager.Instance.GetDWSprite(userListDataDto.userDataDtos[i].dwScore);
                }
                else
                {
                    panel.show_B_NameTx.text = userListDataDto.userDataDtos[i].userName;
                    panel.show_B_ScordTx.text = userListDataDto.userDataDtos[i].dwScore.ToString();
                    panel.show_bDwImg.sprite = DWManager.Instance.GetDWSprite(userListDataDto.userDataDtos[i].dwScore);
                }
            }
        }
        // OnUpdate then waits 3 seconds before switching to the board.
        showFight = true;
        showFightTime = 0;
    }

    /// <summary>
    /// Runs once when the show delay ends. Players are read back from WQZData, and the local one is
    /// picked by WQZData.GetUserID, whereas the show panel matched against WQZUserCenter's id.
    /// </summary>
    private void OnFight()
    {
        MonoSingleton<AudioManager>.Instance.PlayFightFbx();
        MonoSingleton<AudioManager>.Instance.PlayMainBg();
        userListDataDto = WQZData.Instance.GetUserData();
        isBlack = WQZData.Instance.GetBoolIsBlack();
        int userId = WQZData.Instance.GetUserID();

        if (isBlack)
        {
            panel.fight_user_blackTx.text = "您执:黑子";
        }
        else
        {
            panel.fight_user_blackTx.text = "您执:白子";
        }

        for (int i = 0; i < userListDataDto.userDataDtos.Count; i++)
        {
            if (userId == userListDataDto.userDataDtos[i].id)
            {
                panel.fight_1_nameTx.text = userListDataDto.userDataDtos[i].userName;
                panel.fight_1_dwTx.text = DWManager.Instance.GetDWStr(userListDataDto.userDataDtos[i].dwScore);
            }
            else
            {
                panel.fight_2_nameTx.text = userListDataDto.userDataDtos[i].userName;
                panel.fight_2_dwTx.text = DWManager.Instance.GetDWStr(userListDataDto.userDataDtos[i].dwScore);
            }
        }

        OnJinShowCallBack();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Ends the chat send cooldown 3 seconds after the last sent message.
        if (isChatLengQue)
        {
            chatCoolTime += Time.deltaTime;
            if (chatCoolTime >= 3)
            {
                chatCoolTime = 0;
                isChatLengQue = false;
            }
        }

        if (isChating)
        {
            // Shows one queued opponent message per frame, replacing whatever the bubble held.
            if (msgChatList.Count > 0)
            {
                panel.chatObj.SetActive(true);
                panel.chatTx.text = "对手:" + msgChatList[0];
                msgChatList.RemoveAt(0);
            }
            chatShowTime += Time.deltaTime;
            if (chatShowTime > 20)
            {
                chatShowTime = 0;
                panel.chatTx.text = "";
                panel.chatObj.SetActive(false);
            }
        }
        

        if (isRequestCooling)
        {
            requestCoolTime += Time.deltaTime;
            if (requestCoolTime >= 6)
            {
                requestCoolTime = 0;
                isRequestCooling = false;
                isPingJuCon = true;
                isHuiQiCon = true;
            }
        }

        // HeartBeatManager is re-enabled every 30 seconds whatever the match state.
        heartBeatTime += Time.deltaTime;
        if (heartBeatTime >= 30)
        {
            heartBeatTime = 0;
            HeartBeatManager.Instance.SetActive(true);
        }
        // Over the 4-second game-over delay, SetDianBool is called every 0.8 seconds with
        // alternating values, starting with false because OnGameOverCallBack resets isDianShow.
        // Clearing isGameOver when the win panel appears ends the toggling.
        if (isGameOver)
        {
            gameOverTime += Time.deltaTime;
            if (gameOverTime >= 4)
            {
                gameOverTime = 0;
                SetWinPanel();
                isGameOver = false;
            }
            dianTime += Time.deltaTime;
            if (dianTime >= 0.8)
            {
                dianTime = 0;
                WQZControl.Instance.SetDianBool(isDianShow);
                isDianShow = !isDianShow;
            }
        }
        // After 3 seconds of the player show, swaps to the fight panel, fills it with OnFight and
        // starts the match in WQZControl; clearing showFight makes this run once per show event.
        if (showFight)
        {
            showFightTime += Time.deltaTime;
            if (showFightTime >= 3)
            {
                showFightTime = 0;
                panel.uiFightPanel.SetActive(true);
                panel.uiShowPanel.SetActive(false);
                OnFight();
                showFight = false;
                WQZControl.Instance.StartFight();
            }
        }

        // The clock ticks once per accumulated second: starting at 80, the first tick shows 79s.
        // Once it reaches 0, SendNullChessMsg is called, and again on every further second until a
        // turn change resets the clock.
        if (isFight_1)
        {
            timeFight += Time.deltaTime;
            if (timeFight >= 1)
            {
                timeFight = 0;
                fightDaoJiShi--;
                panel.fight_1_timeTx.text = "您的回合:" + fightDaoJiShi.ToString() + "s";
                if (fightDaoJiShi <= 0)
                {
                    fightDaoJiShi = 0;
                    WQZControl.Instance.SendNullChessMsg();
                }
            }
        }

        // The same countdown for the opponent's turn; this client also calls SendNullChessMsg when
        // the opponent's time runs out.
        if (isFight_2)
        {
            timeFight += Time.deltaTime;
            if (timeFight >= 1)
            {
                timeFight = 0;
                fightDaoJiShi--;
                panel.fight_2_timeTx.text = "对手回合:" + fightDaoJiShi.ToString() + "s";
                if (fightDaoJiShi <= 0)
                {
                    fightDaoJiShi = 0;
                    WQZControl.Instance.SendNullChessMsg();
                }
            }
        }
    }
}
