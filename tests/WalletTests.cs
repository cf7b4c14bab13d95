using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The coin and diamond counters (CoinAndDiamondGroup) on the menu and in battle.
/// </summary>
public class WalletTests
{
    static string Shown(string counter)
    {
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
        // A bad sign changes nothing, not even the saved file.
        wallet.RefreshCoinData(99, "*");
        wallet.RefreshDiamondData(99, "plus");
        Assert.Equal("380", Shown("Coin"));
        Assert.Equal("20", Shown("Diamond"));
        Assert.True(GameHost.Find("Canvas/CoinAndDiamondGroup/CoinGroup").GetComponent<Animation>().isPlaying);

        AdsAndBannerTests.BootWith(g => { });
        Assert.Equal(380, GameDataManager.Instance.Coins);
        Assert.Equal(20, GameDataManager.Instance.Diamond);
        Assert.Equal("380", Shown("Coin"));
        Assert.Equal("20", Shown("Diamond"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FlyingCoinsEndOnTheExactTotal()
    {
        GameHost.Boot();
        CoinAndDiamondGroup.instance.RefreshCoinData(25, "+", true, true);
        Assert.Equal(25, GameDataManager.Instance.Coins);
        Assert.Equal("0", Shown("Coin"));
        GameHost.Exec("wait 1.4");
        Assert.NotEqual("25", Shown("Coin"));
        GameHost.Exec("wait 0.5");
        Assert.Equal("25", Shown("Coin"));
        Assert.Empty(GameHost.Find("Canvas/CoinAndDiamondGroup").GetComponentsInChildren<Transform>(true),
            t => t.name.StartsWith("coinPrefab"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BattleDropIsShownButOnlyTheEndCreditsIt()
    {
        GameHost.Boot();
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 0.5");
        HUD.instance.RefreshDropGoods(7, "NormlKillCoin");
        HUD.instance.RefreshDropGoods(3, "HeadKillCoin");
        HUD.instance.RefreshDropGoods(2, "Diamond");
        Assert.Equal(0, GameDataManager.Instance.Coins);
        Assert.Equal(0, GameDataManager.Instance.Diamond);
        Assert.True(GameHost.Find("GameCamera/Canvas/CoinAndDiamondGroup/DiamondGroup").GetComponent<Animation>().isPlaying);
        Assert.NotNull(GameObject.Find("effects_reward_01_03(Clone)"));
        Assert.NotNull(GameObject.Find("effects_reward_02_03(Clone)"));

        HUD.instance.RefreshLife(5);
        Assert.Equal(10, GameDataManager.Instance.Coins);
        Assert.Equal(2, GameDataManager.Instance.Diamond);
        Assert.Empty(EngineLoop.Errors);
    }
}
