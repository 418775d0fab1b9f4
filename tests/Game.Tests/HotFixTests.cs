using System;
using System.IO;
using Xunit;

/// <summary>Start-up against a copy of the hot-update server folder, reached by a file:// URL.</summary>
public class HotFixTests : GameTestBase
{
    private readonly string hotDir;
    private readonly HotFixManager hot = HotFixManager.Instance;

    public HotFixTests()
    {
        hotDir = Path.Combine(TempDir, "hot");
        Directory.CreateDirectory(hotDir);
        foreach (string f in Directory.GetFiles(RepoPath(Path.Combine("stubs", "HotfixServer"))))
            File.Copy(f, Path.Combine(hotDir, Path.GetFileName(f)));
        // StartServer fills in the loopback IP and port of a fresh game server and keeps this
        // HotFixUrl in the same settings file.
        StartServer(settings: new AllMsgData { HotFixUrl = "file://" + hotDir });
    }

    private HotfixPanel BootToUpdatePrompt()
    {
        AddGameStart();
        // The prompt must show within 3 seconds; the panel is returned for its buttons and text.
        Assert.True(TickUntil(() => Find<HotfixPanel>()?.hotShowObj.activeSelf == true, 3), "no update offered");
        return Find<HotfixPanel>();
    }

    [Fact]
    public void Boot_OffersUpdate_DownloadFillsProgressAndOpensTitle_ThenNothingNew()
    {
        HotfixPanel panel = BootToUpdatePrompt();
        Assert.Equal("1.0.11", hot.CurVersion);
        Assert.Equal(30 / 1024f, hot.LoadSumSize, 6);
        Assert.Contains("1.0.11", panel.disTx.text);
        Assert.Null(Find<HomePanel>());

        panel.btnDown.onClick.Invoke();
        Assert.True(TickUntil(() => Find<HomePanel>() != null, 3), "title not opened after download");

        // The downloaded file must match the server copy byte for byte, and the progress and
        // slider must both read 1.
        Assert.Equal(File.ReadAllBytes(Path.Combine(hotDir, "wzqpatch")), File.ReadAllBytes(Path.Combine(SaveDir, "wzqpatch")));
        Assert.Equal(1f, hot.GetProgress());
        Assert.Equal(1f, panel.slideShow.value);
        Assert.False(hot.StartDownLoad);

        // Stays null until the callback runs; after the download, a second check must report
        // false, meaning no newer version.
        bool? again = null;
        hot.CheckVersion(h => again = h);
        Assert.True(TickUntil(() => again != null, 3));
        Assert.False(again);
    }

    [Fact]
    public void Boot_MissingServerInfo_RaisesServerInfoError_AndStops()
    {
        File.Delete(Path.Combine(hotDir, HotFixManager.ServerInfoName));
        int errors = 0;
        Action onError = () => errors++;
        hot.ServerInfoError += onError;
        try
        {
            AddGameStart();
            Assert.True(TickUntil(() => errors > 0, 3));
            // Extra frames after the first error make sure it is raised once and that start-up
            // goes no further.
            Tick(5);
            Assert.Equal(1, errors);
            Assert.False(Find<HotfixPanel>().hotShowObj.activeSelf);
            Assert.Null(Find<HomePanel>());
        }
        finally { hot.ServerInfoError -= onError; }
    }

    [Fact]
    public void Download_ListedFileMissing_RaisesItemErrorWithItsName_AndStops()
    {
        File.Delete(Path.Combine(hotDir, "wzqpatch"));
        string failed = null;
        Action<string> onItem = name => failed = name;
        hot.ItemError += onItem;
        try
        {
            BootToUpdatePrompt().btnDown.onClick.Invoke();
            Assert.True(TickUntil(() => failed != null, 3));
            Tick(5);
            Assert.Equal("wzqpatch", failed);
            Assert.False(hot.StartDownLoad);
            Assert.False(File.Exists(Path.Combine(SaveDir, "wzqpatch")));
            // Neither the failed file nor the local info file is written, and the title never
            // opens.
            Assert.False(File.Exists(Path.Combine(SaveDir, HotFixManager.LocalInfoName)));
            Assert.Null(Find<HomePanel>());
        }
        finally { hot.ItemError -= onItem; }
    }
}
