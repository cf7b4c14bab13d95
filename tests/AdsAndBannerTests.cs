/*
 * Checks video rewards, the banner rule and height, the banner offsets on the UI, and the Escape
 * key, all on a game run through GameHost. Each test starts with Boot, or with BootWith, which
 * first changes the save data through a callback. It then feeds GameHost.Exec commands such as
 * send, click, wait and key. It asserts on game objects, GameDataManager, Time.timeScale and the
 * scene name. Most tests also assert that EngineLoop.Errors is empty, so any error logged during
 * the run fails them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Reward videos, the banner and the back key: IvySdk, ADControl and SceneControl as the program
/// runs them.
/// </summary>
public class AdsAndBannerTests
{
    static GameObject MessageBox()
    {
        return GameHost.Find("Canvas/PanelMessage/MessageBox");
    }

    [Fact]
    public void RewardsRouteByIdToMenuSlotBarWeaponListAndHud()
    {
        GameHost.Boot();
        // The dialog is opened by hand so that the video-1 reward can be seen closing it.
        MessageBox().SetActive(true);
        ADControl.Instance.ShowVideoAd(1);
        GameHost.Exec("wait 0.1");
        // Video 1 adds 100 coins to the new save and closes the open message box.
        Assert.Equal(100, GameDataManager.Instance.Coins);
        Assert.False(MessageBox().activeSelf);

        // Video 5 unlocks the secondary weapon slot.
        ADControl.Instance.ShowVideoAd(5);
        GameHost.Exec("wait 0.1");
        Assert.True(GameDataManager.Instance.SecondaryIsUnlock);

        // A HUD reward on the menu is dropped.
        ADControl.Instance.ShowVideoAd(9);
        GameHost.Exec("wait 0.1");
        // Only the absence of logged errors is checked here.
        Assert.Empty(EngineLoop.Errors);

        // Video 6 makes the trial weapon usable and starts the battle.
        Assert.NotEqual("", WeaponManager.Instance.TryWeaponId);
        ADControl.Instance.ShowVideoAd(6);
        GameHost.Exec("wait 0.2");
        Assert.True(WeaponManager.Instance.CanTryWeapon);
        Assert.Equal("Level_1", GameHost.Scene());

        // The HUD's gatling video: the dialog pauses, the reward equips 1052, the end resumes.
        GameHost.Exec("send Canvas/HUD ButtonSuperFireClick", "click Canvas/PanelMessage/MessageBox/ImageBG/BtnOK");
        Assert.Equal(0f, Time.timeScale);
        GameHost.Exec("wait 0.1");
        // StartsWith is used because the equipped object's name only begins with the weapon id
        // 1052.
        Assert.StartsWith("1052", Weapon.CurUseWeapon.name);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(HUD.instance.IsPause);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BannerShowsFromLevelTwoOrAfterTutorialStepFour()
    {
        GameHost.Boot();
        // One banner request is already counted right after boot, while GetCanShowBanner is still
        // false on level 1.
        Assert.Equal(1, RiseSdk.Instance.BannerShows);
        Assert.False(IvySdk.Instance.GetCanShowBanner());
        // Tutorial step 4 does not yet allow the banner; step 5 does.
        GameHost.Exec("send Canvas/Teaching Show 4");
        Assert.False(IvySdk.Instance.GetCanShowBanner());
        GameHost.Exec("send Canvas/Teaching Show 5");
        Assert.True(IvySdk.Instance.GetCanShowBanner());

        GameHost.BootWith(d => d.Level = 2);
        Assert.True(IvySdk.Instance.GetCanShowBanner());
        // 180 is the banner height that the HUD offsets in the next test match.
        Assert.Equal(180, IvySdk.Instance.GetBannerHeight());
    }

    /// <summary>
    /// World y of a child of the SceneControl object, looked up by path.
    /// </summary>
    static float Y(string path)
    {
        return GameObject.Find("SceneControl").transform.Find(path).position.y;
    }

    [Fact]
    public void SceneControlLiftsMenuHudAndLosePanelByTheBanner()
    {
        string[] paths = { "Canvas/MenuPanel/panelMianban", "Canvas/HUD/BtnGenSui", "Canvas/HUD/GroupLife", "Canvas/LosePanel/Retry" };
        float[] low = new float[paths.Length];
        float[] high = new float[paths.Length];
        // Level 1, with no banner, fills low and level 2, with the banner, fills high; teach3
        // skips level 1's tutorial hint so the battle starts.
        for (int level = 1; level <= 2; level++)
        {
            GameHost.BootWith(d => { d.Level = level; d.TeachData["teach3"] = true; });
            float[] y = level == 1 ? low : high;
            // The menu panel is read before play, the three battle items only after Level_n has
            // loaded.
            y[0] = Y(paths[0]);
            GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 0.5");
            Assert.Equal("Level_" + level, GameHost.Scene());
            for (int i = 1; i < paths.Length; i++)
                y[i] = Y(paths[i]);
            Assert.Empty(EngineLoop.Errors);
        }
        // Expected lifts: menu panel 130, HUD follow button and life group 180 (the banner
        // height), lose panel's retry 90.
        Assert.Equal(new float[] { 130, 180, 180, 90 }, new float[] { high[0] - low[0], high[1] - low[1], high[2] - low[2], high[3] - low[3] });
        Transform canvas = GameObject.Find("SceneControl").transform.Find("Canvas");
        // On the last boot (level 2) the HUD image's bottom edge is also inset by 180, and the
        // lose panel image is scaled down to 0.8.
        Assert.Equal(new Vector2(0, 180), canvas.Find("HUD/Image").GetComponent<RectTransform>().offsetMin);
        Assert.Equal(0.8f, canvas.Find("LosePanel/Image").localScale.x);
    }

    [Fact]
    public void BackKeyExitsFromMenuAndOpensTheBackPanelInBattle()
    {
        GameHost.BootWith(d => d.Level = 2);
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 0.5", "key Escape", "wait 0.1");
        GameObject back = GameHost.Find("Canvas/HUD/BackPanel");
        Assert.True(back.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        GameHost.Exec("send Canvas/HUD ButtonStayClick", "wait 0.1");
        Assert.False(back.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // Quit from the back panel returns to MainScene with time running and no quit request;
        // only the later Escape on the menu sets Application.QuitRequested.
        GameHost.Exec("key Escape", "wait 0.1", "send Canvas/HUD ButtonQuitClick", "wait 0.5");
        Assert.Equal("MainScene", GameHost.Scene());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Application.QuitRequested);
        GameHost.Exec("key Escape", "wait 0.1");
        Assert.True(Application.QuitRequested);
        Assert.Empty(EngineLoop.Errors);
    }
}
