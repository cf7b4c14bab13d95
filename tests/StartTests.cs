/*
 * Boots to the menu and checks that typed commands print object state, report each kind of bad
 * input and start a battle.
 */
using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheMenuComesUpAndTypedCommandsReachIt()
    {
        GameHost.Boot();
        string shown = GameHost.Exec("show Canvas/CoinAndDiamondGroup");
        Assert.Contains("Coin text=\"0\"", shown);
        Assert.Contains("Diamond text=\"0\"", shown);

        string mistakes = GameHost.Exec("show Nothing/Here", "send Canvas/MenuPanel NoSuchMethod", "jump");
        // Each error is printed on its own line; each line is trimmed to drop stray spaces or
        // carriage returns.
        Assert.Equal(new[] { "no active object Nothing/Here", "no method NoSuchMethod on MenuPanel", "unknown command: jump" },
            mistakes.Trim().Split('\n').Select(l => l.Trim()).ToArray());

        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 0.1");
        Assert.Equal("Level_1", GameHost.Scene());
        Assert.False(Host.Execute("quit"));
    }
}
