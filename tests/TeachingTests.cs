/*
 * Follows the tutorial's numbered steps, the children Teaching1, Teaching2 and so on under
 * Canvas/Teaching. Each step is advanced by sending ClickContinue with its number, then the test
 * checks which step is active. Steps 1, 2, 5 and 7 to 10 appear on the menu and 3, 4 and 6 in
 * battle, where an open step stops Time.timeScale and sets HUD.IsPause. Reboots on the same save
 * check which steps are remembered as shown.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial (TeachingControl) as the menu and the battle HUD run it.
/// </summary>
public class TeachingTests
{
    static TeachingControl Teaching()
    {
        return GameHost.Find("Canvas/Teaching").GetComponent<TeachingControl>();
    }

    static bool Shown(int step)
    {
        return Teaching().transform.Find("Teaching" + step).gameObject.activeSelf;
    }

    [Fact]
    public void FirstLaunchTourShowsAndHidesItsSteps()
    {
        GameHost.Boot();
        Assert.True(Shown(1));
        Assert.False(Shown(2));
        // Continuing step 1 hides it and shows step 2 at once, with no wait.
        GameHost.Exec("send Canvas/Teaching ClickContinue 1");
        Assert.False(Shown(1));
        Assert.True(Shown(2));
        GameHost.Exec("send Canvas/Teaching ClickContinue 2", "wait 0.1");
        Assert.False(Shown(2));
        // After step 2, GetStep reports 3, the first battle step.
        Assert.Equal(3, Teaching().GetStep());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BattleHintsThreeAndSixPauseAndContinueResumes()
    {
        GameHost.Boot();
        // The two-second wait gives the battle time to open hint 3.
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 2");
        Assert.Equal("Level_1", GameHost.Scene());
        Assert.True(Shown(3));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(HUD.instance.IsPause);
        GameHost.Exec("send Canvas/Teaching ClickContinue 3", "wait 0.5");
        Assert.False(Shown(3));
        Assert.True(Shown(4));
        Assert.Equal(0f, Time.timeScale);
        // Only leaving step 4 sets timeScale back to 1, unpauses the HUD and lets the view move.
        GameHost.Exec("send Canvas/Teaching ClickContinue 4", "wait 0.1");
        Assert.False(Shown(4));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(HUD.instance.IsPause);
        Assert.True(HUD.instance.PerspectiveIsCanMove);
        Assert.Empty(EngineLoop.Errors);

        // Level 5 with the pistol selected (a new save's slot) switches to the main gun and shows 6.
        GameHost.BootWith(d => d.Level = 5);
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 2.5");
        Assert.True(Shown(6));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(HUD.instance.IsPause);
        GameHost.Exec("send Canvas/Teaching ClickContinue 6", "wait 0.1");
        Assert.False(Shown(6));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(HUD.instance.IsPause);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MenuHintsSevenToTenWalkThroughTheUpgradeThenHintFiveShowsOnce()
    {
        // Once the tour is done, an affordable pistol upgrade takes hint 7 before hint 5 of level 5.
        GameHost.BootWith(d => { d.Level = 5; d.Coins = 100000; });
        // The pistol id is read before the upgrade so its level can be looked up in the weapon
        // table afterwards.
        string pistol = GameDataManager.Instance.PistolId;
        Assert.True(Shown(7));
        Assert.False(Shown(5));
        GameHost.Exec("send Canvas/Teaching ClickContinue 7", "wait 0.5");
        Assert.True(GameHost.Find("Canvas/GroupWeaponListNew").activeSelf);
        Assert.True(Shown(8));
        GameHost.Exec("send Canvas/Teaching ClickContinue 8", "wait 0.1");
        Assert.True(GameHost.Find("Canvas/GroupWeaponListNew/GroupTwo").activeSelf);
        Assert.True(Shown(9));
        GameHost.Exec("send Canvas/Teaching ClickContinue 9", "wait 0.1");
        // Continuing step 9 performs the upgrade, so the pistol's LV becomes 2.
        Assert.Equal("2", WeaponManager.Instance.allWeaponsDic[pistol]["LV"].ToString());
        Assert.False(Shown(9));
        GameHost.Exec("send Canvas/Teaching ClickContinue 10", "wait 0.1");
        Assert.False(GameHost.Find("Canvas/GroupWeaponListNew/GroupTwo").activeSelf);

        // After a reboot, hint 7 is remembered as done, so level 5's hint 5 shows; after one more
        // reboot neither shows.
        GameHost.Reboot();
        Assert.False(Shown(7));
        Assert.True(Shown(5));
        GameHost.Exec("send Canvas/Teaching ClickContinue 5");
        Assert.False(Shown(5));
        GameHost.Reboot();
        Assert.False(Shown(5) || Shown(7));
        Assert.Empty(EngineLoop.Errors);
    }
}
