/*
 * Tests NetMsgCenter against a plain TcpListener, then tests logging in against the test server.
 * The first test checks framing both ways: the outgoing login arrives as one packet, and incoming
 * packets are rebuilt from split segments. It also checks that an unknown op code is dropped and
 * that handlers run only inside OnFixedUpdate, on the thread that calls it. The second test checks
 * that an empty name stays on the login screen and that a name maps to the same server player
 * across restarts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocol.Code;
using Protocol.Dto;
using Xunit;

public class NetworkTests : GameTestBase
{
    /// <summary>
    /// Decodes before each receive and keeps receiving until one whole packet is cached. Bytes past
    /// that packet are lost with the local cache, so this suits only a reply expected alone.
    /// </summary>
    private static NetMsg ReadPacket(Socket socket)
    {
        List<byte> cache = new List<byte>();
        byte[] buffer = new byte[1024];
        NetMsg msg;
        while ((msg = EncodeTool.DecodePacket(cache)) == null)
        {
            int n = socket.Receive(buffer); // ReceiveTimeout bounds the wait
            Assert.True(n > 0, "connection closed");
            cache.AddRange(buffer.Take(n));
        }
        return msg;
    }

    [Fact]
    public void NetMsgCenter_SendsWholePackets_DeliversRepliesOnlyOnFixedUpdate_DropsUnknownOpCode()
    {
        // Port 0 lets the OS choose a free port, which is then read back from LocalEndpoint.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        List<(string qq, int thread)> versions = new List<(string, int)>();
        // Records the payload and the thread id, so the test can check both order and that
        // handling ran on the test thread.
        Action<object> onVersion = v => versions.Add((((AllVersionMsg)v).qqQun, Environment.CurrentManagedThreadId));
        // The handler is removed in finally so it cannot see messages from other tests.
        AccountHandler.onVersionCallBack += onVersion;
        try
        {
            // Settings point at the listener before Init, so the connection accepted next comes
            // from NetMsgCenter.
            WriteSettings(new AllMsgData { ServerIP = "127.0.0.1", ServerPort = ((IPEndPoint)listener.LocalEndpoint).Port });
            NetMsgCenter net = MonoSingleton<NetMsgCenter>.Instance;
            net.Init();
            using Socket server = listener.AcceptSocket();
            server.ReceiveTimeout = 5000;

            net.SendMsg(OpCode.ACCOUNT, AccountCode.LOGIN_CREQ, "bob");
            NetMsg login = ReadPacket(server);
            Assert.Equal((OpCode.ACCOUNT, AccountCode.LOGIN_CREQ, (object)"bob"), (login.opCode, login.subCode, login.value));

            // An unknown op code and a version reply in one segment, then a second reply in three
            // pieces: cut inside its length header, and again short of its last bytes.
            byte[] unknown = EncodeTool.EncodePacket(new NetMsg(99, 1, "dropped"));
            byte[] first = EncodeTool.EncodePacket(new NetMsg(OpCode.ACCOUNT, AccountCode.VERSION_SRES, new AllVersionMsg { qqQun = "1" }));
            byte[] second = EncodeTool.EncodePacket(new NetMsg(OpCode.ACCOUNT, AccountCode.VERSION_SRES, new AllVersionMsg { qqQun = "2" }));
            server.Send(unknown.Concat(first).Concat(second.Take(2)).ToArray());
            // Gives the receive thread time to take the bytes; no handler may have run yet.
            Thread.Sleep(200);
            Assert.Empty(versions); // nothing is handled on the receive thread

            Assert.True(Poll(() => { net.OnFixedUpdate(); return versions.Count == 1; }));
            // The middle of the second packet is sent without its last 2 bytes, so it stays
            // incomplete and one OnFixedUpdate handles nothing new.
            server.Send(second.Skip(2).SkipLast(2).ToArray());
            Thread.Sleep(100);
            net.OnFixedUpdate();
            Assert.Single(versions);
            server.Send(second.TakeLast(2).ToArray());
            Assert.True(Poll(() => { net.OnFixedUpdate(); return versions.Count == 2; }));

            int main = Environment.CurrentManagedThreadId;
            Assert.Equal(new[] { ("1", main), ("2", main) }, versions);
        }
        finally
        {
            AccountHandler.onVersionCallBack -= onVersion;
            listener.Stop();
        }
    }

    /// <summary>
    /// Up to 500 tries 10 ms apart, about 5 s, returning as soon as the condition holds.
    /// </summary>
    private static bool Poll(Func<bool> done)
    {
        for (int i = 0; i < 500; i++)
        {
            if (done()) return true;
            Thread.Sleep(10);
        }
        return false;
    }

    [Fact]
    public void Login_EmptyNameStays_NameReachesLobbyWithServerQQ_SameNameIsSamePlayer()
    {
        GameServer server = StartServer(new ServerOptions { QQQun = "24680" });
        BootToTitle();

        // An empty name never leaves the login screen within 0.5 s and no loading panel appears.
        Assert.False(Login("", 0.5));
        Assert.Null(Find<Loading3sPanel>());
        Assert.NotNull(Find<WZQLoginPanel>());

        Assert.True(Login("alice"), "lobby not reached");
        Assert.Equal("游戏Q群:24680", Find<WZQHomePanel>().qQunTx.text);
        Assert.NotNull(Find<UserBookPanel>()); // the first visit shows the help
        int id = WQZUserCenter.Instance.GetUserData().id;
        Assert.Equal(server.FindPlayer("alice").id, id);

        // Quit and come back under the same name: the same player, and no help this time.
        ResetGame();
        WQZUserCenter.Instance.Init(null);
        BootToTitle();
        Assert.True(Login("alice"), "lobby not reached again");
        Assert.Equal((id, "alice"), (WQZUserCenter.Instance.GetUserData().id, WQZUserCenter.Instance.GetUserData().userName));
        Assert.Null(Find<UserBookPanel>());
    }
}
