using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Protocol.Code;
using UnityEngine;
using Xunit;

/// <summary>The board's rules on a fresh 15 × 15 board: five, overline, three-three, four-four
/// (forbidden for Black only, with the rule on), touch snapping and the one-step undo.</summary>
public class CheckerboardRulesTests : GameTestBase
{
    private const ChessPiecesType B = ChessPiecesType.Black;
    private const ChessPiecesType W = ChessPiecesType.White;

    private static CheckerboardManager Board { get { return Singleton<CheckerboardManager>.Instance; } }

    public CheckerboardRulesTests()
    {
        Board.Init();
        Singleton<WinManager>.Instance.Init();
    }

    // Axis direction vectors: vertical (shang/xia), up-right, horizontal, down-right.
    public static TheoryData<int, int> Axes()
    {
        return new TheoryData<int, int> { { 0, 1 }, { 1, 1 }, { 1, 0 }, { 1, -1 } };
    }

    public static IEnumerable<object[]> FiveShapes()
    {
        int[][] shapes = { new[] { -2, -1, 1, 2 }, new[] { 1, 2, 3, 4 }, new[] { -4, -3, -2, -1 } };
        foreach (object[] axis in Axes())
            foreach (ChessPiecesType c in new[] { B, W })
                foreach (int[] ks in shapes)
                    yield return new object[] { axis[0], axis[1], c, ks };
    }

    private static void Put(ChessPiecesType c, params (int x, int y)[] points)
    {
        foreach ((int x, int y) in points) Board.RecordChessMsg(new Vector3(x, y, 0), c);
    }

    /// <summary>Records the move last, as the game does, then asks for the verdict.</summary>
    private static bool Move(int x, int y, ChessPiecesType c, bool rule)
    {
        Vector3 p = new Vector3(x, y, 0);
        Board.RecordChessMsg(p, c);
        return Board.CheckPlayerChessIsWin(p, c, rule);
    }

    /// <summary>Stones at (7,7) + k·(dx,dy) for each k, then the move at (7,7).</summary>
    private static bool Line(int dx, int dy, ChessPiecesType c, bool rule, params int[] ks)
    {
        Put(c, ks.Select(k => (7 + k * dx, 7 + k * dy)).ToArray());
        return Move(7, 7, c, rule);
    }

    /// <summary>Stands in for the game server: a loopback listener the settings point at, so the
    /// WIN_C report of a forbidden move can be read off the wire.</summary>
    private sealed class Referee : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Socket socket;
        private readonly List<byte> cache = new List<byte>();

        public Referee()
        {
            listener.Start();
            WriteSettings(new AllMsgData { ServerIP = "127.0.0.1", ServerPort = ((IPEndPoint)listener.LocalEndpoint).Port });
            MonoSingleton<NetMsgCenter>.Instance.Init();
            socket = listener.AcceptSocket();
            socket.ReceiveTimeout = 5000;
        }

        /// <summary>The winner named by the next packet, which must be a WIN_C report.</summary>
        public ChessPiecesType NextWinner()
        {
            byte[] buffer = new byte[1024];
            NetMsg msg;
            while ((msg = EncodeTool.DecodePacket(cache)) == null)
            {
                int n = socket.Receive(buffer);
                Assert.True(n > 0, "connection closed");
                cache.AddRange(buffer.Take(n));
            }
            Assert.Equal((OpCode.FIFTH, FifthCode.WIN_C), (msg.opCode, msg.subCode));
            return (ChessPiecesType)(int)msg.value;
        }

        /// <summary>Nothing was reported: a sentinel report is the first packet to arrive. An
        /// earlier report would arrive first, and would also block the sentinel (one per match).</summary>
        public void AssertNothingReported()
        {
            Singleton<WinManager>.Instance.WinGame(B);
            Assert.Equal(B, NextWinner());
        }

        public void Dispose()
        {
            socket.Dispose();
            listener.Stop();
        }
    }

    [Theory, MemberData(nameof(FiveShapes))]
    public void Five_OnEachAxis_WinsForEitherColour_MoveInMiddleOrAtEnd(int dx, int dy, ChessPiecesType c, int[] ks)
    {
        using Referee referee = new Referee();
        Assert.True(Line(dx, dy, c, true, ks));
        referee.AssertNothingReported();
    }

    [Fact]
    public void FourOfOwnColourPlusOpposingStone_IsNotFive()
    {
        Put(W, (5, 7), (6, 7), (8, 7));
        Put(B, (9, 7));
        Assert.False(Move(7, 7, W, false));
    }

    [Theory]
    [InlineData(B, new[] { 1, 2, 3, 4, 5 })]
    [InlineData(B, new[] { -3, -2, -1, 1, 2 })]
    [InlineData(W, new[] { 1, 2, 3, 4, 5 })]
    [InlineData(W, new[] { -3, -2, -1, 1, 2 })]
    public void Overline_RuleOn_IsNoWin_AndForbiddenOnlyForBlack(ChessPiecesType c, int[] ks)
    {
        using Referee referee = new Referee();
        Assert.False(Line(1, 0, c, true, ks));
        if (c == B) Assert.Equal(W, referee.NextWinner());
        else referee.AssertNothingReported();
    }

    [Theory]
    [InlineData(B)]
    [InlineData(W)]
    public void Overline_RuleOff_CountsAsFive(ChessPiecesType c)
    {
        using Referee referee = new Referee();
        Assert.True(Line(1, 0, c, false, -3, -2, -1, 1, 2));
        referee.AssertNothingReported();
    }

    // Seven in a line (six others) is an overline too, not only exactly five others.
    [Theory, MemberData(nameof(Axes))]
    public void SevenInLine_FourBehindTwoAhead_RuleOn_IsBlackOverlineNotFive(int dx, int dy)
    {
        using Referee referee = new Referee();
        Assert.False(Line(dx, dy, B, true, -4, -3, -2, -1, 1, 2));
        Assert.Equal(W, referee.NextWinner());
    }

    // With three on each side the five test sees six others, not exactly four, and still wins.
    [Theory, MemberData(nameof(Axes))]
    public void SevenInLine_ThreeEachSide_RuleOff_CountsAsWin(int dx, int dy)
    {
        Assert.True(Line(dx, dy, B, false, -3, -2, -1, 1, 2, 3));
    }

    [Theory]
    [InlineData(B, true, true)]
    [InlineData(W, true, false)]
    [InlineData(B, false, false)]
    public void ThreeThree_IsForbiddenOnlyForBlackWithRuleOn(ChessPiecesType c, bool rule, bool forbidden)
    {
        using Referee referee = new Referee();
        Put(c, (5, 7), (6, 7), (7, 5), (7, 6));
        Assert.False(Move(7, 7, c, rule));
        if (forbidden) Assert.Equal(W, referee.NextWinner());
        else referee.AssertNothingReported();
    }

    [Fact]
    public void ThreeThreeWithAFour_IsAllowedForBlack()
    {
        using Referee referee = new Referee();
        // Open threes across and up, and a four on the up-right diagonal.
        Put(B, (5, 7), (6, 7), (7, 5), (7, 6), (4, 4), (5, 5), (6, 6));
        Assert.False(Move(7, 7, B, true));
        referee.AssertNothingReported();
    }

    [Theory]
    [InlineData(B, false, true)]  // fours across and up
    [InlineData(W, false, false)]
    [InlineData(B, true, true)]   // XXX_S_XXX: two fours on one line
    public void FourFour_IsForbiddenOnlyForBlack(ChessPiecesType c, bool oneLine, bool forbidden)
    {
        using Referee referee = new Referee();
        if (oneLine) Put(c, (3, 7), (4, 7), (5, 7), (9, 7), (10, 7), (11, 7));
        else Put(c, (4, 7), (5, 7), (6, 7), (7, 4), (7, 5), (7, 6));
        Assert.False(Move(7, 7, c, true));
        if (forbidden) Assert.Equal(W, referee.NextWinner());
        else referee.AssertNothingReported();
    }

    [Theory]
    [InlineData(3.4f, 7.6f, 3, 8)]
    [InlineData(-0.4f, 14.3f, 0, 14)] // just off the grid, still within a spacing
    [InlineData(-2f, 5f, -1, -1)]     // out of bounds
    [InlineData(16f, 3f, -1, -1)]
    [InlineData(15f, 15f, -1, -1)]    // in bounds, no point within a spacing
    public void ComputeDownChessPiecesPos_SnapsToNearestPoint_ElseNonGrid(float x, float y, int ex, int ey)
    {
        Assert.Equal(new Vector3(ex, ey, 0), Board.ComputeDownChessPiecesPos(new Vector3(x, y, 0)));
    }

    [Fact]
    public void CheckNowPosIsCanDownChess_EmptyOne_TakenZero_NonGridMinusOne()
    {
        Vector3 p = new Vector3(3, 8, 0);
        Assert.Equal(1, Board.CheckNowPosIsCanDownChess(p));
        Board.RecordChessMsg(p, W);
        Assert.Equal(0, Board.CheckNowPosIsCanDownChess(p));
        Assert.Equal(1, Board.CheckNowPosIsCanDownChess(new Vector3(4, 8, 0)));
        Assert.Equal(-1, Board.CheckNowPosIsCanDownChess(new Vector3(-1, -1, 0)));
        Assert.Equal(-1, Board.CheckNowPosIsCanDownChess(new Vector3(3.5f, 8, 0)));
        Assert.Equal(-1, Board.CheckNowPosIsCanDownChess(new Vector3(15, 0, 0)));
    }

    [Fact]
    public void ReturnChess_UndoesTheLastMoveOnly_OnceNotTwice()
    {
        Vector3 first = new Vector3(7, 7, 0), second = new Vector3(8, 8, 0);
        Board.RecordChessMsg(first, B);
        Board.RecordChessMsg(second, W);
        Board.ReturnChess();
        Assert.Equal((0, 1), (Board.CheckNowPosIsCanDownChess(first), Board.CheckNowPosIsCanDownChess(second)));
        Board.ReturnChess();
        Assert.Equal((0, 1), (Board.CheckNowPosIsCanDownChess(first), Board.CheckNowPosIsCanDownChess(second)));
    }
}
