/*
 * Checks that UIManager loads panels from bundles, hides and re-shows the same window, destroys it
 * on a hard close, and returns null for unknown names. It also checks that SetPanel reads the
 * stored volume percents and, on close, saves sliders as whole percents and applies them to the
 * audio sources. InitUI builds the start host and hands its roots, event system and camera to
 * UIManager.Init before any window opens.
 */
using UnityEngine;
using Xunit;

public class UIManagerTests : GameTestBase
{
    private static GameStartManager InitUI()
    {
        GameStartManager host = AddGameStart();
        UIManager.Instance.Init(host.uiRoot, host.uiWindRoot, host.uiEvent, host.uiCamera);
        return host;
    }

    [Fact]
    public void OpenWindow_LoadsPanelFromBundle_HideAndReopenShowsSameWindow_CloseDestroys()
    {
        // A stored 75 must appear as slider value 0.75.
        WriteSettings(new AllMsgData { BgValue = 75 });
        GameStartManager host = InitUI();

        Window set = UIManager.Instance.OpenWindow("SetPanel", false, "SetWindow", true);
        Assert.IsType<SetWindow>(set);
        SetPanel panel = set.MyGameObj.GetComponent<SetPanel>();
        Assert.NotNull(panel.btnClose);
        Assert.Same(host.uiWindRoot, set.MyTransform.parent);
        Assert.True(set.MyGameObj.activeSelf);
        Assert.Equal(0.75f, panel.bgSlider.value, 4); // OnAwake read the stored volume

        Window book = UIManager.Instance.OpenWindow("UserBookPanel", false, "UserBookWindow", true);
        // Closing with false only hides the window; closing with true destroys it.
        UIManager.Instance.CloseWindow("SetWindow", false);
        Assert.False(set.MyGameObj.activeSelf);

        // Shown again, not a second copy, and brought to the top.
        Assert.Same(set, UIManager.Instance.OpenWindow("SetPanel", false, "SetWindow", true));
        Assert.True(set.MyGameObj.activeSelf);
        Assert.Single(Object.FindObjectsOfType<SetPanel>());
        Assert.Same(set.MyTransform, host.uiWindRoot.GetChild(host.uiWindRoot.childCount - 1));

        UIManager.Instance.CloseWindow("SetWindow", true);
        // Unity's == reports a destroyed object as null; the other window stays active and a later
        // open builds a new instance.
        Assert.True(set.MyGameObj == null);
        Assert.Empty(Object.FindObjectsOfType<SetPanel>());
        Assert.True(book.MyGameObj.activeSelf);
        Assert.NotSame(set, UIManager.Instance.OpenWindow("SetPanel", false, "SetWindow", true));
    }

    [Fact]
    public void OpenWindow_UnregisteredNameOrUnknownPrefab_GivesNullAndKeepsNothing()
    {
        InitUI();

        // Neither an unregistered window name nor a missing prefab yields a window or leaves a
        // panel behind, and a valid open still works afterwards.
        Assert.Null(UIManager.Instance.OpenWindow("SetPanel", false, "NoSuchWindow", true));
        Assert.Null(UIManager.Instance.OpenWindow("NoSuchPanel", false, "SetWindow", true));

        Assert.Empty(Object.FindObjectsOfType<SetPanel>());
        Assert.IsType<SetWindow>(UIManager.Instance.OpenWindow("SetPanel", false, "SetWindow", true));
    }

    [Fact]
    public void SetWindowClose_SavesWholePercents_AppliesVolumes_AndDestroysPanel()
    {
        WriteSettings(new AllMsgData { BgValue = 50, FbxValue = 50, BtnValue = 50 });
        InitUI();
        AudioManager audio = MonoSingleton<AudioManager>.Instance;
        audio.Init();
        SetPanel panel = UIManager.Instance.OpenWindow("SetPanel", false, "SetWindow", true).MyGameObj.GetComponent<SetPanel>();

        // 0.756 is saved as 75, not 76, so the fraction is cut to a whole percent rather than
        // rounded; 0.25 gives 25 and 1 gives 100.
        panel.bgSlider.value = 0.756f;
        panel.fbxSlider.value = 0.25f;
        panel.btnSlider.value = 1f;
        panel.btnClose.onClick.Invoke();

        AllMsgData saved = AllGameMsgManager.Instance.Read();
        Assert.Equal((75, 25, 100), (saved.BgValue, saved.FbxValue, saved.BtnValue));
        // The audio sources take the raw slider values (0.756), not the saved percents.
        Assert.Equal(0.756f, audio.bgAudio.volume, 4);
        Assert.Equal(0.25f, audio.fbxAudio.volume, 4);
        Assert.Null(Find<SetPanel>());
    }
}
