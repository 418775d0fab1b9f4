/*
 * Checks how the game stores data in the per-test save folder that GameTestBase points
 * persistentDataPath at. It covers the settings JSON read and written through AllGameMsgManager,
 * the coroutine that copies a config file into that folder, and XML serialization of patch info.
 * The last two tests cover audio volumes taken from stored percentages. Each test writes its own
 * input files first and then reads the results back from disk or from the singletons.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class DataTests : GameTestBase
{
    private string SettingsFile => Path.Combine(SaveDir, AllGameMsgManager.FileName);

    [Fact]
    public void Settings_WrittenThenRead()
    {
        // Write stores nothing unless the settings file already exists, as the next test shows, so
        // an empty object is written first.
        File.WriteAllText(SettingsFile, "{}");

        AllGameMsgManager.Instance.Write(new AllMsgData { ServerIP = "127.0.0.1", ServerPort = 4700, HotFixUrl = "file:///x", BgValue = 75, FirstLogin = 1 });

        AllMsgData read = AllGameMsgManager.Instance.Read();
        Assert.Equal(("127.0.0.1", 4700, "file:///x", 75, 1), (read.ServerIP, read.ServerPort, read.HotFixUrl, read.BgValue, read.FirstLogin));
    }

    [Fact]
    public void Settings_WriteWithoutFile_CreatesNothing()
    {
        AllGameMsgManager.Instance.Write(new AllMsgData { BgValue = 75 });

        Assert.False(File.Exists(SettingsFile));
        Assert.Null(AllGameMsgManager.Instance.Read());
    }

    private static void Drain(IEnumerator routine)
    {
        // Steps the coroutine to its end at once, without ticking frames; the values it yields are
        // ignored.
        while (routine.MoveNext()) { }
    }

    // An existing file is kept and still finishes; a failed load is logged and does not finish.
    [Fact]
    public void ConfigJsonData_KeepsExistingFileAndFinishes_FailedLoadLoggedNotFinished()
    {
        string rank = Path.Combine(SaveDir, RankManager.FileName);
        File.WriteAllText(rank, "{}");
        int finished = 0;

        // Source and target share one name, and the existing file must keep its content while the
        // callback still runs once.
        Drain(JsonDataManager.ConfigJsonData(RankManager.FileName, RankManager.FileName, () => finished++));
        Assert.Equal("{}", File.ReadAllText(rank));
        Assert.Equal(1, finished);

        using ConsoleTap tap = new ConsoleTap();
        // A source that cannot be loaded leaves finished at 1, logs the error exactly once and
        // creates no target file.
        Drain(JsonDataManager.ConfigJsonData("none.json", "none.json", () => finished++));
        Assert.Equal(1, finished);
        Assert.Equal(1, tap.Count("[error] 配置文件加载失败"));
        Assert.False(File.Exists(Path.Combine(SaveDir, "none.json")));
    }

    [Fact]
    public void Xml_ClassRoundTrips()
    {
        string path = Path.Combine(SaveDir, "info.xml");
        // The size 12345678901 is beyond the int range, so the round trip shows that a long
        // survives XML.
        ServerInfo info = new ServerInfo { Version = "2.0.1", Files = new List<PatchFile> { new PatchFile { Name = "a", Md5 = "m", Size = 12345678901 } } };

        Assert.True(BinarySerializeTool.ClassSerializeforXml(path, info));

        ServerInfo back = (ServerInfo)BinarySerializeTool.XmlDeSerializeforClass(path, typeof(ServerInfo));
        PatchFile file = Assert.Single(back.Files);
        Assert.Equal(("2.0.1", "a", "m", 12345678901L), (back.Version, file.Name, file.Md5, file.Size));
    }

    [Fact]
    public void Xml_MissingFileOrDoctype_GivesNull()
    {
        string dtd = Path.Combine(SaveDir, "dtd.xml");
        // This file declares a DOCTYPE with an internal entity; like a missing file, it must give
        // null rather than a ServerInfo.
        File.WriteAllText(dtd, "<?xml version=\"1.0\"?><!DOCTYPE ServerInfo [<!ENTITY v \"9\">]><ServerInfo Version=\"&v;\" />");

        Assert.Null(BinarySerializeTool.XmlDeSerializeforClass(Path.Combine(SaveDir, "none.xml"), typeof(ServerInfo)));
        Assert.Null(BinarySerializeTool.XmlDeSerializeforClass(dtd, typeof(ServerInfo)));
    }

    [Fact]
    public void AudioInit_AppliesStoredPercentsAsVolumes()
    {
        // Stored percents become volumes divided by 100: 75 gives 0.75, 20 gives 0.20 and 0 gives
        // 0, compared to four decimals.
        WriteSettings(new AllMsgData { BgValue = 75, FbxValue = 20, BtnValue = 0 });
        AudioManager audio = MonoSingleton<AudioManager>.Instance;

        audio.Init();

        Assert.Equal(0.75f, audio.bgAudio.volume, 4);
        Assert.Equal(0.20f, audio.fbxAudio.volume, 4);
        Assert.Equal(0f, audio.btnAudio.volume, 4);
    }

    [Fact]
    public void AudioInit_WithoutSettings_LeavesVolumes()
    {
        AudioManager audio = MonoSingleton<AudioManager>.Instance;
        // No settings file is written in this test, so after Init the preset 0.3 must still be
        // there.
        audio.bgAudio.volume = 0.3f;

        audio.Init();

        Assert.Equal(0.3f, audio.bgAudio.volume);
    }
}
