using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The FPS readout (FPS) on the menu and in a paused battle.
/// </summary>
public class FpsTests
{
    [Fact]
    public void FpsTextShowsMillisecondsAndFrameRateAlsoWhilePaused()
    {
        GameHost.Boot();
        GameHost.Exec("wait 3");
        Assert.Equal("22.2 ms (45 fps)", GameHost.Find("Canvas/FPS").GetComponent<Text>().text);

        // Unscaled time: a paused battle (the back panel) still reads 45 fps.
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 0.5", "key Escape", "wait 3");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("22.2 ms (45 fps)", GameHost.Find("Canvas/FPS").GetComponent<Text>().text);
    }
}
