using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The game keeps process-wide state (singletons, the frame loop), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Per test: a fresh frame loop and save folder; afterwards windows closed, the game
/// disconnected, every object destroyed and any game server stopped.</summary>
public abstract class GameTestBase : IDisposable
{
    protected readonly string TempDir = Path.Combine(Path.GetTempPath(), "wzq-test-" + Guid.NewGuid().ToString("N"));
    protected readonly string SaveDir;
    private readonly List<GameServer> servers = new List<GameServer>();

    protected GameTestBase()
    {
        FrameLoop.Reset();
        SaveDir = Path.Combine(TempDir, "save");
        Directory.CreateDirectory(SaveDir);
        Application.persistentDataPath = SaveDir;
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    protected static void WriteSettings(AllMsgData data)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, AllGameMsgManager.FileName), LitJson.JsonMapper.ToJson(data));
    }

    /// <summary>Starts a game server on a free loopback port and writes settings pointing at it.</summary>
    protected GameServer StartServer(ServerOptions options = null, AllMsgData settings = null)
    {
        GameServer server = new GameServer(options ?? new ServerOptions());
        servers.Add(server);
        settings = settings ?? new AllMsgData();
        settings.ServerIP = "127.0.0.1";
        settings.ServerPort = server.Start(0);
        WriteSettings(settings);
        return server;
    }

    /// <summary>Adds the start-up object, as the first scene holds it.</summary>
    protected static GameStartManager AddGameStart()
    {
        return new GameObject("GameStart").AddComponent<GameStartManager>();
    }

    protected static void Tick(int frames)
    {
        for (int i = 0; i < frames; i++) FrameLoop.Tick(1f / 30);
    }

    /// <summary>Ticks frames, with a short real pause each so network replies arrive, until the
    /// condition holds (true) or the time is up (false).</summary>
    protected static bool TickUntil(Func<bool> done, double seconds = 10)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            FrameLoop.Tick(1f / 30);
            Thread.Sleep(2);
        }
        return true;
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>Starts the game and clicks the title's start button.</summary>
    protected static void BootToTitle()
    {
        AddGameStart();
        Assert.True(TickUntil(() => Find<HomePanel>() != null), "title not shown");
        Find<HomePanel>().btnStart.onClick.Invoke();
    }

    /// <summary>Logs in through the login window; true once the lobby shows the version answer.</summary>
    protected static bool Login(string name, double seconds = 10)
    {
        Find<WZQLoginPanel>().inputAccount.text = name;
        Find<WZQLoginPanel>().btnLogin.onClick.Invoke();
        return TickUntil(() => Find<WZQHomePanel>()?.qQunTx.text.Length > 0, seconds);
    }

    /// <summary>Console lines (the server's "recv op/sub value from name" log, the game's tips),
    /// kept from its creation until it is disposed.</summary>
    protected sealed class ConsoleTap : TextWriter
    {
        private readonly TextWriter original = Console.Out;
        private readonly StringBuilder text = new StringBuilder();

        public ConsoleTap() { Console.SetOut(this); }
        public override Encoding Encoding { get { return Encoding.UTF8; } }
        public override void Write(char c) { lock (text) text.Append(c); }
        public override void Write(string s) { lock (text) text.Append(s); }
        public override void WriteLine(string s) { lock (text) text.Append(s).Append('\n'); }

        private string[] Lines() { lock (text) return text.ToString().Split('\n'); }

        public int Count(string start) { return Lines().Count(l => l.StartsWith(start)); }

        /// <summary>The values of the messages op/sub that reached the server.</summary>
        public string[] Values(int op, int sub)
        {
            string head = "recv " + op + "/" + sub + " ";
            return Lines().Where(l => l.StartsWith(head)).Select(l => l.Substring(head.Length, l.LastIndexOf(" from ") - head.Length)).ToArray();
        }

        protected override void Dispose(bool disposing)
        {
            Console.SetOut(original);
            base.Dispose(disposing);
        }
    }

    /// <summary>The checkout's root, found by walking up from the test output.</summary>
    protected static string RepoPath(string relative)
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string p = Path.Combine(d.FullName, relative);
            if (Directory.Exists(p) || File.Exists(p)) return p;
        }
        throw new DirectoryNotFoundException(relative);
    }

    /// <summary>Closes every window (UIManager outlives objects), disconnects and destroys all.</summary>
    protected static void ResetGame()
    {
        UIManager.Instance.CloseAllWindow();
        foreach (NetMsgCenter net in UnityEngine.Object.FindObjectsOfType<NetMsgCenter>()) net.Dispose();
        FrameLoop.Reset();
    }

    public void Dispose()
    {
        try { ResetGame(); }
        finally
        {
            foreach (GameServer s in servers) s.Stop();
            try { Directory.Delete(TempDir, true); } catch (IOException) { }
        }
    }
}
