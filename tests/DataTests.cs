/*
 * Loads the shipped data through a booted game and checks it for consistency. The weapon test
 * walks WeaponManager's tables: unlock flags, the 100 level rows of slot weapons, the required
 * unlock fields by UnlockType, and GetData and GetPower at levels 1 and 100. The second test
 * builds a ZombieData for each actor id and checks that every level has three waves of known
 * actors. It then scans the source for GetStringForId ids and checks that each has text in both
 * languages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The shipped data files, loaded by the managers as Loading.Start does on a new save.
/// </summary>
public class DataTests
{
    [Fact]
    public void EveryWeaponResolvesAtLevelOneAndHundred()
    {
        GameHost.Boot();
        WeaponManager wm = WeaponManager.Instance;
        // The three weapons unlocked on a new save; every other weapon must start with Unlock
        // false.
        string[] defaults = { "1022", "1001", "1012" };
        foreach (string id in defaults.Concat(new[] { "1052", "1011", "1101", "11011", "11012", "1091", "1092", "1093", "1094", "1095", "1098", "1099" }))
            Assert.True(wm.allWeaponsDic.ContainsKey(id), "weapon " + id);

        HashSet<string> unlockPaths = new HashSet<string>();
        foreach (KeyValuePair<string, JsonData> w in wm.allWeaponsDic)
        {
            JsonData d = w.Value;
            Assert.Equal(defaults.Contains(w.Key) ? "true" : "false", d["Unlock"].ToString());
            // Only weapons whose first SlotLimit entry is 0, 1 or 2 get the level-row and unlock
            // checks; a weapon with no SlotLimit counts as -1 and is skipped.
            int slot = d.ContainsKey("SlotLimit") ? (int)d["SlotLimit"][0] : -1;
            if (slot >= 0 && slot <= 2)
            {
                Dictionary<string, JsonData> rows = wm.allWeaponLvDataDic[w.Key];
                Assert.Equal(100, rows.Count);
                for (int lv = 1; lv <= 100; lv++)
                {
                    JsonData row = rows[lv.ToString()];
                    Assert.True(row.ContainsKey("Ammo") && row.ContainsKey("Attack") && (row.ContainsKey("Coins") || row.ContainsKey("Diamond")), w.Key + " LV " + lv);
                    // From one level to the next, keys may be added but never dropped; Reload must
                    // be present at both level 1 and level 100 or at neither.
                    if (lv > 1)
                        foreach (string key in rows[(lv - 1).ToString()].Keys)
                            Assert.True(row.ContainsKey(key), w.Key + " LV " + lv + " lacks " + key);
                }
                Assert.Equal(rows["100"].ContainsKey("Reload"), rows["1"].ContainsKey("Reload"));

                string type = d["UnlockType"].ToString();
                // Required fields by unlock type: LevelAndMoney needs UnlockLevel and a Coins or
                // Diamond price, ADTimes needs its count, level and both descriptions, and
                // LoginReward needs both descriptions.
                string[] fields = type == "LevelAndMoney" ? new[] { "UnlockLevel" }
                    : type == "ADTimes" ? new[] { "UnlockADTimes", "UnlockLevel", "UnlockDesc", "UnlockDescCN" }
                    : new[] { "UnlockDesc", "UnlockDescCN" };
                Assert.Contains(type, new[] { "LevelAndMoney", "ADTimes", "LoginReward" });
                foreach (string f in fields)
                    Assert.True(d.ContainsKey(f), w.Key + " lacks " + f);
                if (type == "LevelAndMoney")
                    Assert.True(d.ContainsKey("Coins") || d.ContainsKey("Diamond"), w.Key + " has no price");
                if (d["Unlock"].ToString() == "false")
                    unlockPaths.Add(type == "LevelAndMoney" ? (d.ContainsKey("Diamond") ? "Diamond" : "Coins") : type);
            }
            foreach (string lv in new[] { "1", "100" })
            {
                // GetData and GetPower read the weapon's LV from this JsonData, which is the
                // dictionary's own value, so LV is restored to "1" after the loop.
                d["LV"] = lv;
                Dictionary<string, string> data = wm.GetData(w.Key);
                Assert.True(data.ContainsKey("Name") && data.ContainsKey("CNName"), w.Key);
                Assert.True(int.Parse(data["Ammo"]) > 0 && int.Parse(data["Attack"]) >= 0 && float.Parse(data["ReloadDuration"]) > 0, w.Key + " LV " + lv);
                Assert.True(wm.GetPower(w.Key) >= 0, w.Key);
            }
            d["LV"] = "1";
        }
        Assert.Equal(new[] { "ADTimes", "Coins", "Diamond", "LoginReward" }, unlockPaths.OrderBy(s => s));
        Assert.NotEmpty(wm.LevelUnlockNewWeaponDic);
        // The three default weapons must all have different powers.
        Assert.Equal(3, defaults.Select(wm.GetPower).Distinct().Count());
    }

    [Fact]
    public void ActorsScenesAndStringsResolve()
    {
        GameHost.Boot();
        JsonData actors = JsonMapper.ToObject(((TextAsset)Resources.Load("datas/Actors")).text);
        HashSet<int> types = new HashSet<int>();
        foreach (string id in actors.Keys)
        {
            // Each actor id gets a new ZombieData on a new object; InitZombieDataById must give a
            // SA_Zombie_ name and positive stats.
            ZombieData z = new GameObject("SA_Zombie_X").AddComponent<ZombieData>();
            z.InitZombieDataById(id);
            Assert.True(z.Name.StartsWith("SA_Zombie_") && z.Level > 0 && z.Attack > 0 && z.Hp > 0 && z.HeadHp > 0 && z.Speed > 0, id);
            types.Add((int)actors[id]["Type"]);
        }
        // Actor types are exactly 0, 1 and 2, and at least one actor id contains "30".
        Assert.Equal(new[] { 0, 1, 2 }, types.OrderBy(t => t));
        Assert.Contains(actors.Keys, k => k.Contains("30"));

        // The level count is the number of entries in SceneInfo; every level must have three
        // non-empty waves of known actor ids.
        int levels = JsonMapper.ToObject(((TextAsset)Resources.Load("datas/SceneInfo")).text).Count;
        for (int level = 1; level <= levels; level++)
        {
            JsonData waves = SceneInfoManager.Instance.GetLevelWaves(level);
            Assert.Equal(3, waves.Count);
            for (int i = 0; i < 3; i++)
            {
                Assert.True(waves[i]["Zombies"].Count > 0, "level " + level);
                foreach (JsonData id in waves[i]["Zombies"])
                    Assert.True(actors.ContainsKey(id.ToString()), "level " + level + " zombie " + id);
            }
        }

        string dir = AppContext.BaseDirectory;
        // Walks up from the test output folder to the folder that holds src/Game.csproj.
        while (!File.Exists(Path.Combine(dir, "src", "Game.csproj")))
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        // Collects each distinct literal id written as GetStringForId("digits") in src's .cs
        // files; GetFiles without a SearchOption does not look in subfolders.
        List<string> ids = Directory.GetFiles(Path.Combine(dir, "src"), "*.cs")
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), "GetStringForId\\(\"(\\d+)\"\\)").Cast<Match>())
            .Select(m => m.Groups[1].Value).Distinct().ToList();
        Assert.True(ids.Count > 60);
        // Every id needs text under LanguageSelect 1 and 0, and 1018 must be a format string with
        // {0} in both; the loop leaves LanguageSelect at 0.
        foreach (int language in new[] { 1, 0 })
        {
            GameDataManager.Instance.LanguageSelect = language;
            foreach (string id in ids)
                Assert.False(string.IsNullOrEmpty(LanguageManager.Instance.GetStringForId(id)), "string " + id);
            Assert.Contains("{0}", LanguageManager.Instance.GetStringForId("1018"));
        }
    }
}
