/*
 * Tests the coin and diamond counters through CoinAndDiamondGroup.instance. Each test boots the
 * game and changes the balance, either with RefreshCoinData and RefreshDiamondData or in battle
 * with HUD.RefreshDropGoods. It then checks the shown label, GameDataManager's stored totals and,
 * where it reboots, what was saved. Every test ends by requiring that EngineLoop logged no errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The coin and diamond counters (CoinAndDiamondGroup) on the menu and in battle.
/// </summary>
public class WalletTests
{
    /// <summary>Starts the program again on the save folder of the last start.</summary>
    static string Shown(string counter)
    {
        // Reads the Text of a direct child of Canvas/CoinAndDiamondGroup, so "Coin" and "Diamond"
        // return the displayed totals as strings.
        return GameHost.Find("Canvas/CoinAndDiamondGroup/" + counter).GetComponent<Text>().text;
    }

    [Fact]
    public void CoinsAndDiamondsAreAddedSpentSavedAndShown()
    {
        GameHost.Boot();
        CoinAndDiamondGroup wallet = CoinAndDiamondGroup.instance;
        wallet.RefreshCoinData(500, "+");
        wallet.RefreshCoinData(120, "-");
        wallet.RefreshDiamondData(30, "+");
        wallet.RefreshDiamondData(10, "-");
        // A bad sign changes nothing and saves nothing.
        GameDataManager.Instance.Level = 9;
        // Level is set to 9 just before the bad-sign calls, and Reboot later finds Level 1, so
        // those calls did not write the save.
        wallet.RefreshCoinData(99, "*");
        wallet.RefreshDiamondData(99, "plus");
        // 500 - 120 = 380 coins and 30 - 10 = 20 diamonds; the "*" and "plus" calls leave both
        // totals unchanged.
        Assert.Equal("380", Shown("Coin"));
        Assert.Equal("20", Shown("Diamond"));
        Assert.True(GameHost.Find("Canvas/CoinAndDiamondGroup/CoinGroup").GetComponent<Animation>().isPlaying);

        GameHost.Reboot();
        Assert.Equal(1, GameDataManager.Instance.Level);
        Assert.Equal(380, GameDataManager.Instance.Coins);
        Assert.Equal(20, GameDataManager.Instance.Diamond);
        Assert.Equal("380", Shown("Coin"));
        Assert.Equal("20", Shown("Diamond"));
        Assert.Empty(EngineLoop.Errors);
    }

    static int Coins()
    {
        return GameHost.Find("Canvas/CoinAndDiamondGroup").GetComponentsInChildren<Transform>(true).Count(t => t.name.StartsWith("coinPrefab"));
    }

    [Fact]
    public void FlyingCoinsEndOnTheExactTotal()
    {
        GameHost.Boot();
        // With the two extra true arguments, the stored total jumps to 25 at once, while the label
        // stays at "0" until the flying coins land.
        CoinAndDiamondGroup.instance.RefreshCoinData(25, "+", true, true);
        Assert.Equal(25, GameDataManager.Instance.Coins);
        Assert.Equal("0", Shown("Coin"));
        // At 1.4 s coins are still in flight and the label is part way. By 1.9 s it reads exactly
        // 25 and every coinPrefab object is gone.
        GameHost.Exec("wait 1.4");
        Assert.NotEqual("25", Shown("Coin"));
        Assert.True(Coins() > 0);
        GameHost.Exec("wait 0.5");
        Assert.Equal("25", Shown("Coin"));
        Assert.Equal(0, Coins());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BattleDropIsShownButOnlyTheEndCreditsIt()
    {
        GameHost.Boot();
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 0.5");
        // During battle the drops only show their reward effects, and GameDataManager stays at
        // zero. Later the 7 + 3 coins from both kill kinds are credited as 10, with 2 diamonds.
        HUD.instance.RefreshDropGoods(7, "NormlKillCoin");
        HUD.instance.RefreshDropGoods(3, "HeadKillCoin");
        HUD.instance.RefreshDropGoods(2, "Diamond");
        Assert.Equal(0, GameDataManager.Instance.Coins);
        Assert.Equal(0, GameDataManager.Instance.Diamond);
        Assert.NotNull(GameObject.Find("effects_reward_01_03(Clone)"));
        Assert.NotNull(GameObject.Find("effects_reward_02_03(Clone)"));

        // The battle's end (here the lose panel) credits the drops once.
        HUD.instance.RefreshLife(5);
        Assert.Equal(10, GameDataManager.Instance.Coins);
        Assert.Equal(2, GameDataManager.Instance.Diamond);
        Assert.Empty(EngineLoop.Errors);
    }
}
