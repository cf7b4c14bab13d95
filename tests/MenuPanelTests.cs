/*
 * Drives the main menu with GameHost's typed commands and reads the resulting UI by transform path
 * under Canvas. Tests boot a fresh save, or an edited one through BootWith.
 * SlotButtonsTests.ReloadMenu reloads MainScene after changing the data in memory, which is how
 * the after-battle and shown-once behaviours are reached. RiseSdk.Instance.RewardAdReady is set
 * before a click to decide whether a reward video is available.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu (MenuPanel): the free trial offer, the menu's reward videos, the start of a
/// battle, the first-launch tour and the pending full-screen ad; and the menu's throw slot
/// (ThrowSlot).
/// </summary>
public class MenuPanelTests
{
    static Transform Canvas()
    {
        return GameHost.Find("Canvas").transform;
    }

    /// <summary>
    /// activeSelf reads only the object's own flag, so a child under an inactive parent still
    /// counts as on.
    /// </summary>
    static bool On(string path)
    {
        return Canvas().Find(path).gameObject.activeSelf;
    }

    [Fact]
    public void TrialOfferShowsOnSlotAndListAndVideoSixStartsTheBattleWithIt()
    {
        GameHost.Boot();
        Assert.Equal("1002", WeaponManager.Instance.TryWeaponId);
        Assert.True(On("SlotButtons/BtnSlot1/ImgMaxLevelFreeTrial"));
        Assert.False(On("SlotButtons/BtnSlot0/ImgMaxLevelFreeTrial"));
        Assert.False(On("SlotButtons/BtnSlot2/ImgMaxLevelFreeTrial"));

        GameHost.Exec("click Canvas/SlotButtons/BtnSlot1", "wait 0.2");
        // Row index 1 of the opened weapon list is the row expected to carry the trial badge.
        Transform row = Canvas().Find("GroupWeaponListNew/GroupOne1/Scroll View/Viewport/Content").GetChild(1);
        Assert.True(row.Find("ImgTrialNow").gameObject.activeSelf);
        Assert.Equal("看视频试用", row.Find("GroupTrial/CanTry").GetComponent<Text>().text);

        // Without a video the trial stays locked and a notice comes.
        RiseSdk.Instance.RewardAdReady = false;
        const string click = "click \"Canvas/GroupWeaponListNew/GroupOne1/Scroll View/Viewport/Content/#1\"";
        GameHost.Exec(click, "wait 0.1");
        Assert.False(WeaponManager.Instance.CanTryWeapon);
        Assert.Equal(LanguageManager.Instance.GetStringForId("1088"), Canvas().Find("PanelMessage/MessageBox/ImageBG/TextContent").GetComponent<Text>().text);

        RiseSdk.Instance.RewardAdReady = true;
        // With a video ready, the same click grants the trial, and within half a second Level_1 is
        // loaded with weapon 1002 in hand.
        GameHost.Exec(click, "wait 0.5");
        Assert.True(WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.UseTryWeapon);
        Assert.Equal("Level_1", GameHost.Scene());
        Assert.StartsWith("1002", Weapon.CurUseWeapon.name);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TrialIsTheNextLockedWeaponOfAnOpenSlot()
    {
        GameHost.Boot();
        // After a battle the trial is cleared. The next is 1024 (level 6), a main gun: the main slot
        // opens at level 5.
        SlotButtonsTests.ReloadMenu(g => { g.Level = 3; WeaponManager.Instance.TryWeaponId = ""; });
        Assert.Equal("", WeaponManager.Instance.TryWeaponId);
        // Raising the level to 5 opens the main slot, so the next trial becomes 1024, of weapon
        // type 0, badged on slot 0; it is only offered, not yet granted.
        SlotButtonsTests.ReloadMenu(g => g.Level = 5);
        Assert.Equal("1024", WeaponManager.Instance.TryWeaponId);
        Assert.Equal(0, WeaponManager.Instance.TryWeaponType);
        Assert.True(On("SlotButtons/BtnSlot0/ImgMaxLevelFreeTrial"));
        Assert.False(WeaponManager.Instance.CanTryWeapon);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void EarningsVideoPaysHundredCoinsPerLevel()
    {
        // BootWith saves level 3 and restarts, so the payout is computed from that level: 3 × 100
        // = 300 coins.
        GameHost.BootWith(g => g.Level = 3);
        // With no video ready the button does nothing.
        RiseSdk.Instance.RewardAdReady = false;
        GameHost.Exec("send Canvas/MenuPanel ButtonEarningsClick", "wait 0.1");
        Assert.Equal(0, GameDataManager.Instance.Coins);
        RiseSdk.Instance.RewardAdReady = true;
        GameHost.Exec("send Canvas/MenuPanel ButtonEarningsClick", "wait 0.1");
        Assert.Equal(300, GameDataManager.Instance.Coins);
        Assert.Equal("300", Canvas().Find("CoinAndDiamondGroup/Coin").GetComponent<Text>().text);
        // Another video closing on the menu pays nothing.
        ADControl.Instance.ShowVideoAd(9);
        GameHost.Exec("wait 0.1");
        // The reboot reads the coins back from the copied save, which shows that the 300 were
        // written to disk.
        GameHost.Reboot();
        Assert.Equal(300, GameDataManager.Instance.Coins);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PlayStartsTheBattleOfThePlayersLevel()
    {
        GameHost.BootWith(g => g.Level = 3);
        // The play button loads the scene named after the player's level and records that name in
        // CurSelectSceneName.
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 0.5");
        Assert.Equal("Level_3", GameHost.Scene());
        Assert.Equal("Level_3", GameDataManager.Instance.CurSelectSceneName);
        Assert.NotNull(HUD.instance);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TourAndPendingFullAdShowOnlyOnce()
    {
        GameHost.Boot();
        Assert.True(On("Teaching/Teaching1"));
        Assert.Equal(0, RiseSdk.Instance.FullAdShows);
        // The flag is set before a menu reload, so that reload shows one ad; the next plain reload
        // shows none.
        SlotButtonsTests.ReloadMenu(g => g.isCanShowFullAd = true);
        Assert.Equal(1, RiseSdk.Instance.FullAdShows);
        SlotButtonsTests.ReloadMenu(g => { });
        Assert.Equal(1, RiseSdk.Instance.FullAdShows);

        // A reboot on the same save hides the tour's first step, so the fact that it was shown is
        // kept in the save.
        GameHost.Reboot();
        Assert.False(On("Teaching/Teaching1"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ThrowSlotShowsTheHeldItemAndOpensTheShop()
    {
        GameHost.Boot();
        const string slot = "MenuPanel/panelMianban/BtnThrowSlot/";
        // A fresh save holds no throw item, so the icon, its back image and the count are all
        // hidden.
        Assert.False(On(slot + "ImgIcon") || On(slot + "ImgBack") || On(slot + "TextRemain"));
        SlotButtonsTests.ReloadMenu(g => { g.CurSpecialWeaponId = "1098"; g.CurSpecialWeaponNum = 3; });
        // The count shows as "X" followed by the number, and the icon's sprite is named after the
        // item id.
        Assert.Equal("X3", Canvas().Find(slot + "TextRemain").GetComponent<Text>().text);
        Assert.Equal("1098", Canvas().Find(slot + "ImgIcon").GetComponent<Image>().sprite.name);
        Assert.True(On(slot + "ImgBack"));

        Assert.False(On("ShopPanel"));
        GameHost.Exec("send Canvas/" + slot + " ButtonThrowSlotClick");
        Assert.True(On("ShopPanel"));
        Assert.Empty(EngineLoop.Errors);
    }
}
