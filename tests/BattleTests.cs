/*
 * Plays whole battles through GameHost and checks the HUD, the waves, the panels, the coins and
 * the save. Play boots with teach3 set and an optional save edit, then presses the menu's play
 * button. Ui and Text read the battle camera's canvas, and Living returns WaveControl's living
 * zombies. Hit deals damage through ZombieControl.Hurt at the head or body muscle. WaitUntil runs
 * frames until a condition holds. Tests mix these with timed waits and HUD sends, then assert on
 * HUD.instance, GameDataManager and the panels; most finish by asserting that no error was logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A battle from the menu's play button to the win or lose panel: WaveControl, the zombie
/// behaviours, the air strike, the throw items and the win and lose panels.
/// </summary>
public class BattleTests
{
    /// <summary>Starts a battle on a save changed by <paramref name="edit"/> (level 1's tutorial hint skipped).</summary>
    public static void Play(Action<GameDataManager> edit = null)
    {
        // edit runs after teach3 is set, so a caller can still override it.
        GameHost.BootWith(d => { d.TeachData["teach3"] = true; if (edit != null) edit(d); });
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 0.1");
    }

    /// <summary>
    /// Paths are relative to GameCamera/Canvas, which holds the HUD, WinPanel, LosePanel and
    /// PanelMessage; a wrong path gives null.
    /// </summary>
    public static Transform Ui(string path)
    {
        return GameHost.Find("GameCamera/Canvas").transform.Find(path);
    }

    static string Text(string path)
    {
        return Ui(path).GetComponent<Text>().text;
    }

    static List<SZombie> Living()
    {
        // Builds a new list on each call; tests keep earlier lists to follow zombies after they
        // die or after the wave moves on.
        return GameHost.Find("zombiePanel").GetComponent<WaveControl>().GetLivingZombies();
    }

    // A hit as the weapon gives it, through ZombieControl on the head or the body.
    static void Hit(SZombie zombie, bool head, int attack = 1000)
    {
        // Attack defaults to 1000, which kills a level-1 zombie in one hit as these tests use it;
        // two 20-point head hits are needed in the headshot test.
        zombie.GetComponent<ZombieControl>().Hurt(attack, zombie.GetMuscle(head));
    }

    static void WaitUntil(Func<bool> done, float seconds)
    {
        // Runs at most seconds / FrameTime frames and stops as soon as done is true; the final
        // Assert fails the test if the time runs out first.
        for (int i = 0; i < seconds / Host.FrameTime && !done(); i++)
            Host.Frame();
        Assert.True(done());
    }

    [Fact]
    public void Level1BattleIsWonWithAutoFireAndCreditedOnce()
    {
        GameHost.Boot();
        // A plain Boot leaves the level-1 tutorial on, so its steps 3 and 4 are clicked through
        // before auto fire is turned on and 30 s are left for the waves.
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 2", "send GameCamera/Canvas/Teaching ClickContinue 3", "send GameCamera/Canvas/Teaching ClickContinue 4",
            "send GameCamera/Canvas/HUD ButtonAutoFireClick", "wait 30");
        // An empty enemy-remaining bar, the win panel and a full Life of 5 mark the win; Level
        // then moves on to 2.
        Assert.Equal(0f, Ui("HUD/GroupEnemyRemain/ImgRemain").GetComponent<Image>().fillAmount);
        Assert.True(Ui("WinPanel").gameObject.activeSelf);
        Assert.Equal(5, HUD.instance.Life);
        Assert.Equal(2, GameDataManager.Instance.Level);
        string record = "WinPanel/GroupRecordShow/";
        // The total must equal head-kill plus normal-kill coins, be at least 5, and be credited
        // once to both Coins and the coin label.
        int total = int.Parse(Text(record + "TotalGroup/TextTotalCoinCount"));
        Assert.Equal(total, int.Parse(Text(record + "HeadKillGroup/TextHeadKillCoinCount")) + int.Parse(Text(record + "NormalKillGroup/TextNormlKillCoinCount")));
        Assert.True(total >= 5);
        Assert.Equal(total, GameDataManager.Instance.Coins);
        Assert.Equal(total.ToString(), CoinAndDiamondGroup.instance.Coin.text);
        Assert.Empty(EngineLoop.Errors);

        GameHost.Exec("send GameCamera/Canvas/HUD ButtonWinPanelContinue", "wait 0.5");
        Assert.Equal("MainScene", GameHost.Scene());
        Assert.Null(Weapon.CurUseWeapon);
        // The save written after the win is copied into the data folder of a new boot, to show
        // that level 2 and the coins persist.
        byte[] save = File.ReadAllBytes(Path.Combine(GameHost.DataPath, "GameSaveData.txt"));
        GameHost.Boot(dir => File.WriteAllBytes(Path.Combine(dir, "GameSaveData.txt"), save));
        Assert.Equal(2, GameDataManager.Instance.Level);
        Assert.Equal(total, GameDataManager.Instance.Coins);
    }

    [Fact]
    public void ZombiesAtTheTapeTakeLifeUntilLoseThenReviveRestoresAndStuns()
    {
        Play();
        GameHost.Exec("wait 2.2");
        // After 2.2 s exactly one zombie is running; a body hit kills it, which is the coin found
        // at the first defeat.
        Hit(Living().Single(z => z.IsRunning), false);
        // Wave 2's two zombies walk to the tape and claw.
        WaitUntil(() => HUD.instance.Life < 5, 35);
        // The life bar's fill is Life / 5, compared to 3 decimal places.
        Assert.Equal(HUD.instance.Life / 5f, Ui("HUD/GroupLife/Life/Image").GetComponent<Image>().fillAmount, 3);
        WaitUntil(() => Ui("LosePanel").gameObject.activeSelf, 6);
        Assert.Equal(0, HUD.instance.Life);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Ui("LosePanel/BtnContinue").gameObject.activeSelf);
        Assert.Equal(1, GameDataManager.Instance.Coins);

        // Zombies the revive's air strike does not kill (as a strong boss) are stunned instead.
        List<SZombie> running = Living().Where(z => z.IsRunning).ToList();
        foreach (SZombie zombie in running)
            zombie.GetComponent<ZombieData>().Hp = 5000;
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonLosePanelRevive", "wait 0.1");
        Assert.Equal(5, HUD.instance.Life);
        Assert.False(Ui("LosePanel").gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // The same zombies in the same order, so the air strike killed none of them.
        Assert.Equal(running, Living());
        NavMeshAgent agent = running[0].GetComponent<NavMeshAgent>();
        Assert.True(agent.isStopped);
        // Still stunned at 2.5 s and walking again by 3.5 s, so the stun ends between the two.
        GameHost.Exec("wait 2.5");
        Assert.True(agent.isStopped);
        GameHost.Exec("wait 1");
        Assert.False(agent.isStopped);
        // No life lost while invincible (5 s), then the claws go on until a second defeat, which
        // offers the level-up instead of the revive; retry goes back to the menu.
        Assert.Equal(5, HUD.instance.Life);
        WaitUntil(() => Ui("LosePanel").gameObject.activeSelf, 8);
        Assert.False(Ui("LosePanel/BtnContinue").gameObject.activeSelf);
        Assert.True(Ui("LosePanel/BtnUpLV").gameObject.activeSelf);
        // Each coin is credited once: the first defeat's one, then the air strike's two.
        Assert.Equal(3, GameDataManager.Instance.Coins);
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonLosePanelRetry", "wait 0.5");
        Assert.Equal("MainScene", GameHost.Scene());
        Assert.Equal(1f, Time.timeScale);
        // Retry after the second defeat leaves the level at 1.
        Assert.Equal(1, GameDataManager.Instance.Level);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HeadKillsCountHeadshotCoinsByCombo()
    {
        Play();
        GameHost.Exec("wait 2.2");
        List<SZombie> zombies = Living();
        Hit(zombies[0], true, 20);
        // The first 20-point headshot leaves the zombie alive and the second kills it.
        Assert.False(zombies[0].IsDead);
        Hit(zombies[0], true, 20);
        Assert.True(zombies[0].IsDead);
        Hit(zombies[1], true);
        // X2 is the combo count after the second headshot kill.
        Assert.Equal("X2", Text("HUD/GroupHeadShot/Image/TextCoin"));
        // A dead zombie takes no more hits: no third headshot, no second count.
        Hit(zombies[1], true);
        Assert.Equal("X2", Text("HUD/GroupHeadShot/Image/TextCoin"));
        foreach (SZombie zombie in zombies.Skip(2))
            Hit(zombie, false);
        // No further hits are dealt, so the win panel can only come from these kills.
        GameHost.Exec("wait 7");
        Assert.True(Ui("WinPanel").gameObject.activeSelf);
        // Combo coins 1 + 2 for the heads, one a body.
        string record = "WinPanel/GroupRecordShow/";
        // Worked total: heads 1 + 2 = 3, the three body kills 3, so Coins is 6.
        Assert.Equal("3", Text(record + "HeadKillGroup/TextHeadKillCoinCount"));
        Assert.Equal("3", Text(record + "NormalKillGroup/TextNormlKillCoinCount"));
        Assert.Equal(6, GameDataManager.Instance.Coins);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WinPanelDoubleRewardVideoCreditsTheBattleAgain()
    {
        Play();
        GameHost.Exec("wait 2.2");
        foreach (SZombie zombie in Living())
            Hit(zombie, false);
        // Body kills of all the living zombies give 5 coins.
        GameHost.Exec("wait 5.5");
        Assert.Equal(5, GameDataManager.Instance.Coins);
        // With no ad ready, the double button opens the message box and leaves doubleReward
        // hidden.
        RiseSdk.Instance.RewardAdReady = false;
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonWinPanelStartWheel", "wait 0.1");
        Assert.True(Ui("PanelMessage/MessageBox").gameObject.activeSelf);
        Assert.False(Ui("WinPanel/doubleReward").gameObject.activeSelf);
        RiseSdk.Instance.RewardAdReady = true;
        // The dialog is closed before trying again with an ad ready; the video pays the battle's 5
        // coins a second time, 5 to 10, and shows 5 as the extra.
        GameHost.Exec("click GameCamera/Canvas/PanelMessage/MessageBox/ImageBG/BtnClose", "send GameCamera/Canvas/HUD ButtonWinPanelStartWheel", "wait 0.1");
        Assert.True(Ui("WinPanel/doubleReward").gameObject.activeSelf);
        Assert.Equal("5", Text("WinPanel/doubleReward/TextCoin"));
        Assert.Equal(10, GameDataManager.Instance.Coins);
        Assert.Equal(0, GameDataManager.Instance.PlayerNoWatchVideoCount);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ThrowItemsHealStrikeAndFenceAndAreUsedUp()
    {
        // Item 1098 has 2 uses; the test waits for Life 3 so that each throw can be seen healing
        // back to 5.
        Play(d => { d.CurSpecialWeaponId = "1098"; d.CurSpecialWeaponNum = 2; });
        WaitUntil(() => HUD.instance.Life == 3, 25);
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonThrowSlotClick");
        Assert.Equal(5, HUD.instance.Life);
        Assert.Equal("X1", Text("HUD/BtnThrowSlot/TextRemain"));
        // After the second throw the slot is empty: the item id is cleared and ImgBack shows.
        GameHost.Exec("wait 1.1", "send GameCamera/Canvas/HUD ButtonThrowSlotClick");
        Assert.Equal(5, HUD.instance.Life);
        Assert.Equal("", GameDataManager.Instance.CurSpecialWeaponId);
        Assert.True(Ui("HUD/BtnThrowSlot/ImgBack").gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);

        // Item 1099 is a strike: one throw clears every living zombie and turns the splash image
        // white.
        Play(d => { d.CurSpecialWeaponId = "1099"; d.CurSpecialWeaponNum = 1; });
        GameHost.Exec("wait 2.2", "send GameCamera/Canvas/HUD ButtonThrowSlotClick");
        Assert.Empty(Living());
        Assert.Equal(Color.white, Ui("HUD/GroupSplashScreen/Image").GetComponent<Image>().color);
        Assert.Equal(0, GameDataManager.Instance.CurSpecialWeaponNum);
        GameHost.Exec("wait 5.5");
        Assert.True(Ui("WinPanel").gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);

        // Item 1095 raises the fence: no buff timer shows before the throw, and the fence and its
        // timer show after it.
        Play(d => { d.CurSpecialWeaponId = "1095"; d.CurSpecialWeaponNum = 1; });
        Assert.DoesNotContain(Ui("HUD/BuffTimerGroup").Cast<Transform>(), group => group.gameObject.activeSelf);
        GameHost.Exec("wait 2.2", "send GameCamera/Canvas/HUD ButtonThrowSlotClick");
        Assert.True(GameHost.Find("Prop_Fence_01/Fence").activeSelf);
        Assert.True(Ui("HUD/BuffTimerGroup/FenceGroup").gameObject.activeSelf);
        Assert.Equal("", GameDataManager.Instance.CurSpecialWeaponId);
        SZombie zombie = Living().Single(z => z.IsRunning);
        GameHost.Exec("wait 25");
        // After 25 s the running zombie is held at the fence's z, to 2 places, and no life has
        // been lost.
        Assert.Equal(GameHost.Find("Prop_Fence_01").transform.position.z, zombie.transform.position.z, 2);
        Assert.Equal(5, HUD.instance.Life);
        Assert.Empty(EngineLoop.Errors);

        // A grenade goes in hand, is used up throw by throw, and then the pistol is back.
        Play(d => { d.Level = 2; d.CurSpecialWeaponId = "1091"; d.CurSpecialWeaponNum = 2; });
        GameHost.Exec("send GameCamera/Canvas/HUD ButtonThrowSlotClick", "send GameCamera/Canvas/HUD ButtonAutoFireClick");
        // Auto fire throws the grenade; each throw takes one use, shown as X1 after the first.
        WaitUntil(() => GameDataManager.Instance.CurSpecialWeaponNum == 1, 10);
        Assert.Equal("X1", Text("HUD/BtnThrowSlot/TextRemain"));
        Weapon grenade = Weapon.CurUseWeapon;
        WaitUntil(() => GameDataManager.Instance.CurSpecialWeaponId == "", 10);
        Assert.False(Ui("HUD/BtnThrowSlot/ImgIcon").gameObject.activeSelf);
        Assert.NotSame(grenade, Weapon.CurUseWeapon);
        // 12/12 is the full magazine of the weapon back in hand.
        Assert.Equal("12/12", Text("HUD/GroupReload/Text"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Level3FlyZombieDropsAndBombZombieBlowsUpAtTheTape()
    {
        Play(d => d.Level = 3);
        // Level 3's first wave reaches 8 living zombies within 3 s, and the fly zombie starts
        // above y 18.
        WaitUntil(() => Living().Count == 8, 3);
        SZombie fly = Living().OfType<SZombieFly>().First();
        Assert.True(fly.transform.position.y > 18);
        GameHost.Exec("wait 1.8");
        // 1.8 s later it is on the ground (y 0 to 2 places) and running toward smaller z.
        Assert.Equal(0f, fly.transform.position.y, 2);
        Assert.True(fly.IsRunning);
        float z = fly.transform.position.z;
        GameHost.Exec("wait 0.5");
        Assert.True(fly.transform.position.z < z);
        foreach (SZombie zombie in Living().Where(l => l.IsRunning))
            Hit(zombie, false);
        // Wave1's object has no children once its running zombies are killed and 1.2 s have
        // passed.
        GameHost.Exec("wait 1.2");
        Assert.Equal(0, GameHost.Find("zombiePanel/Wave1").transform.childCount);

        // Wave 2 walks from 25 units: the bomb (speed 1.5) is there first and blows up once.
        SZombieBomb bomb = Living().OfType<SZombieBomb>().Single();
        WaitUntil(() => bomb.IsRunning, 1);
        WaitUntil(() => bomb.IsDead, 20);
        // The bomb's blast takes Life from 5 to 3 and whites the broken-screen image; Life is
        // still 3 after 1.5 s more, so it went off only once.
        Assert.Equal(3, HUD.instance.Life);
        Assert.Equal(Color.white, Ui("HUD/GroupBroKenScreen/Image").GetComponent<Image>().color);
        GameHost.Exec("wait 1.5");
        Assert.Equal(3, HUD.instance.Life);
        // Two zombies remain under Wave2 after the bomb.
        Assert.Equal(2, GameHost.Find("zombiePanel/Wave2").transform.childCount);

        // The boss wave comes with its warning.
        Assert.False(Ui("HUD/BossWarning").gameObject.activeSelf);
        foreach (SZombie zombie in Living().Where(l => l.IsRunning))
            Hit(zombie, false);
        GameHost.Exec("wait 1.2");
        // Killing the rest of wave 2 brings the boss warning within 1.2 s.
        Assert.True(Ui("HUD/BossWarning").gameObject.activeSelf);
        Assert.Empty(EngineLoop.Errors);
    }
}
