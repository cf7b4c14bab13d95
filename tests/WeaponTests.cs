/*
 * Plays a battle and checks the gun in hand, read from Weapon.CurUseWeapon's clone name. It also
 * checks the HUD's private curWeaponState, read by reflection, and the ammo label under
 * HUD/GroupReload. Input goes through GameHost commands: key presses, waits, and handler names
 * sent to the HUD or SlotButtons objects. Most tests start through BattleTests.Play.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The gun in hand during a battle: Weapon's switching (B key, drop-now, slot bar, Gatling video),
/// its magazine and reload, and the HUD's menu state that follows the weapon.
/// </summary>
public class WeaponTests
{
    static string Weapon()
    {
        return global::Weapon.CurUseWeapon.name.Replace("(Clone)", "");
    }

    static int MenuState()
    {
        // curWeaponState is non-public, so it is read by reflection from HUD.instance. In these
        // tests 0 goes with the pistol 1001 and 1 with the Gatling 1052.
        return (int)typeof(HUD).GetField("curWeaponState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(HUD.instance);
    }

    static string Ammo()
    {
        return BattleTests.Ui("HUD/GroupReload/Text").GetComponent<Text>().text;
    }

    [Fact]
    public void BKeyAndThrowAwaySwitchWeaponsAndMenuState()
    {
        BattleTests.Play();
        Assert.Equal("1001", Weapon());
        Assert.Equal(0, MenuState());
        // From the pistol, B switches to the Gatling 1052 with a full 200-round magazine.
        GameHost.Exec("key B", "wait 0.1");
        Assert.Equal("1052", Weapon());
        Assert.Equal("200/200", Ammo());
        Assert.Equal(1, MenuState());
        // A held key switches once per half second.
        GameHost.Exec("key B", "wait 0.1");
        Assert.Equal("1052", Weapon());
        // Once 0.5 s has passed in all, another B moves on to 1011. ButtonThrowAway then returns
        // to the pistol with a full 12/12 magazine and menu state 0.
        GameHost.Exec("wait 0.4", "key B", "wait 0.1");
        Assert.Equal("1011", Weapon());
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonThrowAway");
        Assert.Equal("1001", Weapon());
        Assert.Equal("12/12", Ammo());
        Assert.Equal(0, MenuState());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ReloadRefillsAfterItsDurationAndAnEmptyMagazineReloadsItself()
    {
        BattleTests.Play();
        // Reloading a full magazine leaves it at 12/12.
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonReloadWeaponClick", "wait 0.1");
        Assert.Equal("12/12", Ammo());
        // Auto fire runs for 1 s and is then switched off, so some rounds are spent.
        GameHost.Exec("wait 2.2", "send GameCamera/Canvas/HUD ButtonAutoFireClick", "wait 1", "send GameCamera/Canvas/HUD ButtonAutoFireClick");
        string left = Ammo();
        Assert.NotEqual("12/12", left);
        // The refill lands between 2.3 s and 2.5 s after the reload press; at 2.3 s the label is
        // still unchanged.
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonReloadWeaponClick", "wait 2.3");
        Assert.Equal(left, Ammo());
        GameHost.Exec("wait 0.2");
        Assert.Equal("12/12", Ammo());

        GameHost.Exec("send GameCamera/Canvas/HUD ButtonAutoFireClick");
        // Steps up to 300 frames until auto fire empties the magazine.
        for (int i = 0; i < 300 && Ammo() != "0/12"; i++)
            Host.Frame();
        Assert.Equal("0/12", Ammo());
        // With no reload pressed, an empty magazine refills within 2.5 s.
        GameHost.Exec("wait 2.5");
        Assert.NotEqual("0/12", Ammo());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SlotBarInBattleChangesTheWeapon()
    {
        GameHost.BootWith(d => d.Level = 6);
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 0.5");
        string main = GameDataManager.Instance.MainWeaponId;
        Assert.Equal("1001", Weapon());
        // Slot 0 equips the main weapon and sets CurSelectWeaponType to 0.
        GameHost.Exec("send GameCamera/Canvas/SlotButtons ButtonSlotClick 0");
        Assert.Equal(main, Weapon());
        Assert.Equal(0, GameDataManager.Instance.CurSelectWeaponType);
        // The secondary slot is locked below level 10.
        GameHost.Exec("send GameCamera/Canvas/SlotButtons ButtonSlotClick 2");
        Assert.Equal(main, Weapon());
        // After B takes up the Gatling, slot 1 returns to the pistol and menu state 0.
        GameHost.Exec("key B", "wait 0.1", "send GameCamera/Canvas/SlotButtons ButtonSlotClick 1");
        Assert.Equal("1001", Weapon());
        Assert.Equal(0, MenuState());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void GatlingVideoOnceThenFreeAndNoVideoCloseResumes()
    {
        BattleTests.Play();
        RiseSdk.Instance.RewardAdReady = false;
        // With no video ready, the message shows without an OK button and the game pauses at
        // timeScale 0. Closing it restores 1, unpauses and keeps the pistol.
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonSuperFireClick");
        Assert.True(BattleTests.Ui("PanelMessage/MessageBox").gameObject.activeSelf);
        Assert.False(BattleTests.Ui("PanelMessage/MessageBox/ImageBG/BtnOK").gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        GameHost.Exec("click GameCamera/Canvas/PanelMessage/MessageBox/ImageBG/BtnClose");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(HUD.instance.IsPause);
        Assert.Equal("1001", Weapon());

        RiseSdk.Instance.RewardAdReady = true;
        // With a video ready, OK grants the Gatling and menu state 1.
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonSuperFireClick", "click GameCamera/Canvas/PanelMessage/MessageBox/ImageBG/BtnOK", "wait 0.1");
        Assert.Equal("1052", Weapon());
        Assert.Equal(1, MenuState());
        // After throwing it away, a second press gives the Gatling again with no message or pause,
        // so the video is asked for only once.
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonThrowAway", "send GameCamera/Canvas/HUD ButtonSuperFireClick");
        Assert.Equal("1052", Weapon());
        Assert.False(BattleTests.Ui("PanelMessage/MessageBox").gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineLoop.Errors);
    }
}
