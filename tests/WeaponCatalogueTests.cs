/*
 * Checks WeaponManager's catalogue after a fresh boot. It covers how weapons split into
 * MainWeapons, Pistols, SecondaryWeapons and SpecialWeapons, and the 10% rise on main-gun prices
 * in the level table. It also checks the merged stats from GetData, the GetPower score, and how
 * ChangeWeaponPropertyData, SaveData and a later boot keep per-weapon fields. The category lists
 * hold the same JsonData rows as allWeaponsDic, so a change through one shows through the other.
 * Level rows are looked up by weapon ID, then by the LV string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>WeaponManager's catalogue as Loading.Start builds it on a new save.</summary>
public class WeaponCatalogueTests
{
    static IEnumerable<string> Ids(ArrayList list)
    {
        // Maps a category list to its ID strings in list order, so the asserts check ordering as
        // well as membership.
        return list.Cast<JsonData>().Select(d => d["ID"].ToString());
    }

    [Fact]
    public void CategoriesFollowSlotLimit()
    {
        GameHost.Boot();
        WeaponManager wm = WeaponManager.Instance;
        Assert.Equal(new[] { "1022", "1023", "1024" }, Ids(wm.MainWeapons));
        Assert.Equal(new[] { "1001", "1002" }, Ids(wm.Pistols));
        Assert.Equal(new[] { "1012", "1013" }, Ids(wm.SecondaryWeapons));
        Assert.Equal(new[] { "1091", "1092", "1093", "1094", "1095", "1098", "1099" }, Ids(wm.SpecialWeapons));
        // The lists hold the catalogue's own rows.
        Assert.Same(wm.allWeaponsDic["1023"], wm.MainWeapons[1]);
    }

    [Fact]
    public void OnlyMainGunPricesRiseTenPercent()
    {
        GameHost.Boot();
        string dir = AppContext.BaseDirectory;
        // Walks up from the test binary's folder until one holds src/Game.csproj, so the raw
        // WeaponLvUp.json is read from the source tree rather than through the game.
        while (!File.Exists(Path.Combine(dir, "src", "Game.csproj")))
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        JsonData raw = JsonMapper.ToObject(File.ReadAllText(Path.Combine(dir, "src/Resources/datas/WeaponLvUp.json")));
        foreach (string id in raw.Keys)
        {
            // Only 1022, 1023 and 1024, the MainWeapons entries, are expected to be raised; every
            // other ID must keep its file price.
            bool main = id == "1022" || id == "1023" || id == "1024";
            foreach (JsonData row in raw[id])
                foreach (string key in new[] { "Coins", "Diamond" }.Where(row.ContainsKey))
                {
                    double price = double.Parse(row[key].ToString());
                    JsonData now = WeaponManager.Instance.allWeaponLvDataDic[id][row["LV"].ToString()][key];
                    // Coins and Diamond prices are both checked, each only in rows that carry that
                    // key. Main guns expect the file price times 110 / 100, passed through
                    // Math.Round.
                    Assert.Equal(main ? Math.Round(price * 110 / 100) : price, double.Parse(now.ToString()));
                }
        }
        // 125 coins (1023 at LV 5) is 137.5, rounded half to even.
        Assert.Equal("138", WeaponManager.Instance.allWeaponLvDataDic["1023"]["5"]["Coins"].ToString());
    }

    [Fact]
    public void GetDataMergesTheLevelRowAndAttackRules()
    {
        GameHost.Boot();
        WeaponManager wm = WeaponManager.Instance;
        Dictionary<string, string> m4 = wm.GetData("1022");
        // 1022 at its start level merges its name with its level row: attack 34, 30 rounds, reload
        // duration 2 and Reload 1.
        Assert.Equal(new[] { "M4 Rifle", "34", "30", "2", "1" }, new[] { m4["Name"], m4["Attack"], m4["Ammo"], m4["ReloadDuration"], m4["Reload"] });
        Assert.Equal("5", wm.GetData("1012")["BulletCount"]);

        // A weapon on trial takes its LV 100 row: 2 / 1.99 cut to two decimals.
        wm.TryWeaponId = "1022";
        wm.CanTryWeapon = true;
        // With CanTryWeapon on and TryWeaponId matching, GetData uses the LV 100 row whatever the
        // saved level. 1012 is unaffected, and clearing the flag brings back the start-level
        // attack.
        m4 = wm.GetData("1022");
        Assert.Equal(new[] { "331", "1" }, new[] { m4["Attack"], m4["ReloadDuration"] });
        Assert.Equal("5", wm.GetData("1012")["BulletCount"]);
        wm.CanTryWeapon = false;
        Assert.Equal("34", wm.GetData("1022")["Attack"]);

        // The Gatling and the grenades scale with the player's level.
        GameDataManager.Instance.Level = 3;
        // At level 3 the Gatling gives 340, against 180 at level 1. Grenades 1091 and 1092 give
        // 800 and 1093 gives 100. An unknown ID returns null rather than throwing.
        Assert.Equal("340", wm.GetData("1052")["Attack"]);
        Assert.Equal("800", wm.GetData("1091")["Attack"]);
        Assert.Equal("800", wm.GetData("1092")["Attack"]);
        Assert.Equal("100", wm.GetData("1093")["Attack"]);
        Assert.Null(wm.GetData("9999"));
    }

    [Fact]
    public void GetPowerWeighsMagazineAgainstTime()
    {
        GameHost.Boot();
        WeaponManager wm = WeaponManager.Instance;
        // 10 * ammo * attack / (0.3 * ammo + reload); a bonus key such as BulletCount gives x1.5;
        // the Gatling fires every 0.1 s with its level-scaled attack (180 at level 1).
        Assert.Equal(927, wm.GetPower("1022"));
        Assert.Equal(1200, wm.GetPower("1012"));
        Assert.Equal(17143, wm.GetPower("1052"));
    }

    [Fact]
    public void ChangeWeaponPropertyDataCapsLevelAndSaves()
    {
        GameHost.Boot();
        WeaponManager wm = WeaponManager.Instance;
        // Values go in as strings. "150" for LV is capped at 100, which is why GetData then
        // returns the LV 100 attack of 331.
        wm.ChangeWeaponPropertyData("1023", "LV", "57");
        wm.ChangeWeaponPropertyData("1022", "LV", "150");
        wm.ChangeWeaponPropertyData("1023", "Unlock", "true");
        wm.ChangeWeaponPropertyData("1013", "CurAdTimes", "2");
        // A throw item has no level table.
        wm.ChangeWeaponPropertyData("1093", "Unlock", "true");
        Assert.Equal("100", ((JsonData)wm.MainWeapons[0])["LV"].ToString());
        Assert.Equal("331", wm.GetData("1022")["Attack"]);
        // A save from before a weapon was added to the catalogue.
        wm.saveDataDic.Remove("1024");
        // Writes the save with 1024 removed, giving a file without that weapon's entry.
        wm.SaveData();

        string old = GameHost.DataPath;
        // The new boot gets a fresh data folder. The callback copies WeaponSaveData.txt into it
        // before the game starts, so loading reads the edited file.
        GameHost.Boot(dir => File.Copy(old + "/WeaponSaveData.txt", dir + "/WeaponSaveData.txt"));
        wm = WeaponManager.Instance;
        // Saved fields come back as written, including the capped LV 100 and 1093's unlock. 1024,
        // absent from the file, takes the catalogue defaults: LV 1 and locked.
        Assert.Equal(new[] { "100", "57", "true", "2", "true", "1", "false" }, new[] { wm.allWeaponsDic["1022"]["LV"], wm.allWeaponsDic["1023"]["LV"],
            wm.allWeaponsDic["1023"]["Unlock"], wm.allWeaponsDic["1013"]["CurAdTimes"], wm.allWeaponsDic["1093"]["Unlock"],
            wm.allWeaponsDic["1024"]["LV"], wm.allWeaponsDic["1024"]["Unlock"] }.Select(d => d.ToString()));
        Assert.Equal("331", wm.GetData("1022")["Attack"]);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void GetIsHaveLockWeaponLooksOnlyAtSlotGuns()
    {
        GameHost.Boot();
        WeaponManager wm = WeaponManager.Instance;
        // Unlocking 1023, 1024 and 1002 still leaves 1013 locked; only after 1013 does the result
        // turn false.
        Assert.True(wm.GetIsHaveLockWeapon());
        foreach (string id in new[] { "1023", "1024", "1002" })
            wm.ChangeWeaponPropertyData(id, "Unlock", "true");
        Assert.True(wm.GetIsHaveLockWeapon());
        wm.ChangeWeaponPropertyData("1013", "Unlock", "true");
        // The throw items stay locked and do not count.
        Assert.False(wm.GetIsHaveLockWeapon());
    }

    [Fact]
    public void SpecialWeaponSlotStacksReplacesAndEmpties()
    {
        GameHost.Boot();
        // Pressing play and waiting 1 s loads Level_1, whose HUD has the throw slot.
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 1");
        Assert.Equal("Level_1", GameHost.Scene());
        WeaponManager wm = WeaponManager.Instance;
        GameDataManager g = GameDataManager.Instance;
        GameObject slot = GameHost.Find("GameCamera/Canvas/HUD/BtnThrowSlot");
        // Joins the held special ID, its count, whether the empty-slot background shows, and the
        // slot's remaining text into one string.
        Func<string> shown = () => g.CurSpecialWeaponId + " " + g.CurSpecialWeaponNum + " " + slot.transform.Find("ImgBack").gameObject.activeSelf
            + " " + slot.transform.Find("TextRemain").GetComponent<UnityEngine.UI.Text>().text;

        wm.AddSpecialWeapon("1091");
        wm.AddSpecialWeapon("1091");
        // Two adds of the same ID stack to a count of 2.
        Assert.Equal("1091 2 False X2", shown());
        // Another throw item while one is held is taken up as the gun at once.
        wm.AddSpecialWeapon("1093");
        Assert.Equal("1091 2 False X2", shown());
        Assert.Equal("1093(Clone)", Weapon.CurUseWeapon.name);
        // Using 1093, which is in hand rather than in the slot, leaves the slot alone. Using 1091
        // takes the count from 2 to 1.
        wm.UsedSpecialWeapon("1093");
        Assert.Equal("1091 2 False X2", shown());
        wm.UsedSpecialWeapon("1091");
        Assert.Equal("1091 1 False X1", shown());
        // A mine or a barricade is no different: taken up while another is held, else it stacks.
        wm.AddSpecialWeapon("1094");
        Assert.Equal("1091 1 False X1", shown());
        Assert.Equal("1094(Clone)", Weapon.CurUseWeapon.name);
        wm.UsedSpecialWeapon("1091");
        // When the count reaches 0 the slot empties: the ID is blank and the background shows,
        // while the text keeps its last value "X1".
        Assert.Equal(" 0 True X1", shown());
        wm.AddSpecialWeapon("1095");
        wm.AddSpecialWeapon("1095");
        Assert.Equal("1095 2 False X2", shown());
        Assert.Empty(EngineLoop.Errors);
    }
}
