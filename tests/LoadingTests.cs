using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Loading.Start: the managers, then the fade, then MainScene.</summary>
public class LoadingTests
{
    [Fact]
    public void ManagersLoadThenMainSceneComesAfterTheFade()
    {
        float shownAt = -1;
        GameHost.Boot(dir => SceneManager.sceneLoaded += (s, m) => { if (s.name == "MainScene") shownAt = Time.time; });
        // One second's wait, then the one-second fade of Canvas/Bg lets the held scene in.
        Assert.InRange(shownAt, 2f, 2.2f);
        Assert.Equal(1, GameDataManager.Instance.Level);
        Assert.Equal(19, WeaponManager.Instance.allWeaponsDic.Count);
        Assert.Equal(3, SceneInfoManager.Instance.GetLevelWaves(1).Count);
        Assert.Equal("攻击力", LanguageManager.Instance.GetStringForId("1019"));
        Assert.True(File.Exists(GameHost.DataPath + "/GameSaveData.txt") && File.Exists(GameHost.DataPath + "/WeaponSaveData.txt"));
        Assert.Empty(EngineLoop.Errors);
    }
}
