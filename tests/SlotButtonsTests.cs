/*
 * Checks the menu's weapon-slot bar through clicks and UI reads by path, with helpers for a slot's
 * lock icon, the weapon list's visibility and a list row's name. ReloadMenu is shared with other
 * test classes. It applies a change to GameDataManager.Instance, reloads MainScene and waits half
 * a second, so the menu's start-up logic runs again on in-memory data without a restart. Tests
 * that need a changed save at startup use GameHost.BootWith instead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's weapon-slot bar (SlotButtons): locks, the secondary slot's purchase, opening the
/// weapon list and the suggestion after a battle's level-up.
/// </summary>
public class SlotButtonsTests
{
    static bool ListOpen()
    {
        return GameHost.Find("Canvas/GroupWeaponListNew").activeSelf;
    }

    static bool Locked(int slot)
    {
        return GameHost.Find("Canvas/SlotButtons/BtnSlot" + slot + "/ImgLock").activeSelf;
    }

    static string Text(string path)
    {
        return GameHost.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// i is a child index under the list's Content, and the name is read from that row's
    /// GroupOwnedInfo/Name text.
    /// </summary>
    internal static string RowName(int i)
    {
        return GameHost.Find("Canvas/GroupWeaponListNew/GroupOne1/Scroll View/Viewport/Content").transform.GetChild(i).Find("GroupOwnedInfo/Name").GetComponent<Text>().text;
    }

    static string Str(string id)
    {
        return LanguageManager.Instance.GetStringForId(id);
    }

    /// <summary>Loads the menu again, as after a battle, with <paramref name="set"/> applied first.</summary>
    internal static void ReloadMenu(Action<GameDataManager> set)
    {
        set(GameDataManager.Instance);
        // The change is applied before the load so the menu sees it when its scene starts; nothing
        // is written to disk here.
        SceneManager.LoadScene("MainScene");
        GameHost.Exec("wait 0.5");
    }

    [Fact]
    public void LockedSlotsIgnoreClicksAndASecondClickClosesTheList()
    {
        GameHost.Boot();
        // At level 1 only the pistol slot, 1, is unlocked, and clicks on slots 0 and 2 leave the
        // list closed.
        Assert.True(Locked(0) && Locked(2) && !Locked(1));
        GameHost.Exec("click Canvas/SlotButtons/BtnSlot0", "click Canvas/SlotButtons/BtnSlot2", "wait 0.2");
        Assert.False(ListOpen());
        GameHost.Exec("click Canvas/SlotButtons/BtnSlot1", "wait 0.2");
        Assert.True(ListOpen());
        Assert.Equal("手枪", RowName(0));
        GameHost.Exec("click Canvas/SlotButtons/BtnSlot1", "wait 0.2");
        Assert.False(ListOpen());

        GameHost.BootWith(g => g.Level = 5);
        // At level 5 slot 0 unlocks and slot 2 stays locked; after both are clicked the selection
        // is slot 0's type 0 with its used marker, so the click on locked slot 2 changed nothing.
        Assert.True(!Locked(0) && Locked(2));
        GameHost.Exec("click Canvas/SlotButtons/BtnSlot0", "click Canvas/SlotButtons/BtnSlot2", "wait 0.2");
        Assert.Equal(0, GameDataManager.Instance.CurSelectWeaponType);
        Assert.Equal("M4步枪", RowName(0));
        Assert.True(GameHost.Find("Canvas/SlotButtons/BtnSlot0/ImgUsed").activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SecondarySlotIsBoughtWithDiamondsOrByVideoFiveOrNoticesNoVideo()
    {
        GameHost.BootWith(g => { g.Level = 10; g.Diamond = 150; });
        // The price is 200 diamonds, more than the 150 held, so the click opens a notice instead
        // of buying.
        Assert.Equal("200", Text("Canvas/SlotButtons/BtnSlot2/TextDiamond"));
        RiseSdk.Instance.RewardAdReady = false;
        GameHost.Exec("click Canvas/SlotButtons/BtnSlot2");
        Assert.Equal(Str("1087"), Text("Canvas/PanelMessage/MessageBox/ImageBG/TextContent"));
        // Without a video the notice has no OK button, only Close.
        Assert.False(GameHost.Find("Canvas/PanelMessage/MessageBox/ImageBG/BtnOK").activeSelf);
        GameHost.Exec("click Canvas/PanelMessage/MessageBox/ImageBG/BtnClose");
        Assert.False(GameHost.Find("Canvas/PanelMessage/MessageBox").activeSelf);

        RiseSdk.Instance.RewardAdReady = true;
        GameHost.Exec("click Canvas/SlotButtons/BtnSlot2");
        Assert.Equal(Str("1085"), Text("Canvas/PanelMessage/MessageBox/ImageBG/TextContent"));
        Assert.False(GameDataManager.Instance.SecondaryIsUnlock);
        // OK unlocks the slot through the video while the 150 diamonds stay untouched.
        GameHost.Exec("click Canvas/PanelMessage/MessageBox/ImageBG/BtnOK", "wait 0.1");
        Assert.True(GameDataManager.Instance.SecondaryIsUnlock);
        Assert.Equal(150, GameDataManager.Instance.Diamond);
        Assert.False(GameHost.Find("Canvas/SlotButtons/BtnSlot2/ImgUnlock").activeSelf);
        GameHost.Exec("click Canvas/SlotButtons/BtnSlot2", "wait 0.2");
        Assert.Equal("霰弹枪", RowName(0));

        // With 250 diamonds the click buys at once, 250 − 200 = 50, and the reboot shows that both
        // the unlock and the balance were saved.
        GameHost.BootWith(g => { g.Level = 10; g.Diamond = 250; });
        GameHost.Exec("click Canvas/SlotButtons/BtnSlot2");
        Assert.Equal("50", Text("Canvas/CoinAndDiamondGroup/Diamond"));
        Assert.False(GameHost.Find("Canvas/SlotButtons/BtnSlot2/TextDiamond").activeSelf);
        GameHost.Reboot();
        Assert.True(GameDataManager.Instance.SecondaryIsUnlock);
        Assert.Equal(50, GameDataManager.Instance.Diamond);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AfterALevelUpTheGunToUpgradeIsSuggested()
    {
        GameHost.Boot();
        // At level 1 the level-up flag suggests the pistol, type 1, and the menu clears the flag
        // once it has handled it.
        ReloadMenu(g => g.isBattleUpLV = true);
        Assert.False(GameDataManager.Instance.isBattleUpLV);
        Assert.Equal(1, GameDataManager.Instance.CurSelectWeaponType);
        Assert.Equal("手枪", Text("Canvas/GroupWeaponListNew/GroupTwo/TextName"));
        // From level 5 the stronger of main gun and pistol, unless it is at level 100.
        ReloadMenu(g => { g.Level = 6; g.isBattleUpLV = true; });
        Assert.Equal("M4步枪", Text("Canvas/GroupWeaponListNew/GroupTwo/TextName"));
        // Setting the main gun's LV to 100 in the in-memory table excludes it, so the pistol is
        // suggested again.
        ReloadMenu(g => { WeaponManager.Instance.allWeaponsDic["1022"]["LV"] = "100"; g.isBattleUpLV = true; });
        Assert.Equal("手枪", Text("Canvas/GroupWeaponListNew/GroupTwo/TextName"));
        // With the secondary slot bought: the strongest of the three below level 100.
        ReloadMenu(g => { g.Level = 10; g.SecondaryIsUnlock = true; g.isBattleUpLV = true; });
        Assert.Equal(2, GameDataManager.Instance.CurSelectWeaponType);
        Assert.Equal("霰弹枪", Text("Canvas/GroupWeaponListNew/GroupTwo/TextName"));
        // A tie in power goes to the main gun.
        ReloadMenu(g =>
        {
            WeaponManager wm = WeaponManager.Instance;
            wm.allWeaponLvDataDic["1022"] = wm.allWeaponLvDataDic["1012"];
            wm.allWeaponsDic["1022"]["ReloadDuration"] = wm.allWeaponsDic["1012"]["ReloadDuration"];
            wm.allWeaponsDic["1022"]["LV"] = "1";
            Assert.Equal(wm.GetPower("1012"), wm.GetPower("1022"));
            g.isBattleUpLV = true;
        });
        Assert.Equal(0, GameDataManager.Instance.CurSelectWeaponType);
        Assert.Empty(EngineLoop.Errors);
    }
}
