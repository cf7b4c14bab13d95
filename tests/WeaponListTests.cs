/*
 * Drives the menu's weapon list through GameHost commands and checks its rows, the detail panel
 * and WeaponManager's per-weapon fields. Open clicks a slot button and then one row of that slot's
 * scroll list, with short waits so the list exists before the row click. Tests then send handler
 * names to the list object and read results from the UI, allWeaponsDic and GameDataManager. Some
 * reboot to check that levels and money were saved. Each test ends by requiring that EngineLoop
 * logged no errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's weapon list (GroupWeaponList): its rows, the detail view, upgrades, star-ups and
/// the ways to unlock a weapon.
/// </summary>
public class WeaponListTests
{
    const string List = "Canvas/GroupWeaponListNew";
    /// <summary>
    /// Detail paths are relative to Canvas, because Text(string) and On(string) start their search
    /// there.
    /// </summary>
    const string Detail = "GroupWeaponListNew/GroupTwo/";

    static Transform Row(int i)
    {
        // Rows are the scroll content's direct children, indexed in display order rather than data
        // order.
        return GameHost.Find(List + "/GroupOne1/Scroll View/Viewport/Content").transform.GetChild(i);
    }

    static bool On(Transform t, string path)
    {
        return t.Find(path).gameObject.activeSelf;
    }

    static bool On(string path)
    {
        return On(GameHost.Find("Canvas").transform, path);
    }

    static string Text(Transform t, string path)
    {
        return t.Find(path).GetComponent<Text>().text;
    }

    static string Text(string path)
    {
        return Text(GameHost.Find("Canvas").transform, path);
    }

    static string LV(string id)
    {
        return WeaponManager.Instance.allWeaponsDic[id]["LV"].ToString();
    }

    static void Open(int slot, int row)
    {
        // The row is picked by child index with "#n" in the click path; the path is quoted because
        // it contains a space.
        GameHost.Exec("click Canvas/SlotButtons/BtnSlot" + slot, "wait 0.2",
            "click \"" + List + "/GroupOne1/Scroll View/Viewport/Content/#" + row + "\"", "wait 0.1");
    }

    [Fact]
    public void RowsSortByUnlockLevelWithTheirStateAndARowOpensItsDetail()
    {
        GameHost.BootWith(g => g.Level = 6);
        Open(0, 1);
        // Data order 1022, 1023 (video, sorts last), 1024 (level 6).
        Assert.Equal("M4步枪", Text(Row(0), "GroupOwnedInfo/Name"));
        Assert.True(On(Row(0), "ImgEquipped"));
        Assert.Equal("SCAR突击步枪", Text(Row(1), "GroupNoUnlocked/Name"));
        // SCAR shows its unlock price of 100 but not the can-unlock marker, because this save
        // holds no diamonds.
        Assert.True(On(Row(1), "GroupNoUnlocked/TobeUnlock"));
        Assert.False(On(Row(1), "GroupNoUnlocked/CanUnlockInfo"));
        Assert.Equal("100", Text(Row(1), "GroupNoUnlocked/TobeUnlock/MoneyInfo/Num"));
        Assert.Equal("AK-47", Text(Row(2), "GroupNoUnlocked/Name"));
        Assert.EndsWith("视频 0/3", Text(Row(2), "GroupNoUnlocked/TobeUnlock/Text"));

        // The clicked locked row opens its detail view without being equipped.
        Assert.True(On(Row(1), "ImgSelected"));
        Assert.Equal("SCAR突击步枪", Text(Detail + "TextName"));
        Assert.True(On(Detail + "GroupCantUnlock"));
        Assert.False(On(Detail + "BtnUnlock"));
        // Clicking a locked row only selects it; the equipped main weapon stays 1022.
        Assert.Equal("1022", GameDataManager.Instance.MainWeaponId);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void UpgradeAndStarUpChargeCoins()
    {
        GameHost.BootWith(g => g.Coins = 1000);
        Open(1, 0);
        Assert.Equal("手枪", Text(Detail + "TextName"));
        // An upgrade from LV 1 shows a cost of 10 coins. Four upgrades take LV 1 to 5 and cost 100
        // in all, taking the balance from 1000 to 900.
        Assert.Equal("10", Text(Detail + "BtnUpgrade/TextUpgradeMoney"));
        for (int i = 0; i < 4; i++)
            GameHost.Exec("send " + List + " ButtonGroupTwoUpgradeClick");
        Assert.Equal("5", LV("1001"));
        Assert.Equal(900, GameDataManager.Instance.Coins);
        // At LV 5 the upgrade button gives way to star-up. Star-up costs 50, moves LV to 6 and
        // lights the first star.
        Assert.False(On(Detail + "BtnUpgrade"));
        Assert.True(On(Detail + "BtnStarUp"));
        Assert.Equal("50", Text(Detail + "BtnStarUp/GroupMoney/TextStarUpMoney"));
        GameHost.Exec("send " + List + " ButtonGroupTwoStarUpClick");
        Assert.Equal("6", LV("1001"));
        Assert.Equal("850", Text("CoinAndDiamondGroup/Coin"));
        Assert.True(On(Detail + "ImgStarBG/GroupStar/Child1"));
        // The row's level text and the detail's level text are updated together.
        Assert.Equal(Text(Detail + "TextLevel"), Text(Row(0), "GroupOwnedInfo/Level"));

        GameHost.Reboot();
        Assert.Equal("6", LV("1001"));
        Assert.Equal(850, GameDataManager.Instance.Coins);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void UnlockWithDiamondsEquipsThenUpgradesWithDiamondsUntilShort()
    {
        // 103 diamonds covers the 100-diamond unlock of 1024, leaving 3.
        GameHost.BootWith(g => { g.Level = 6; g.Diamond = 103; });
        Open(0, 1);
        Assert.True(On(Row(1), "GroupNoUnlocked/CanUnlockInfo"));
        Assert.True(On(Detail + "BtnUnlock"));
        GameHost.Exec("send " + List + " ButtonGroupTwoUnlockClick");
        Assert.Equal("true", WeaponManager.Instance.allWeaponsDic["1024"]["Unlock"].ToString());
        Assert.Equal(3, GameDataManager.Instance.Diamond);
        // Unlocking also equips the weapon. The main weapon becomes 1024, the equipped marker
        // moves from row 0 to row 1, and the slot icon's sprite is named after the ID.
        Assert.Equal("1024", GameDataManager.Instance.MainWeaponId);
        Assert.True(On(Row(1), "ImgEquipped"));
        Assert.False(On(Row(0), "ImgEquipped"));
        Assert.Equal("1024", GameHost.Find("Canvas/SlotButtons/BtnSlot0/ImgIcon").GetComponent<Image>().sprite.name);

        Assert.True(On(Detail + "BtnUpgrade"));
        // Upgrading 1024 at LV 1 costs 2 diamonds, taking 3 down to 1. The second attempt with 1
        // diamond changes nothing and opens the upgrade panel titled with string 1079.
        GameHost.Exec("send " + List + " ButtonGroupTwoUpgradeClick");
        Assert.Equal("2", LV("1024"));
        Assert.Equal(1, GameDataManager.Instance.Diamond);
        GameHost.Exec("send " + List + " ButtonGroupTwoUpgradeClick");
        Assert.Equal("2", LV("1024"));
        Assert.Equal(1, GameDataManager.Instance.Diamond);
        Assert.Equal(LanguageManager.Instance.GetStringForId("1079"), Text("PanelUpgradeWeapon/ImageBG/TextTitle"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void NotEnoughMoneyOffersVideoSevenForFiveLevels()
    {
        GameHost.Boot();
        Open(1, 0);
        // A fresh save has no coins, so the 10-coin upgrade fails and opens the offer panel
        // instead.
        GameHost.Exec("send " + List + " ButtonGroupTwoUpgradeClick");
        Assert.Equal("1", LV("1001"));
        Assert.True(On("PanelUpgradeWeapon"));
        Assert.Equal(LanguageManager.Instance.GetStringForId("1079"), Text("PanelUpgradeWeapon/ImageBG/TextTitle"));

        // Accepting hides the panel at once. After the video the weapon gains five levels, from 1
        // to 6, and the row text follows.
        GameHost.Exec("send " + List + " ButtonUpgradeWeaponUpgradeClick", "wait 0.1");
        Assert.False(On("PanelUpgradeWeapon"));
        GameHost.Exec("wait 0.5");
        Assert.Equal("6", LV("1001"));
        Assert.Equal("等级：6", Text(Row(0), "GroupOwnedInfo/Level"));

        // The reward stops at level 100.
        WeaponManager.Instance.allWeaponsDic["1001"]["LV"] = "97";
        // 97 plus five would be 102; the level stops at 100.
        GameHost.Exec("send " + List + " ButtonUpgradeWeaponUpgradeClick", "wait 0.7");
        Assert.Equal("100", LV("1001"));

        // No video ready: a notice and no levels.
        RiseSdk.Instance.RewardAdReady = false;
        WeaponManager.Instance.allWeaponsDic["1001"]["LV"] = "1";
        GameHost.Exec("send " + List + " ButtonUpgradeWeaponUpgradeClick", "wait 0.7");
        Assert.Equal("1", LV("1001"));
        Assert.Equal(LanguageManager.Instance.GetStringForId("1088"), Text("PanelMessage/MessageBox/ImageBG/TextContent"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void VideoEightCountsViewsThenUnlockNowEquips()
    {
        // At level 5 the AK-47 is the third row of slot 0 and needs three video views to unlock.
        GameHost.BootWith(g => g.Level = 5);
        Open(0, 2);
        Assert.Equal("AK-47", Text(Detail + "TextName"));
        Assert.Equal("看视频解锁(0/3)", Text(Detail + "BtnVideoUnlock/TextUpgradeMoney"));
        for (int i = 0; i < 3; i++)
            GameHost.Exec("send " + List + " ButtonGroupTwoVideoUnlockClick", "wait 0.1");
        Assert.Equal("3", WeaponManager.Instance.allWeaponsDic["1023"]["CurAdTimes"].ToString());
        Assert.EndsWith("视频 3/3", Text(Row(2), "GroupNoUnlocked/TobeUnlock/Text"));
        Assert.False(On(Detail + "BtnVideoUnlock"));
        Assert.True(On(Detail + "BtnUnlockNow"));

        // Unlock-now sets Unlock to true, equips 1023 as the main weapon and marks row 2 as
        // equipped.
        GameHost.Exec("send " + List + " ButtonGroupTwoUnlockNowClick");
        Assert.Equal("true", WeaponManager.Instance.allWeaponsDic["1023"]["Unlock"].ToString());
        Assert.Equal("1023", GameDataManager.Instance.MainWeaponId);
        Assert.True(On(Row(2), "ImgEquipped"));
        Assert.Empty(EngineLoop.Errors);
    }
}
