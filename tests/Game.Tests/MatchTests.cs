/*
 * Runs the game in-process against a bare TCP client that connects to the same test server and
 * plays the other seat, covering rank matching, private rooms, stones, results, undo, draw, chat,
 * surrender and the timeout move. Each test starts a server, boots the game and logs it in as
 * "game", then creates opponents that log in under other names. Each opponent has a background
 * thread that decodes every packet into a locked inbox, which the test polls with TickUntil while
 * frames advance. Play and Opp each wait until the other side has seen the move, so turns stay in
 * step. Counts of captured log lines prove what was received or shown, and how many times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Protocol.Code;
using Protocol.Dto.AccountDto;
using Protocol.Dto.MapDto;
using Protocol.Dto.RankDto;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Matches: the game in-process against a raw socket opponent on the same server.</summary>
public class MatchTests : GameTestBase, IDisposable
{
    /// <summary>
    /// Captured text lines such as "recv op/sub ..." and tips; tests count them to assert that
    /// something happened exactly once or not at all.
    /// </summary>
    private readonly ConsoleTap log = new ConsoleTap();
    /// <summary>
    /// Every opponent made by NewRaw, kept so that Dispose can close their sockets.
    /// </summary>
    private readonly List<Raw> raws = new List<Raw>();
    /// <summary>
    /// Set by StartAndLogin; the port is read back from the settings StartServer was given and is
    /// used by NewRaw to connect.
    /// </summary>
    private GameServer server;
    private int port;

    /// <summary>
    /// Opponent sockets are closed first, which ends their reader threads; the finally block
    /// releases the log even if the base Dispose throws.
    /// </summary>
    void IDisposable.Dispose()
    {
        foreach (Raw r in raws) r.Dispose();
        try { Dispose(); }
        finally { log.Dispose(); }
    }

    // ---- the opponent: a plain socket speaking the protocol ----
    private sealed class Raw : IDisposable
    {
        /// <summary>
        /// IPv4 TCP, connected to the loopback address in the constructor.
        /// </summary>
        private readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        /// <summary>
        /// Written by the reader thread and read by the test thread, so every access takes the
        /// lock.
        /// </summary>
        private readonly List<NetMsg> inbox = new List<NetMsg>();

        /// <summary>
        /// Connects synchronously, starts the reader, then sends the login with the given name. The
        /// thread is a background thread, so a Receive that is still blocked does not keep the
        /// process alive.
        /// </summary>
        public Raw(int port, string name)
        {
            socket.Connect(IPAddress.Loopback, port);
            new Thread(Read) { IsBackground = true }.Start();
            Send(OpCode.ACCOUNT, AccountCode.LOGIN_CREQ, name);
        }

        /// <summary>
        /// Each call encodes and sends one whole packet; value stays null for requests that carry
        /// no payload.
        /// </summary>
        public void Send(int op, int sub, object value = null) { socket.Send(EncodeTool.EncodePacket(new NetMsg(op, sub, value))); }

        /// <summary>
        /// Returns a copy, taken under the lock, of the values of all messages so far with this op
        /// and sub code, in arrival order. The inbox only grows, so callers compare a count taken
        /// before an action with one taken after it.
        /// </summary>
        public List<object> Got(int op, int sub)
        {
            lock (inbox) return inbox.Where(m => m.opCode == op && m.subCode == sub).Select(m => m.value).ToList();
        }

        public List<object> Fight(int sub) { return Got(OpCode.FIGHT, sub); }

        /// <summary>
        /// Bytes are kept in a cache because a packet may be split across Receive calls, or several
        /// may arrive in one. Each read drains every complete packet. The loop ends when the peer
        /// closes (Receive returns 0) or when Dispose closes the socket and Receive throws; the
        /// exception is swallowed so the thread ends quietly.
        /// </summary>
        private void Read()
        {
            List<byte> cache = new List<byte>();
            byte[] buffer = new byte[8192];
            try
            {
                int n;
                while ((n = socket.Receive(buffer)) > 0)
                {
                    cache.AddRange(buffer.Take(n));
                    NetMsg m;
                    while ((m = EncodeTool.DecodePacket(cache)) != null)
                        lock (inbox) inbox.Add(m);
                }
            }
            catch (Exception) { }
        }

        public void Dispose() { socket.Close(); }
    }

    // ---- the game's side ----
    private void StartAndLogin(bool forbidden = true, int gold = 20000)
    {
        AllMsgData settings = new AllMsgData();
        server = StartServer(new ServerOptions { StartGold = gold, Forbidden = forbidden }, settings);
        port = settings.ServerPort;
        BootToTitle();
        Assert.True(Login("game"), "lobby not reached");
    }

    /// <summary>
    /// Waits until this opponent has exactly one login reply, so later sends act on a logged-in
    /// player.
    /// </summary>
    private Raw NewRaw(string name)
    {
        Raw raw = new Raw(port, name);
        raws.Add(raw);
        Assert.True(TickUntil(() => raw.Got(OpCode.ACCOUNT, AccountCode.LOGIN_SRES).Count == 1));
        return raw;
    }

    /// <summary>The opponent seeks a rank match, the game presses rank; until the match screen opens.</summary>
    private void RankMatch(Raw raw)
    {
        // The opponent is already seeking when the game presses rank, so the two are paired with
        // each other.
        raw.Send(OpCode.MATCHING, MatchingCode.MATCHING_BEGIN_C);
        Find<WZQHomePanel>().btnRank.onClick.Invoke();
        Assert.True(TickUntil(() => Find<WZQFightPanel>() != null), "match screen not opened");
    }

    /// <summary>The opponent enters too; until the intro is over and the board is shown.</summary>
    private static WZQFightPanel StartFight(Raw raw)
    {
        // The opponent also entering is what lets the intro finish; the returned panel has the
        // board active.
        raw.Send(OpCode.FIFTH, FifthCode.GAME_INTO_C);
        WZQFightPanel p = Find<WZQFightPanel>();
        Assert.True(TickUntil(() => p.uiFightPanel.activeSelf), "board not shown");
        return p;
    }

    private WZQFightPanel Match(out Raw raw, bool forbidden = true)
    {
        StartAndLogin(forbidden);
        raw = NewRaw("rival");
        RankMatch(raw);
        return StartFight(raw);
    }

    /// <summary>A touch on the game's board, waiting until the opponent receives the move.</summary>
    private static void Play(Raw raw, int x, int y)
    {
        // The count taken before the touch means only an increase caused by this touch passes the
        // wait.
        int n = raw.Fight(FightProtocol.CHESSMSGID).Count;
        Input.Touch(new Vector3(x, y, 0));
        Assert.True(TickUntil(() => raw.Fight(FightProtocol.CHESSMSGID).Count > n), "move not sent: " + x + "," + y);
    }

    /// <summary>The opponent's move, waiting until it is the game's turn.</summary>
    private static void Opp(Raw raw, int x, int y)
    {
        // The wait only proves that it is the game's turn, so it is meaningful only when called
        // during the opponent's turn.
        raw.Send(OpCode.FIFTH, FifthCode.CHESS_C, new ChessPosDto { x = x, y = y });
        Assert.True(TickUntil(() => WQZControl.Instance.GetIsFight()), "opponent's move not taken");
    }

    private static bool IsMyTurn { get { return WQZControl.Instance.GetIsFight(); } }

    /// <summary>
    /// In these tests 1 marks a free point and 0 a point that holds a stone.
    /// </summary>
    private static int Board(int x, int y) { return CheckerboardManager.Instance.CheckNowPosIsCanDownChess(new Vector3(x, y, 0)); }

    /// <summary>The shown stones (named by colour) at that point.</summary>
    private static List<string> Shown(int x, int y)
    {
        // Matches exact positions and returns a list, so both a missing stone and a duplicate at
        // one point show up.
        return UnityEngine.Object.FindObjectsOfType<Transform>()
            .Where(t => (t.gameObject.name == "Black" || t.gameObject.name == "White") && t.position == new Vector3(x, y, 0))
            .Select(t => t.gameObject.name).ToList();
    }

    /// <summary>Ticks frames for a short real time, so that anything sent would have arrived.</summary>
    private static void Settle(double seconds = 0.2) { TickUntil(() => false, seconds); }

    private static (int x, int y) Pos(object dto) { ChessPosDto d = (ChessPosDto)dto; return (d.x, d.y); }

    /// <summary>The opponent's (only) results message, once it has come.</summary>
    private static WinChessDto Result(Raw raw)
    {
        // Single also asserts that the opponent received no more than one results message.
        Assert.True(TickUntil(() => raw.Fight(FightProtocol.ONEPLAYERLOSEGAMEID).Count > 0), "no results for the opponent");
        return (WinChessDto)raw.Fight(FightProtocol.ONEPLAYERLOSEGAMEID).Single();
    }

    // ---- matching, rooms, placing stones, winning and losing ----

    [Fact]
    public void RankMatch_LoadsMatch_TouchesPlayToFive_WinShownAndPaidOnce_CloseBackToLobby()
    {
        // Forbidden moves are off, so the double three made later at (7,7) is legal.
        WZQFightPanel p = Match(out Raw raw, forbidden: false);
        Assert.Single(raw.Got(OpCode.RANKMATCH, RankMatchProtocol.MatchRightUser));
        Assert.Equal(MyWZQScene.WZQMainScene, SceneManager.GetActiveScene().name);
        Assert.Null(Find<WZQHomePanel>());
        Assert.Equal(("game", "rival"), (p.fight_1_nameTx.text, p.fight_2_nameTx.text));
        Assert.Equal("无禁手", p.jingShowTx.text);
        // Black moves first: the colour decides both the shown label and whose turn it is at the
        // start.
        bool black = WQZData.Instance.GetBoolIsBlack();
        Assert.Equal(black ? "您执:黑子" : "您执:白子", p.fight_user_blackTx.text);
        Assert.Equal(black, IsMyTurn);

        // A double three at (7,7) (no forbidden moves here), then five on row 7.
        (int x, int y)[] mine = { (5, 7), (6, 7), (7, 5), (7, 6), (7, 7), (4, 7), (8, 7) };
        // The opponent plays along row 0 at x = 0, 2, 4, ..., far from row 7, so it never blocks
        // or wins.
        int their = 0;
        foreach ((int x, int y) in mine)
        {
            // their is incremented inside the Opp call, so the checks use 2*their-2; on the first
            // reply their goes 0→1, the stone is at x=0, and the check reads 2*1-2=0.
            if (!IsMyTurn)
            {
                // Not the game's turn: a touch does nothing.
                Input.Touch(new Vector3(9, 9, 0));
                Tick(3);
                Opp(raw, 2 * their++, 0);
                Assert.Equal(0, Board(2 * their - 2, 0));
                Assert.Equal(new[] { black ? "White" : "Black" }, Shown(2 * their - 2, 0));
            }
            // By the second own stone the opponent has already played (0,0), whichever colour the
            // game holds, so that point is taken by the opponent and (5,7) by the game.
            if ((x, y) == (6, 7))
            {
                // A taken point (the opponent's, then its own) and a point off the board do nothing.
                foreach (Vector3 v in new[] { new Vector3(0, 0, 0), new Vector3(5, 7, 0), new Vector3(20, 20, 0) }) Input.Touch(v);
                // The turn still being the game's shows that none of the three touches sent a
                // move.
                Tick(9);
                Settle();
                Assert.True(IsMyTurn);
            }
            Play(raw, x, y);
        }
        // Exactly the seven intended moves, in order, reached the opponent: no touch out of turn
        // or on a taken point was sent.
        Assert.Equal(mine, raw.Fight(FightProtocol.CHESSMSGID).Select(Pos));
        // The out-of-turn touch at (9,9) placed nothing.
        Assert.Equal(1, Board(9, 9));

        Assert.True(TickUntil(() => p.gameOverTx.text == "游戏结束"));
        // winUserID is 0 here; the tests where the game loses expect 1.
        Assert.Equal(0, Result(raw).winUserID);
        // The five blinks for 4 s of frames, then the results are shown.
        int frames = 0;
        bool blinked = false;
        // frames counts TickUntil callbacks until the results panel shows. Whenever any "dian"
        // marker is active, the markers must sit on the winning five, x = 4 to 8 on row 7.
        Assert.True(TickUntil(() =>
        {
            frames++;
            List<Transform> dots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "dian").ToList();
            if (dots.Any(d => d.gameObject.activeSelf))
            {
                blinked = true;
                Assert.Equal(Enumerable.Range(4, 5).Select(i => new Vector3(i, 7, 0)), dots.Select(d => d.position).OrderBy(v => v.x));
            }
            return p.uiWinPanel.activeSelf;
        }));
        Assert.True(blinked);
        Assert.InRange(frames, 115, 130);
        Assert.False(p.uiFightPanel.activeSelf);
        // A win adds 10 rank points and 2000 gold.
        Assert.Equal(("恭喜您获胜了!", "排位积分:+10", "金币:+2000"), (p.over_txBiaoYu.text, p.over_txScord.text, p.over_txGold.text));

        // A late stone from the opponent hands the turn back, yet the game neither moves nor reports again.
        Opp(raw, 14, 14);
        Input.Touch(new Vector3(10, 10, 0));
        Tick(3);
        Settle();
        Assert.Equal(7, raw.Fight(FightProtocol.CHESSMSGID).Count);
        // The server logged the game's result report once, with payload 1 when the game plays
        // black and 2 otherwise.
        Assert.Equal(1, log.Count("recv 9/2 "));
        Assert.Equal(1, log.Count("recv 9/2 " + (black ? 1 : 2) + " from game"));

        p.btnWinPanelClose.onClick.Invoke();
        Assert.True(TickUntil(() => Find<WZQHomePanel>() != null), "lobby not reached");
        Assert.Null(Find<WZQFightPanel>());
        Assert.Equal(MyWZQScene.WZQHomeScene, SceneManager.GetActiveScene().name);
        // 20000 starting gold + 2000 = 22000; the score goes from 0 to 10.
        Assert.Equal(22000, WQZUserCenter.Instance.GetUserData().goldOne);
        Assert.Equal(10, WQZUserCenter.Instance.GetUserData().dwScore);
    }

    [Fact]
    public void CancelMatching_LeavesTheQueue_NextSeekerWaitsForAnother()
    {
        // Seeks and then cancels, so the server must receive one "7/1" message before the queue is
        // tested.
        StartAndLogin();
        WZQHomePanel home = Find<WZQHomePanel>();
        home.btnRank.onClick.Invoke();
        Assert.True(home.matchObj.activeSelf);
        home.btnMathcingClose.onClick.Invoke();
        Assert.False(home.matchObj.activeSelf);
        Assert.True(TickUntil(() => log.Count("recv 7/1 ") == 1), "stop not received");

        // Alone in the queue for 0.3 s, the first opponent gets no match, which shows the game's
        // cancelled seek was removed. A third seeker then pairs with it.
        Raw a = NewRaw("rival");
        a.Send(OpCode.MATCHING, MatchingCode.MATCHING_BEGIN_C);
        Settle(0.3);
        Assert.Empty(a.Got(OpCode.RANKMATCH, RankMatchProtocol.MatchRightUser));
        Raw b = NewRaw("third");
        b.Send(OpCode.MATCHING, MatchingCode.MATCHING_BEGIN_C);
        Assert.True(TickUntil(() => a.Got(OpCode.RANKMATCH, RankMatchProtocol.MatchRightUser).Count == 1
            && b.Got(OpCode.RANKMATCH, RankMatchProtocol.MatchRightUser).Count == 1));
        Settle();
        // The game's lobby is untouched; NotEqual(true, ...) passes whether the loading panel is
        // missing or hidden.
        Assert.Same(home, Find<WZQHomePanel>());
        Assert.NotEqual(true, Find<LoadingPanel>()?.gameObject.activeSelf);
    }

    [Fact]
    public void PrivateRoom_JoinErrorsTold_CreatedKeyShown_WrongKeyRefused_RightKeyStartsCreatorsMatch()
    {
        StartAndLogin();
        Find<WZQHomePanel>().btnKaiFangRank.onClick.Invoke();
        OpenRoomModelPanel room = Find<OpenRoomModelPanel>();
        // The game joining: no key is not sent; an unknown key is told.
        room.btnJoin.onClick.Invoke();
        Assert.Equal(1, log.Count("提示:请输入房间号。"));
        room.inputRoomKey.text = "12";
        room.btnJoin.onClick.Invoke();
        Assert.True(TickUntil(() => log.Count("提示:房间号不存在。") == 1));
        Assert.Equal(1, log.Count("recv 7/3 "));

        room.btnCreate.onClick.Invoke();
        Assert.True(TickUntil(() => room.roomKeyTx.text.StartsWith("房间号:")));
        // The created key follows the "房间号:" prefix and must be a four-digit number.
        string key = room.roomKeyTx.text.Substring("房间号:".Length);
        Assert.InRange(int.Parse(key), 1000, 9999);

        Raw raw = NewRaw("rival");
        // Picks a key that surely differs from the created one: "1000", or "1001" if the room is
        // 1000.
        raw.Send(OpCode.MATCHING, MatchingCode.JOIN_ROOM_C, key == "1000" ? "1001" : "1000");
        Assert.True(TickUntil(() => raw.Got(OpCode.RANKMATCH, RankMatchProtocol.ROOMKEYERRORID).Count == 1));
        Settle();
        // A refused join leaves the creator's room panel in place and shows no loading panel.
        Assert.Same(room, Find<OpenRoomModelPanel>());
        Assert.NotEqual(true, Find<LoadingPanel>()?.gameObject.activeSelf);

        raw.Send(OpCode.MATCHING, MatchingCode.JOIN_ROOM_C, key);
        Assert.True(TickUntil(() => Find<WZQFightPanel>() != null), "match screen not opened");
        Assert.Single(raw.Got(OpCode.RANKMATCH, RankMatchProtocol.MatchRightUser));
        Assert.Null(Find<WZQHomePanel>());
        Assert.Null(Find<OpenRoomModelPanel>());
        WZQFightPanel p = StartFight(raw);
        Assert.Equal(("game", "rival"), (p.fight_1_nameTx.text, p.fight_2_nameTx.text));
    }

    [Fact]
    public void ForbiddenOn_BlackDoubleThree_LosesTheMatch_ReportedOnce()
    {
        StartAndLogin();
        Raw raw = NewRaw("rival");
        WZQFightPanel p = null;
        // Colour is assigned per match, so up to 16 matches are tried until the game is black. A
        // white match is ended by the opponent quitting, and both sides return to the lobby.
        for (int tries = 0; tries < 16; tries++)
        {
            RankMatch(raw);
            p = StartFight(raw);
            if (WQZData.Instance.GetBoolIsBlack()) break;
            // White this time: the opponent gives up and both go back for another match.
            raw.Send(OpCode.FIFTH, FifthCode.FIGHT_QUIT_C);
            Assert.True(TickUntil(() => p.uiWinPanel.activeSelf));
            p.btnWinPanelClose.onClick.Invoke();
            raw.Send(OpCode.FIFTH, FifthCode.INTO_HOME_C);
            Assert.True(TickUntil(() => Find<WZQHomePanel>() != null), "lobby not reached");
        }
        Assert.True(WQZData.Instance.GetBoolIsBlack(), "never black");
        Assert.Equal("黑棋禁手", p.jingShowTx.text);
        // Gold and the results count are taken now, because the abandoned matches already left
        // results messages with the opponent.
        int gold = WQZUserCenter.Instance.GetUserData().goldOne, over = raw.Fight(FightProtocol.ONEPLAYERLOSEGAMEID).Count;

        (int x, int y)[] mine = { (5, 7), (6, 7), (7, 5), (7, 6) };
        for (int i = 0; i < mine.Length; i++)
        {
            Play(raw, mine[i].x, mine[i].y);
            Opp(raw, 2 * i, 14);
        }
        Play(raw, 7, 7);
        // Exactly one new results message arrives, and it reports the game's loss.
        Assert.True(TickUntil(() => raw.Fight(FightProtocol.ONEPLAYERLOSEGAMEID).Count == over + 1));
        Assert.Equal(1, ((WinChessDto)raw.Fight(FightProtocol.ONEPLAYERLOSEGAMEID).Last()).winUserID);
        Assert.Equal(1, log.Count("提示:出现三三禁手"));
        Assert.Equal(1, log.Count("recv 9/2 "));
        // The game reported once, with payload 2, which is the value a win sent when the game was
        // white.
        Assert.Equal(1, log.Count("recv 9/2 2 from game"));
        Assert.True(TickUntil(() => p.uiWinPanel.activeSelf));
        Assert.Equal(("一不小心失败了!", "排位积分:-10", "金币:-2000"), (p.over_txBiaoYu.text, p.over_txScord.text, p.over_txGold.text));
        // A forbidden-move loss costs 2000 gold, the same as any other loss.
        Assert.Equal(gold - 2000, WQZUserCenter.Instance.GetUserData().goldOne);
    }

    // ---- undo, draw, chat, surrender and the turn timeout ----

    [Fact]
    public void Undo_AskedByEitherSide_RefusedKeepsBoard_AcceptedTakesBackRequestersStone()
    {
        WZQFightPanel p = Match(out Raw raw);
        bool black = WQZData.Instance.GetBoolIsBlack();
        Func<int> asked = () => raw.Fight(FightProtocol.SENDHUIQIREQUESTID).Count;
        p.btn_Fight_HuiQi.onClick.Invoke();
        // Undo is refused with a tip before any stone is down.
        Assert.Equal(1, log.Count("提示:刚开局不支持悔棋"));

        // As white, the game needs the opponent's first stone before it can play.
        if (!black) Opp(raw, 0, 0);
        Play(raw, 7, 7);
        Opp(raw, 0, 2);
        Play(raw, 8, 8);
        // The game asks; the opponent refuses: the board and turn stay.
        p.btn_Fight_HuiQi.onClick.Invoke();
        Assert.True(TickUntil(() => asked() == 1));
        raw.Send(OpCode.FIFTH, FifthCode.HUI_QI_CBACK_C, 0);
        Assert.True(TickUntil(() => log.Count("提示:对手拒绝了你的悔棋请求。") == 1));
        // After the refusal (8,8) still holds the game's stone and the turn stays with the
        // opponent.
        Assert.Equal(0, Board(8, 8));
        Assert.False(IsMyTurn);
        // Asking again within 6 s is not sent.
        p.btn_Fight_HuiQi.onClick.Invoke();
        Settle();
        Assert.Equal(1, asked());
        // These ticks let the repeat-ask wait run out, so the next request is sent.
        Tick(181);
        p.btn_Fight_HuiQi.onClick.Invoke();
        Assert.True(TickUntil(() => asked() == 2));
        raw.Send(OpCode.FIFTH, FifthCode.HUI_QI_CBACK_C, 1);
        Assert.True(TickUntil(() => IsMyTurn));
        // Accepting returns the turn to the asker and removes only its last stone at (8,8); (7,7)
        // stays.
        Assert.Equal((1, 0), (Board(8, 8), Board(7, 7)));
        Assert.Empty(Shown(8, 8));
        // On its own turn the game cannot ask.
        Tick(181);
        p.btn_Fight_HuiQi.onClick.Invoke();
        Settle();
        Assert.Equal((2, 1), (asked(), log.Count("提示:目前是您的回合,无法悔棋。")));

        // The opponent asks; the game refuses, then accepts.
        Play(raw, 9, 9);
        Opp(raw, 0, 4);
        Func<List<object>> answers = () => raw.Fight(FightProtocol.HUIQIRESULTID);
        raw.Send(OpCode.FIFTH, FifthCode.HUI_QI_C);
        Assert.True(TickUntil(() => p.huiQiPanelObj.activeSelf));
        p.btn_HuiQi_no.onClick.Invoke();
        Assert.True(TickUntil(() => answers().Count == 1));
        // Refusing sends answer 0, closes the dialog, keeps the opponent's stone at (0,4) and
        // leaves the game to move.
        Assert.Equal((0, false, 0, true), ((int)answers()[0], p.huiQiPanelObj.activeSelf, Board(0, 4), IsMyTurn));
        raw.Send(OpCode.FIFTH, FifthCode.HUI_QI_C);
        Assert.True(TickUntil(() => p.huiQiPanelObj.activeSelf));
        p.btn_HuiQi_Yes.onClick.Invoke();
        Assert.True(TickUntil(() => answers().Count == 2));
        // Accepting sends 1, frees (0,4) but keeps the game's (9,9), and hands the turn back to
        // the opponent.
        Assert.Equal((1, false, 1, 0, false), ((int)answers()[1], p.huiQiPanelObj.activeSelf, Board(0, 4), Board(9, 9), IsMyTurn));
        Assert.Empty(Shown(0, 4));
    }

    [Fact]
    public void Draw_RefusedEitherWay_PlayGoesOn_AcceptedEndsWithNoScoreOrGold()
    {
        WZQFightPanel p = Match(out Raw raw);
        // The opponent offers; the game refuses.
        raw.Send(OpCode.FIFTH, FifthCode.HE_QI_C);
        Assert.True(TickUntil(() => p.heQiPanel.activeSelf));
        p.btn_heqi_no.onClick.Invoke();
        // The game's refusal of the offer reaches the opponent, and the dialog closes.
        Assert.True(TickUntil(() => raw.Fight(FightProtocol.PLAYER2RESPONSE_NOGAME).Count == 1));
        Assert.False(p.heQiPanel.activeSelf);

        // The game offers; the opponent refuses: a tip, and the match goes on.
        p.btn_Fight_QiuHe.onClick.Invoke();
        Assert.True(TickUntil(() => raw.Fight(FightProtocol.PLAYER1REQUEST).Count == 1));
        raw.Send(OpCode.FIFTH, FifthCode.FIGHT_HE_QI_C, 0);
        Assert.True(TickUntil(() => log.Count("提示:对手拒绝了你的和棋请求...") == 1));
        Settle();
        Assert.Empty(raw.Fight(FightProtocol.ONEPLAYERLOSEGAMEID));
        Assert.NotEqual("游戏结束", p.gameOverTx.text);
        // Whatever the colour, a stone is played before the second offer.
        if (!IsMyTurn) Opp(raw, 0, 0);
        Play(raw, 7, 7);

        // These ticks let the wait between offers run out, so the second offer is sent.
        Tick(181);
        p.btn_Fight_QiuHe.onClick.Invoke();
        Assert.True(TickUntil(() => raw.Fight(FightProtocol.PLAYER1REQUEST).Count == 2));
        raw.Send(OpCode.FIFTH, FifthCode.FIGHT_HE_QI_C, 1);
        Assert.True(TickUntil(() => p.gameOverTx.text == "游戏结束"));
        WinChessDto dto = Result(raw);
        // An accepted draw reports no winner, no rank change and no gold.
        Assert.Equal((0, 0, 0), (dto.winUserID, dto.rankScord, dto.winGold));
        Assert.True(TickUntil(() => p.uiWinPanel.activeSelf));
        UserDataDto me = WQZUserCenter.Instance.GetUserData();
        // Neither side's gold or score changed: the game keeps 20000 and 0, and the server's
        // record of the opponent keeps 20000.
        Assert.Equal((20000, 0), (me.goldOne, me.dwScore));
        Assert.Equal(20000, server.FindPlayer("rival").goldOne);
    }

    [Fact]
    public void Chat_DeliveredBothWays_EmptyTooLongAndTooSoonNotSent()
    {
        WZQFightPanel p = Match(out Raw raw);
        Func<List<object>> heard = () => raw.Fight(FightProtocol.SENDDUISHOUCHATID);
        // The empty field is not sent, nor is the 37-character text; only "你好" reaches the
        // opponent, which shows the limit lies below 37.
        p.btnSendMsg.onClick.Invoke();
        p.chatField.text = new string('长', 37);
        p.btnSendMsg.onClick.Invoke();
        p.chatField.text = "你好";
        p.btnSendMsg.onClick.Invoke();
        Assert.True(TickUntil(() => heard().Count == 1));
        // The sent line is echoed with the "您:" prefix and the input field is cleared.
        Assert.Equal(("你好", "您:你好", ""), ((string)heard()[0], p.chatTx.text, p.chatField.text));

        string full = new string('满', 36);
        p.chatField.text = full;
        // Exactly 36 characters is allowed, but this send comes too soon after the last one and is
        // dropped; after the ticks below the same text is sent.
        p.btnSendMsg.onClick.Invoke();
        Settle();
        Assert.Single(heard());
        Tick(91);
        p.btnSendMsg.onClick.Invoke();
        Assert.True(TickUntil(() => heard().Count == 2));
        Assert.Equal(full, heard()[1]);

        raw.Send(OpCode.FIFTH, FifthCode.CHAT_C, "hi there");
        // An incoming line is shown with the "对手:" prefix, and the chat box opens.
        Assert.True(TickUntil(() => p.chatTx.text == "对手:hi there"));
        Assert.True(p.chatObj.activeSelf);
    }

    [Fact]
    public void Surrender_GameLosesAndPays_OpponentToldOfQuit()
    {
        WZQFightPanel p = Match(out Raw raw);
        // Quitting ends the match with one results message and one quit notice to the opponent.
        p.btn_Fight_Quit.onClick.Invoke();
        Assert.True(TickUntil(() => raw.Fight(FightProtocol.ONEPLAYERLOSEGAMEID).Count == 1));
        Assert.Single(raw.Fight(FightProtocol.ONEPLAYERQUITONLINE));
        Assert.Equal(1, Result(raw).winUserID);
        Assert.True(TickUntil(() => p.uiWinPanel.activeSelf));
        Assert.Equal(("一不小心失败了!", "排位积分:-10", "金币:-2000"), (p.over_txBiaoYu.text, p.over_txScord.text, p.over_txGold.text));
        // 20000 − 2000 = 18000 after the loss.
        Assert.Equal(18000, WQZUserCenter.Instance.GetUserData().goldOne);
        Assert.False(IsMyTurn);
    }

    [Fact]
    public void TimeoutMove_SentOnlyOnOwnTurn_ServerAnswerPlacesStoneOnEmptyPoint()
    {
        WZQFightPanel p = Match(out Raw raw);
        // The first call must happen during the opponent's turn, so the game plays first if it is
        // black.
        if (IsMyTurn) Play(raw, 7, 7);
        WQZControl.Instance.SendNullChessMsg();
        Settle();
        // During the opponent's turn the timeout move is not sent at all.
        Assert.Equal(0, log.Count("recv 9/10 "));

        Opp(raw, 0, 0);
        int n = raw.Fight(FightProtocol.CHESSMSGID).Count;
        // Two calls in a row on the game's turn still reach the server once and give one new move.
        WQZControl.Instance.SendNullChessMsg();
        WQZControl.Instance.SendNullChessMsg();
        Assert.True(TickUntil(() => raw.Fight(FightProtocol.CHESSMSGID).Count == n + 1));
        Settle();
        Assert.Equal((1, n + 1), (log.Count("recv 9/10 "), raw.Fight(FightProtocol.CHESSMSGID).Count));
        (int x, int y) = Pos(raw.Fight(FightProtocol.CHESSMSGID).Last());
        // The point chosen by the server is neither of the taken points; it becomes taken, shows
        // one stone of the game's colour, and hands the turn to the opponent.
        Assert.DoesNotContain((x, y), new[] { (7, 7), (0, 0) });
        Assert.Equal(0, Board(x, y));
        Assert.Equal(new[] { WQZData.Instance.GetBoolIsBlack() ? "Black" : "White" }, Shown(x, y));
        Assert.False(IsMyTurn);
    }
}
