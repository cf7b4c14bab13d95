using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class BattleTests
{
    readonly ITestOutputHelper o;
    public BattleTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Probe()
    {
        GameHost.Boot();
        o.WriteLine("coins " + GameDataManager.Instance.Coins);
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 2", "send GameCamera/Canvas/Teaching ClickContinue 3", "send GameCamera/Canvas/Teaching ClickContinue 4", "send GameCamera/Canvas/HUD ButtonAutoFireClick");
        for (int i = 0; i < 30; i++)
        {
            Host.Wait(1);
            o.WriteLine(i + " life " + HUD.instance.Life + " fill " + GameObject.Find("GameCamera/Canvas/HUD/GroupEnemyRemain/ImgRemain").GetComponent<Image>().fillAmount
              + " ammo " + GameObject.Find("GameCamera/Canvas/HUD/GroupReload/Text").GetComponent<Text>().text + " coins " + GameDataManager.Instance.Coins
              + " win " + GameObject.Find("GameCamera/Canvas").transform.Find("WinPanel").gameObject.activeSelf + " coinText " + GameObject.Find("GameCamera/Canvas/CoinAndDiamondGroup/CoinGroup/Text")?.GetComponent<Text>().text);
        }
        o.WriteLine("level " + GameDataManager.Instance.Level);
        foreach (var e in EngineLoop.Errors) o.WriteLine("ERR " + e);
    }
}
