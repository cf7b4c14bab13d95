/*
 * Exercises GameDataManager's binary save through reflection on its private nested GameSaveData
 * type. Saved() reads, for every field of that type, the manager's public field of the same name,
 * so two snapshots compared across a reboot check each saved field. Older files are made by
 * creating a GameSaveData directly and serialising it with BinaryFormatter before the boot. The
 * binder test swaps the two managers' files so that each loader meets the other's type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>GameDataManager's save file: defaults, round trip, old files, foreign types.</summary>
public class SaveDataTests
{
    /// <summary>
    /// NonPublic is needed to find the private nested class; the tests rely on each of its field
    /// names matching a public field of GameDataManager.
    /// </summary>
    static readonly Type SaveType = typeof(GameDataManager).GetNestedType("GameSaveData", BindingFlags.NonPublic);

    // Boots a new process on copies of the current save folder's files.
    static Dictionary<string, object> Saved()
    {
        // If a saved field had no public counterpart on the manager, GetField would return null
        // and the GetValue call would throw.
        return SaveType.GetFields().ToDictionary(f => f.Name, f => typeof(GameDataManager).GetField(f.Name).GetValue(GameDataManager.Instance));
    }

    [Fact]
    public void NewSaveHasItsDefaults()
    {
        GameHost.Boot();
        GameDataManager g = GameDataManager.Instance;
        Assert.Equal(new object[] { 0, 0, 0, 1, "1022", "1001", "1012", "", 0, 1, 0, 0 },
            new object[] { g.Coins, g.Diamond, g.RewardGold, g.Level, g.MainWeaponId, g.PistolId, g.SecondaryWeaponId, g.CurSpecialWeaponId, g.CurSpecialWeaponNum, g.CurSelectWeaponType, g.LanguageSelect, g.LoginDataIndex });
        Assert.True(g.SoundOpen && g.ShockOpen && !g.SecondaryIsUnlock && !g.IsFixedPerspective && !g.IsAssessOver);
        Assert.Equal(1.7f, g.Sensitivity);
        // Login flags are keyed login0 to login6 and tutorial flags teach1 to teach6, in that
        // order.
        Assert.Equal(Enumerable.Range(0, 7).Select(i => "login" + i), g.LoginData.Keys);
        Assert.Equal(Enumerable.Range(1, 6).Select(i => "teach" + i), g.TeachData.Keys);
        Assert.DoesNotContain(true, g.LoginData.Values);
        // Only the date is compared, because the time of day depends on when the boot ran.
        Assert.Equal(DateTime.Today, g.FirstLoginTime.Date);
    }

    [Fact]
    public void SaveDataThenFreshLoadKeepsEveryField()
    {
        GameHost.Boot();
        GameDataManager g = GameDataManager.Instance;
        g.Coins = 1234; g.Diamond = 56; g.RewardGold = 7; g.Level = 12; g.MainWeaponId = "1023"; g.PistolId = "1002";
        g.SecondaryWeaponId = "1013"; g.CurSpecialWeaponId = "1091"; g.CurSpecialWeaponNum = 3; g.SoundOpen = false;
        g.Sensitivity = 2.5f; g.SecondaryIsUnlock = true; g.LanguageSelect = 1; g.LoginDataIndex = 4; g.EarningReward = 89;
        g.CurSelectWeaponType = 2; g.IsFixedPerspective = true; g.IsAssessOver = true; g.TodayShowRateCount = 2;
        g.LastLoginTime = new DateTime(2024, 3, 1); g.FirstLoginTime = new DateTime(2024, 2, 1); g.SignTime = new DateTime(2024, 1, 1);
        g.LoginData["login2"] = true;
        // Hints 7 and 5 are marked shown, or the menu would show one at the next start and save its flag.
        g.TeachData["teach2"] = g.TeachData["teach5"] = g.TeachData["teach6"] = true;
        g.SaveData();
        Dictionary<string, object> before = Saved();
        // The two flag dictionaries are copied, so the snapshot holds their values as they were at
        // save time.
        before["LoginData"] = new Dictionary<string, bool>(g.LoginData);
        before["TeachData"] = new Dictionary<string, bool>(g.TeachData);

        // Reboot starts a new run on copies of the saved files, so every value has to come back
        // from disk.
        GameHost.Reboot();
        Assert.Equal(before, Saved());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void OldSaveGetsItsLoginAndTeachFlags()
    {
        object old = Activator.CreateInstance(SaveType, true);
        foreach (var f in new Dictionary<string, object> { { "Level", 3 }, { "Coins", 50 }, { "MainWeaponId", "1022" }, { "PistolId", "1001" },
            { "SecondaryWeaponId", "1012" }, { "CurSpecialWeaponId", "" }, { "CurSelectWeaponType", 1 } })
            SaveType.GetField(f.Key).SetValue(old, f.Value);
        // The writer runs before Host.Start, so the first load finds this older-shaped file in
        // place of a new save.
        Action<string> write = dir => { using (FileStream s = File.Create(dir + "/GameSaveData.txt")) new BinaryFormatter().Serialize(s, old); };

        GameHost.Boot(write);
        GameDataManager g = GameDataManager.Instance;
        Assert.Equal(50, g.Coins);
        Assert.Equal(Enumerable.Range(0, 7).Select(i => "login" + i), g.LoginData.Keys);
        // The keys are sorted before comparing, so the check does not depend on the order in which
        // loaded and added keys appear.
        Assert.Equal(Enumerable.Range(1, 6).Select(i => "teach" + i), g.TeachData.Keys.OrderBy(k => k));
        Assert.DoesNotContain(true, g.LoginData.Values);

        // A save that knew only some steps keeps their flags and gets the missing ones.
        SaveType.GetField("TeachData").SetValue(old, new Dictionary<string, bool> { { "teach1", true }, { "teach2", true } });
        // The same closure serialises the changed object, so this boot reads a TeachData that
        // holds only two steps.
        GameHost.Boot(write);
        Assert.Equal(Enumerable.Range(1, 6).Select(i => "teach" + i), GameDataManager.Instance.TeachData.Keys.OrderBy(k => k));
        Assert.True(GameDataManager.Instance.TeachData["teach1"] && GameDataManager.Instance.TeachData["teach2"]);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BothBindersRefuseAForeignType()
    {
        GameHost.Boot();
        string dir = GameHost.DataPath;
        // Each manager's file put where the other's belongs: types the binder does not allow.
        File.Move(dir + "/GameSaveData.txt", dir + "/game");
        File.Move(dir + "/WeaponSaveData.txt", dir + "/GameSaveData.txt");
        File.Move(dir + "/game", dir + "/WeaponSaveData.txt");
        // A new GameDataManager is initialised directly so its loader runs outside a boot; each
        // loader throws SerializationException instead of accepting the other's type.
        Assert.Throws<SerializationException>(() => new GameDataManager().Init());
        Assert.Throws<SerializationException>(() => WeaponManager.Instance.LoadWeaponData());
    }
}
