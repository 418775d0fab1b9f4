/*
 * Drives the lobby panels against a real GameServer on loopback. ToLobby starts the server with
 * FirstLogin = 1, boots to the title and logs "alice" in. Tests then click panel buttons and tick
 * until windows appear. A ConsoleTap captures the server's "recv op/sub value" lines, so tests can
 * assert which requests actually reached it, including those the client must never send. The tests
 * cover renaming, actions refused for too little gold, the cached ranking list, the treasure box
 * flow and two pure text helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Protocol.Code;
using Protocol.Dto.AccountDto;
using Xunit;

public class LobbyTests : GameTestBase
{
    /// <summary>
    /// Set by ToLobby so tests can look players up on the server side.
    /// </summary>
    private GameServer server;

    /// <summary>Logs "alice" in (help already seen) and returns the lobby panel.</summary>
    private WZQHomePanel ToLobby(ServerOptions options = null)
    {
        server = StartServer(options, new AllMsgData { FirstLogin = 1 });
        BootToTitle();
        Assert.True(Login("alice"), "lobby not reached");
        return Find<WZQHomePanel>();
    }

    private static T Open<T>(UnityEngine.UI.Button button) where T : UnityEngine.Object
    {
        button.onClick.Invoke();
        // Uses TickUntil's default 10 second limit; the message names the panel that never showed.
        Assert.True(TickUntil(() => Find<T>() != null), typeof(T).Name + " not shown");
        return Find<T>();
    }

    [Fact]
    public void Rename_RichPlayer_EmptyAndSevenCharsNotSent_SixCharsRenamesAndRedraws()
    {
        using ConsoleTap log = new ConsoleTap();
        // StartGold 200000 makes alice rich enough to rename; the next test shows that default
        // gold refuses it.
        WZQHomePanel home = ToLobby(new ServerOptions { StartGold = 200000 });
        UserCenterPanel user = Open<UserCenterPanel>(home.btnUser);
        Assert.Equal("昵称:alice", user.nameTx.text);
        user.btnChangeName.onClick.Invoke();
        Assert.True(user.changObj.activeSelf);

        // An empty name and a seven-character name are both refused by the client: the name stays
        // and the rename box stays open.
        user.inputName.text = "";
        user.btnChangeYes.onClick.Invoke();
        user.inputName.text = "七个字的长名字";
        user.btnChangeYes.onClick.Invoke();
        // Five frames give any request that might have been sent time to be answered before the
        // name is checked.
        Tick(5);
        Assert.Equal("昵称:alice", user.nameTx.text);
        Assert.True(user.changObj.activeSelf);

        user.inputName.text = "六个字的名字";
        user.btnChangeYes.onClick.Invoke();
        Assert.True(TickUntil(() => !user.changObj.activeSelf), "rename box not hidden");
        // A six-character name is accepted and must show on the server, in the panel text and in
        // the user center.
        Assert.Equal("六个字的名字", server.FindPlayer("alice").name);
        Assert.Equal("昵称:六个字的名字", user.nameTx.text);
        Assert.Equal("六个字的名字", WQZUserCenter.Instance.GetUserData().userName);
        // Only the valid name went out; the two refused ones were never sent.
        Assert.Equal(new[] { "六个字的名字" }, log.Values(OpCode.ACCOUNT, AccountCode.UPDATE_NAME_CREQ));
    }

    [Fact]
    public void PoorPlayer_RankOpensShopWithoutMatching_AndRenameIsNotSent()
    {
        using ConsoleTap log = new ConsoleTap();
        WZQHomePanel home = ToLobby();

        UserCenterPanel user = Open<UserCenterPanel>(home.btnUser);
        user.btnChangeName.onClick.Invoke();
        user.inputName.text = "bob";
        user.btnChangeYes.onClick.Invoke();
        Assert.True(user.changObj.activeSelf);
        Assert.Equal("昵称:alice", user.nameTx.text);

        // With default gold, Rank opens the shop instead of matching, so the match box stays
        // hidden.
        Open<GoldVideoPanel>(home.btnRank);
        Assert.False(home.matchObj.activeSelf);

        // A later request that the server answers: anything sent before it has arrived too.
        Open<RankListPanel>(home.btnPHB);
        Assert.Empty(log.Values(OpCode.ACCOUNT, AccountCode.UPDATE_NAME_CREQ));
        Assert.Empty(log.Values(OpCode.MATCHING, MatchingCode.MATCHING_BEGIN_C));
        Assert.Equal("alice", WQZUserCenter.Instance.GetUserData().userName);
    }

    [Fact]
    public void Ranking_FirstFetchStoresStampAndList_UnchangedShowsCache_NewPlayerRefetches()
    {
        using ConsoleTap log = new ConsoleTap();
        WZQHomePanel home = ToLobby();
        // The port is read back from settings so a second, raw client can join the same server
        // below.
        int port = AllGameMsgManager.Instance.Read().ServerPort;

        // A double tap sends one request.
        home.btnPHB.onClick.Invoke();
        // Open clicks again at once; the lobby's click guard drops one of the two clicks, so only
        // one request is logged.
        RankListPanel list = Open<RankListPanel>(home.btnPHB);
        // The first fetch stores a stamp in the settings and the list in RankManager's file.
        string stamp = AllGameMsgManager.Instance.Read().DataMsg;
        Assert.False(string.IsNullOrEmpty(stamp));
        RankData alice = Assert.Single(RankManager.Instance.Read().rankingUserDatas);
        Assert.Equal((WQZUserCenter.Instance.GetUserData().id, "alice", 0), (alice.id, alice.name, alice.scord));
        // Each row is "rank name score" followed by a newline.
        Assert.Equal("1 alice 0\n", list.rankListTx.text);
        Assert.Single(log.Values(OpCode.USER, UserCode.INTO_GO_LD_CREQ));

        list.btnClose.onClick.Invoke();
        Assert.Null(Find<RankListPanel>());
        Tick(40); // past the lobby's 1.2 s click guard
        list = Open<RankListPanel>(home.btnPHB);
        Assert.Equal("1 alice 0\n", list.rankListTx.text);
        // The repeat request carries the stored stamp as its value, and the unchanged list is
        // shown from the cache.
        Assert.Equal(stamp, log.Values(OpCode.USER, UserCode.INTO_GO_LD_CREQ).Last());

        // Another player joins on a second connection: the stored stamp is stale now.
        list.btnClose.onClick.Invoke();
        Tick(40);
        using (TcpClient bob = new TcpClient("127.0.0.1", port))
        {
            // A bare login packet naming "bob" is enough for the server to add a second player.
            bob.GetStream().Write(EncodeTool.EncodePacket(new NetMsg(OpCode.ACCOUNT, AccountCode.LOGIN_CREQ, "bob")));
            Assert.True(TickUntil(() => server.FindPlayer("bob") != null), "bob not logged in");
        }
        list = Open<RankListPanel>(home.btnPHB);
        // The stale stamp makes the server send the full list, now with two rows, and a new stamp
        // is stored.
        Assert.Equal("1 alice 0\n2 bob 0\n", list.rankListTx.text);
        Assert.Equal(2, RankManager.Instance.Read().rankingUserDatas.Count);
        Assert.NotEqual(stamp, AllGameMsgManager.Instance.Read().DataMsg);
    }

    [Fact]
    public void Shop_NoBoxOpensNothing_VideoGivesBox_OpeningItShowsAndAddsTheGold()
    {
        WZQHomePanel home = ToLobby();
        GoldVideoPanel shop = Open<GoldVideoPanel>(home.btnShop);
        // The count text reads "0个" at first, and opening with no box shows no box window.
        Assert.Equal("0个", shop.boxCountTx.text);

        shop.btnOpenBox.onClick.Invoke();
        Tick(5);
        Assert.Null(Find<GoldBoxPanel>());

        // Watching the video grants one box, so the count becomes "1个".
        GetBaoXiangPanel got = Open<GetBaoXiangPanel>(shop.btnVideo);
        Assert.Equal("1个", shop.boxCountTx.text);
        GoldBoxPanel box = Open<GoldBoxPanel>(got.btnOpen);
        Assert.Null(Find<GetBaoXiangPanel>());

        int before = WQZUserCenter.Instance.GetUserData().goldOne;
        GoldShowPanel shown = Open<GoldShowPanel>(box.btnOpen);
        Assert.Null(Find<GoldBoxPanel>());
        // The shown amount is parsed after its '+', and rebuilding "+" plus that number must give
        // the same text.
        int gold = int.Parse(shown.goldTx.text.TrimStart('+'));
        Assert.Equal("+" + gold, shown.goldTx.text);
        Assert.True(gold > 0);
        UserDataDto after = WQZUserCenter.Instance.GetUserData();
        // The shown gold is added to goldOne, and coinkey drops to 0 as the count returns to "0个".
        Assert.Equal((before + gold, 0), (after.goldOne, after.coinkey));
        Assert.Equal("0个", shop.boxCountTx.text);
    }

    [Theory]
    [InlineData(0, "青铜"), InlineData(99, "青铜")]
    [InlineData(100, "白银"), InlineData(299, "白银")]
    [InlineData(300, "黄金"), InlineData(599, "黄金")]
    [InlineData(600, "铂金"), InlineData(999, "铂金")]
    [InlineData(1000, "钻石"), InlineData(1499, "钻石")]
    [InlineData(1500, "王者")]
    public void TierName_ChangesAtEachBandsLowestScore(int score, string tier)
    {
        // The inline data pairs each band's lowest score with the score just below the next band,
        // e.g. 99 gives 青铜 and 100 gives 白银.
        Assert.Equal(tier, DWManager.Instance.GetDWStr(score));
    }

    [Theory]
    [InlineData(0, 5000, "5000")]
    [InlineData(1, 250, "1亿250")]
    public void GoldText_ShowsHundredMillionsOnlyWhenThereAreAny(int goldTwo, int goldOne, string text)
    {
        // goldTwo appears before 亿 only when it is nonzero: 0 and 5000 give "5000", while 1 and
        // 250 give "1亿250".
        Assert.Equal(text, GoldManager.Instance.GetGoldStrByUserData(new UserDataDto { goldTwo = goldTwo, goldOne = goldOne }));
    }
}
