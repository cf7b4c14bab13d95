using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Assets;

public class ZombiePartsTests
{
    readonly ITestOutputHelper o;
    public ZombiePartsTests(ITestOutputHelper o) { this.o = o; }

    static void Dump(ITestOutputHelper o, Transform t, string ind, int depth)
    {
        if (depth > 9) return;
        o.WriteLine(ind + t.name + " [" + string.Join(",", t.GetComponents<Component>().Select(c => c.GetType().Name)) + "] tag=" + t.tag + " active=" + t.gameObject.activeSelf);
        foreach (Transform c in t) Dump(o, c, ind + "  ", depth + 1);
    }

    [Fact]
    public void Probe()
    {
        GameHost.Boot();
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 3", "send GameCamera/Canvas/Teaching ClickContinue 3", "send GameCamera/Canvas/Teaching ClickContinue 4", "wait 1.5");
        o.WriteLine(GameHost.Scene() + " ts=" + Time.timeScale);
        Dump(o, GameObject.Find("zombiePanel").transform, "", 0);
        foreach (var e in EngineLoop.Errors) o.WriteLine("ERR " + e);
    }
}
