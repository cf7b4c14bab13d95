/*
 * Keeps the weapon catalogue and the player's weapon progress in step. Init reads the weapon and
 * level-up JSON resources, then loads or creates a binary save file that holds each weapon's
 * level, unlock flag and ad counter, and copies those values into the catalogue records. The same
 * JsonData records are shared by allWeaponsDic and the slot lists, so a write through one shows in
 * the others. GetData merges a weapon's base record with its current level row into a string
 * dictionary, and GetPower condenses that into one score. ChangeWeaponPropertyData updates the
 * save data and the catalogue together, then rewrites the file; the lists and tables it relies on
 * are only filled once Init has run.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using UnityEngine;

public class WeaponManager
{
	
	/// <summary>
	/// Per-weapon progress as stored in the save file; every field is kept as a string, e.g. LV "1"
	/// and Unlock "false".
	/// </summary>
	[System.Serializable]
	public class WeaponSaveData
	{
		public string ID;
		public string LV;
		public string Unlock;
		public string CurAdTimes;
	}

	/// <summary>
	/// Limits what BinaryFormatter may build when reading the save file: only string,
	/// WeaponSaveData, and generic types from System.Collections.Generic, checked recursively
	/// through array element types and generic arguments.
	/// </summary>
	private sealed class SaveDataBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// Type.GetType returns null when the name cannot be resolved, which is rejected the
			// same way as a disallowed type.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsAllowed(type)) {
				throw new SerializationException("Unexpected type in weapon save data: " + typeName);
			}
			return type;
		}

		private static bool IsAllowed(Type type)
		{
			if (type.IsArray) {
				return IsAllowed(type.GetElementType());
			}
			if (type.IsGenericType) {
				foreach (Type arg in type.GetGenericArguments()) {
					if (!IsAllowed(arg)) {
						return false;
					}
				}
				// After every argument passes, the open definition (e.g. Dictionary<,>) is what
				// gets matched against the namespace rule.
				type = type.GetGenericTypeDefinition();
			}
			return type == typeof(string) || type == typeof(WeaponSaveData) || type.Namespace == "System.Collections.Generic";
		}
	}
	
	private static WeaponManager instance = null;
	
	/// <summary>
	/// Created lazily on first read; assignments to Instance are ignored, so the one instance
	/// cannot be replaced.
	/// </summary>
	public static WeaponManager Instance {
		get {
			if (instance == null) {
				instance = new WeaponManager ();
			}
			return instance;
		}
		set {
		}
	}
	
	/// <summary>
	/// Keyed by weapon ID; this is the object written to and read from the save file.
	/// </summary>
	public Dictionary<string,WeaponSaveData> saveDataDic = new Dictionary<string, WeaponSaveData>();
	/// <summary>
	/// Catalogue record per weapon ID, extended in Init with LV, Unlock and CurAdTimes taken from
	/// the save data.
	/// </summary>
	public Dictionary<string,JsonData> allWeaponsDic = new Dictionary<string, JsonData>();
	/// <summary>
	/// Weapon ID to (level string to level-up row), e.g. allWeaponLvDataDic["1001"]["5"].
	/// </summary>
	public Dictionary<string,Dictionary<string,JsonData>> allWeaponLvDataDic = new Dictionary<string, Dictionary<string,JsonData>>();
	
	public string fileName = "WeaponSaveData.txt";
    public string TryWeaponId = "";
    public int TryWeaponType = -1;
	
	private JsonData allWeaponsData;
	private JsonData allWeaponsLvData;
	
	//武器类型
	public ArrayList MainWeapons;
	public ArrayList Pistols;
	public ArrayList SecondaryWeapons;
	public ArrayList SpecialWeapons;
	
	public Dictionary<string,string> LevelUnlockNewWeaponDic = new Dictionary<string, string> ();

    public bool CanTryWeapon = false;
    public bool UseTryWeapon = false;
	
	private bool isInit = false;
	
	
	public void Init ()
	{
		
		// A second call returns at once, so the resources and the save file are read only once per
		// instance.
		if (isInit)
			return;
		
		isInit = true;

		saveDataDic = new Dictionary<string, WeaponSaveData>();
		allWeaponsDic  = new Dictionary<string, JsonData>();
		allWeaponLvDataDic = new Dictionary<string, Dictionary<string, JsonData>> ();

        // The catalogue must be parsed before LoadWeaponData, because creating a new save file
        // iterates allWeaponsData.
        TextAsset ta = (TextAsset)Resources.Load ("datas/Weapons");
        allWeaponsData = JsonMapper.ToObject(ta.text);
		LoadWeaponData ();

		MainWeapons = new ArrayList ();	
		SecondaryWeapons = new ArrayList ();	
		Pistols = new ArrayList ();	
		SpecialWeapons = new ArrayList ();

		// A catalogue ID that an older save lacks gets a new entry: level 1, locked. A duplicate ID
		// throws at Add.
		foreach (JsonData data in allWeaponsData)
		{
			string keyID = data["ID"].ToString();
			if (!saveDataDic.ContainsKey(keyID)) {
				saveDataDic.Add(keyID, new WeaponSaveData { ID = keyID, LV = "1", Unlock = "false", CurAdTimes = "0" });
			}
            // Progress is copied onto the shared catalogue record, so GetData and the slot lists
            // see the saved level and unlock state.
            data["LV"] = saveDataDic[keyID].LV;
            data["Unlock"] = saveDataDic[keyID].Unlock;
            data["CurAdTimes"] = saveDataDic [keyID].CurAdTimes;
			
			allWeaponsDic.Add(keyID,data);

            if (data.ContainsKey("SlotLimit"))
            {
                // Only the first SlotLimit entry picks the list; values 3 and 4 put the weapon in
                // no list, and other values are skipped.
                int type = (int)data["SlotLimit"][0];
                switch (type)
                {
                    case 0:
                        {
                            MainWeapons.Add(data);
                        }
                        break;
                    case 1:
                        {
                            Pistols.Add(data);
                        }
                        break;
                    case 2:
                        {
                            SecondaryWeapons.Add(data);
                        }
                        break;
                    case 3:
                        {
                        }
                        break;
                    case 4:
                        {
                        }
                        break;
                    case 5:
                        {
                            SpecialWeapons.Add(data);
                        }
                        break;
                }
            }		
			
			if (data.ContainsKey("UnlockType")) {
				if (data["UnlockType"].ToString().Equals("LevelAndMoney") && data["Unlock"].ToString().Equals("false")) {
					// Only still-locked weapons are recorded, and the first weapon seen for a
					// given UnlockLevel wins; later ones with the same level are skipped.
					if (data.ContainsKey("UnlockLevel") && !LevelUnlockNewWeaponDic.ContainsKey(data["UnlockLevel"].ToString()))
						LevelUnlockNewWeaponDic.Add(data["UnlockLevel"].ToString(),data["ID"].ToString());
				}
			}
		}

		ta = (TextAsset)Resources.Load ("datas/WeaponLvUp");
		allWeaponsLvData = JsonMapper.ToObject(ta.text);

		// Each top-level key is a weapon ID and must exist in the catalogue, or the allWeaponsDic
		// lookup throws.
		foreach (string lvKey in allWeaponsLvData.Keys){
			Dictionary<string, JsonData> lvDataDic = new Dictionary<string, JsonData> ();
			for (int i = 0; i < allWeaponsLvData[lvKey].Count; i++) {
				JsonData lvData = allWeaponsLvData[lvKey][i];
				
				// Weapons in slot 0 cost 10% more at every level, rounded to even on a tie: Coins
				// 250 becomes 275, and 255 gives 280.5, which rounds to 280.
				if (allWeaponsDic[lvKey].ContainsKey("SlotLimit") && (int)allWeaponsDic[lvKey]["SlotLimit"][0] == 0) {
					if (lvData.ContainsKey("Coins")) {
						double coin = (double.Parse(lvData["Coins"].ToString()) * 110) / 100;
						coin = Math.Round (coin);
						lvData["Coins"] = coin;
					}
					if (lvData.ContainsKey("Diamond")) {
						double dmd = (double.Parse(lvData["Diamond"].ToString()) * 110) / 100;
                        dmd = Math.Round(dmd);
						lvData["Diamond"] = dmd;
					}
				}
				
				// A repeated LV value within one weapon's rows throws at Add.
				lvDataDic.Add(lvData["LV"].ToString(),lvData);
			}
			allWeaponLvDataDic.Add(lvKey,lvDataDic);
		}

	}
	
	/// <summary>
	/// Only Unlock, LV and CurAdTimes reach the save data; any other property name changes just the
	/// in-memory catalogue record, which the next load rebuilds from the resource.
	/// </summary>
	public void ChangeWeaponPropertyData(string weaponId, string property, string data)
	{
		if (property.Equals("Unlock")) {
			saveDataDic[weaponId].Unlock = data;		
		} else if (property.Equals("LV")) {
			// Levels above 100 are stored as "100"; a non-numeric value throws in int.Parse before
			// anything is changed.
			data = int.Parse(data) > 100 ? "100" : data;
			saveDataDic[weaponId].LV = data;		
		} else if (property.Equals("CurAdTimes")) {
			saveDataDic[weaponId].CurAdTimes = data;
		}
		
		// Writing to the shared catalogue record also updates the same object held in the slot
		// lists.
		allWeaponsDic[weaponId][property] = data;		
		
		Dictionary<string,JsonData> lvDataDic;
		if (allWeaponLvDataDic.TryGetValue(weaponId, out lvDataDic) && lvDataDic.ContainsKey("SlotLimit"))
		{
			int type = (int)lvDataDic["SlotLimit"][0];
			switch(type)
			{
				case 0: {
					for (int i = 0; i < MainWeapons.Count; i++) {
						JsonData tempData = (JsonData)MainWeapons[i];
						if (tempData["ID"].ToString().Equals(weaponId)) {
							tempData[property] = data;
							break;
						}
					}
				}
				break;
				case 1: {
					for (int i = 0; i < Pistols.Count; i++) {
						JsonData tempData = (JsonData)Pistols[i];
						if (tempData["ID"].ToString().Equals(weaponId)) {
							tempData[property] = data;
							break;
						}
					}
				}
				break;
				case 2: {
					for (int i = 0; i < SecondaryWeapons.Count; i++) {
						JsonData tempData = (JsonData)SecondaryWeapons[i];
						if (tempData["ID"].ToString().Equals(weaponId)) {
							tempData[property] = data;
							break;
						}
					}
				}
				break;
				case 3: {
					
				}
				break;
			}

		}	
		
		// Every change rewrites the whole save file at once.
		SaveData ();
	}
	
	public void LoadWeaponData()
	{
		// With no file yet, defaults are built and written; otherwise the stored dictionary
		// replaces saveDataDic wholesale.
		if (!HasWeaponSaveData(fileName))
		{
			NewWeaponSaveData(fileName);
		}else{
			
			BinaryFormatter bf = new BinaryFormatter ();
			// Deserialization goes through SaveDataBinder, so an unexpected type in the file
			// throws SerializationException.
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Open);
			try {
				saveDataDic = (Dictionary<string,WeaponSaveData>)bf.Deserialize(file);
			} finally {
				file.Close();
			}
		}
	}
	
	public void SaveData()
	{
		BinaryFormatter bf = new BinaryFormatter ();
		// File.Create truncates any existing file, so the file always holds only the latest
		// snapshot.
		FileStream file = File.Create (Application.persistentDataPath + "/" + fileName);

		bf.Serialize(file, saveDataDic);
		file.Close ();
	}
	
	/// <summary>
	/// Adds to the existing saveDataDic, so it relies on Init having emptied it first; a repeated
	/// catalogue ID throws at Add.
	/// </summary>
	public void NewWeaponSaveData(string fileName)
	{
		BinaryFormatter bf = new BinaryFormatter ();
		

		FileStream file = File.Create (Application.persistentDataPath + "/" + fileName);
		foreach (JsonData data in allWeaponsData)
        {
			string keyID = data["ID"].ToString();
			WeaponSaveData wpData = new WeaponSaveData();
			wpData.ID = data["ID"].ToString();
			wpData.LV = "1";
			wpData.Unlock = "false";
			// These three IDs start unlocked in a new save; all others start locked at level 1
			// with zero ad views.
			if (keyID == "1022" || keyID == "1001" || keyID == "1012") {
				wpData.Unlock = "true";
			}
			wpData.CurAdTimes = "0";
			saveDataDic.Add(wpData.ID,wpData);
  
		}
		bf.Serialize(file, saveDataDic);
		file.Close ();
	}
	
	/// <summary>
	/// Only the file is removed; saveDataDic and the catalogue records in memory are left as they
	/// are.
	/// </summary>
	public void RemoveWeaponSaveData()
	{
		if (HasWeaponSaveData(fileName)) {
			File.Delete(Application.persistentDataPath + "/" + fileName);
		}
	}
	
	public bool HasWeaponSaveData(string fileName)
	{
		string filePath = Application.persistentDataPath + "/" + fileName;
		if (File.Exists (filePath)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Score is 10 × damage per cycle ÷ cycle time. With Ammo 30, Attack 10, shot interval 0.3 and
	/// ReloadDuration 2, t = 0.3×30 + 2 = 11, p = 300, and 10×300/11 ≈ 272.7 is rounded to 273. An
	/// unknown id makes GetData return null and the indexing here throws.
	/// </summary>
	public int GetPower(string id)
	{
		Dictionary<string,string> wpData = GetData (id);


		int ammo = int.Parse (wpData ["Ammo"]);
        int attack = int.Parse(wpData ["Attack"]);

        // 0.3f is the fallback passed in case the table lookup finds no entry for the ID.
        float shootSpeed = Weapon.TryFindValueWithDic<float>(Weapon.SHOOT_SPEEDS, id, 0.3f);
        if(id == "1026" ||
           id == "1027" ||
           id == "1034" ||
           id == "1035" ||
           id == "1007" ||
           id == "1014" ||
		   id == "1072" ||
		   id == "1106" ||
		   id == "1107"
          )
        {
            shootSpeed *= 0.7f;
        }

        float reloadDuration = float.Parse (wpData ["ReloadDuration"]);

        float t = shootSpeed * ammo + reloadDuration;

        float p = ammo * (float)attack;

        // Each bonus below multiplies p by 1.5 whenever the key is present in the merged data,
        // whatever its value; BulletBuffProb counts only for 1007 and 1026.
        if (wpData.ContainsKey ("BulletBuffProb")) {
            if(id.Equals ("1007"))
            {
                p *= 1.5f;
            }
		}
        if(wpData.ContainsKey("BulletCount"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("BulletScale"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("BulletTraceProb"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("BulletTraceMaxTimes"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("PenetrateCount"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("PenetrateRadius"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("AdsorptionStrength"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("AdsorptionRadius"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("AdsorptionDuration"))
        {
            p *= 1.5f;
        }

        if (wpData.ContainsKey("BulletBuffProb"))
        {
            if(id.Equals("1026"))
            {
                p *= 1.5f;
            }
        }

        if (wpData.ContainsKey("PlasmaProb"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("PlasmaRadius"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("BulletExplodeProb"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("BulletExplodeRadius"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("LaserCount"))
        {
            p *= 1.5f;
        }
        if (wpData.ContainsKey("LaserRadius"))
        {
            p *= 1.5f;
        }

		return Convert.ToInt32 (10 * p / t);
	}
	
	/// <summary>
	/// Returns a new dictionary, so callers may change it without touching the catalogue; values
	/// from the level row overwrite base values key by key.
	/// </summary>
	public Dictionary<string,string> GetData(string id,bool isGetBaseData = false)
	{
		Dictionary<string,string> data = new Dictionary<string,string>();
		
		JsonData idData;
		allWeaponsDic.TryGetValue(id, out idData);
		if (idData == null) {
            Debug.Log("WeaponManager GetData Error: invalid id \"" + id + "\"");
			return null;
		}
		foreach(string key in idData.Keys)
		{
			data[key] = idData[key].ToString();
		}

        // This ID's attack follows the game level, e.g. Level 3 gives 100 + 240 = 340; it is
        // overwritten below if its level row has Attack.
        if(id == "1052")
        {
            data["Attack"] = Convert.ToString(100 + 80 * GameDataManager.Instance.Level);
        }
		
		// Weapons without a level-up table, or calls asking for base data, get the catalogue
		// values unchanged.
		if (!allWeaponLvDataDic.ContainsKey(id) || isGetBaseData) {
			return data; //特殊武器不需要覆盖武器基础数据
		}
		
		Dictionary<string,JsonData> lvDataDic = allWeaponLvDataDic[id];
		int lv = int.Parse(allWeaponsDic[id]["LV"].ToString());
        // While a trial is active for this weapon, level 100's row is used whatever the saved
        // level.
        if(id.Equals(TryWeaponId) && CanTryWeapon)
        {
            lv = 100;
        }
		// Throws KeyNotFoundException when the weapon has no row for this level.
		JsonData lvData = lvDataDic[lv.ToString()];
		
		if (lvData.ContainsKey("Ammo"))
		{
			int ammo = int.Parse(lvData["Ammo"].ToString());
			data["Ammo"] = ammo.ToString();
		}
		if (lvData.ContainsKey("Attack"))
		{
			int attack = Convert.ToInt32(lvData["Attack"].ToString ());

            if (id == "1081" || id == "1091" || id == "1092")
            {
                // These IDs ignore the row's value and scale with game level instead: at Level 3,
                // 500 + 300 = 800.
                attack = 500 + 100 * GameDataManager.Instance.Level;
            }
            else if (id == "1062")
            {
                attack = 500 + 200 * GameDataManager.Instance.Level;
            }

			data["Attack"] = Convert.ToString(attack);
		}
		if (lvData.ContainsKey("Reload"))
		{
			// The level's Reload value divides the base duration and the result is truncated to
			// two decimals: 2.5 / 1.2 = 2.0833… gives 2.08.
			float reloadD = ((int)(float.Parse(idData["ReloadDuration"].ToString()) / float.Parse(lvData["Reload"].ToString()) * 100)) / 100f;
			data["ReloadDuration"] = reloadD.ToString();
			data["Reload"] = lvData["Reload"].ToString();
		}
		// BulletBuffProb from the level row is taken only for 1007 here and for 1026 further down;
		// other weapons keep their base value.
		if (lvData.ContainsKey("BulletBuffProb"))
		{
            if(id.Equals("1007"))
            {
			    data["BulletBuffProb"] = lvData["BulletBuffProb"].ToString();
            }
		}
        		
		if(lvData.ContainsKey("BulletCount"))
        {
		    data["BulletCount"] = lvData["BulletCount"].ToString();
        }
        
		if(lvData.ContainsKey("BulletScale"))
        {
		    data["BulletScale"] = lvData["BulletScale"].ToString();
        }
        		
		if(lvData.ContainsKey("BulletTraceProb"))
        {
		    data["BulletTraceProb"] = lvData["BulletTraceProb"].ToString();
        }
        		
		if(lvData.ContainsKey("BulletTraceMaxTimes"))
        {
		    data["BulletTraceMaxTimes"] = lvData["BulletTraceMaxTimes"].ToString();
        }
        		
		if(lvData.ContainsKey("PenetrateCount"))
        {
		    data["PenetrateCount"] = lvData["PenetrateCount"].ToString();
        }
        		
		if(lvData.ContainsKey("PenetrateRadius"))
        {
		    data["PenetrateRadius"] = lvData["PenetrateRadius"].ToString();
        }
        		
		if(lvData.ContainsKey("AdsorptionStrength"))
        {
		    data["AdsorptionStrength"] = lvData["AdsorptionStrength"].ToString();
        }
        		
		if(lvData.ContainsKey("AdsorptionRadius"))
        {
		    data["AdsorptionRadius"] = lvData["AdsorptionRadius"].ToString();
        }
        		
		if(lvData.ContainsKey("AdsorptionDuration"))
        {
		    data["AdsorptionDuration"] = lvData["AdsorptionDuration"].ToString();
        }

		if(lvData.ContainsKey("BulletBuffProb"))
        {
            if(id.Equals("1026"))
            {
			    data["BulletBuffProb"] = lvData["BulletBuffProb"].ToString();
            }
        }
        		
		if(lvData.ContainsKey("PlasmaProb"))
        {
		    data["PlasmaProb"] = lvData["PlasmaProb"].ToString();
        }
        		
		if(lvData.ContainsKey("PlasmaRadius"))
        {
		    data["PlasmaRadius"] = lvData["PlasmaRadius"].ToString();
        }
        		
		if(lvData.ContainsKey("BulletExplodeProb"))
        {
		    data["BulletExplodeProb"] = lvData["BulletExplodeProb"].ToString();
        }
        		
		if(lvData.ContainsKey("BulletExplodeRadius"))
        {
		    data["BulletExplodeRadius"] = lvData["BulletExplodeRadius"].ToString();
        }
        		
		if(lvData.ContainsKey("LaserCount"))
        {
		    data["LaserCount"] = lvData["LaserCount"].ToString();
        }
        		
		if(lvData.ContainsKey("LaserRadius"))
        {
		    data["LaserRadius"] = lvData["LaserRadius"].ToString();
        }

		return data;
	}
	
	/// <summary>
	/// The first of the five listed throwables picked up with none held becomes the held one with
	/// count 1; picking up the one already held adds one to the count; anything else is handed to
	/// Weapon.ChangeWeapon.
	/// </summary>
	public void AddSpecialWeapon(string id)
	{
		if ((GameDataManager.Instance.CurSpecialWeaponId == null || GameDataManager.Instance.CurSpecialWeaponId == "")
		    && (id == "1091" || id=="1092" || id == "1093" || id == "1094"|| id == "1095")) {
			GameDataManager.Instance.CurSpecialWeaponId = id;
			GameDataManager.Instance.CurSpecialWeaponNum = 1;
			GameDataManager.Instance.SaveData();
			HUD.instance.RefreshThrowSlotView();
		} else {
			if (GameDataManager.Instance.CurSpecialWeaponId.Equals(id)) {
				GameDataManager.Instance.CurSpecialWeaponNum++;
				GameDataManager.Instance.SaveData();
				HUD.instance.RefreshThrowSlotView();
			} else {
				Weapon.ChangeWeapon(id, false);
			}
			
		}
	}
	
	public void UsedSpecialWeapon(string id)
	{
		// Only the held throwable is counted down; at zero or below the slot is cleared to an
		// empty ID and a count of 0.
		if (GameDataManager.Instance.CurSpecialWeaponId.Equals(id)) {
			GameDataManager.Instance.CurSpecialWeaponNum--;
			if (GameDataManager.Instance.CurSpecialWeaponNum <= 0) {
				GameDataManager.Instance.CurSpecialWeaponId = "";
				GameDataManager.Instance.CurSpecialWeaponNum = 0;
			}
			GameDataManager.Instance.SaveData();
			HUD.instance.RefreshThrowSlotView();
		}
	}
	
	/// <summary>
	/// True when any weapon in the main, pistol or secondary lists has Unlock other than "true";
	/// SpecialWeapons and weapons that belong to no list are not checked.
	/// </summary>
	public bool GetIsHaveLockWeapon () {
		for (int i = 0; i < MainWeapons.Count; i++) {
			JsonData data = (JsonData)MainWeapons[i];
			if (!data["Unlock"].ToString().Equals("true")) {
				return true;
			}
		}
		
		for (int i = 0; i < Pistols.Count; i++) {
			JsonData data = (JsonData)Pistols[i];
			if (!data["Unlock"].ToString().Equals("true")) {
				return true;
			}
		}
		

        for (int i = 0; i < SecondaryWeapons.Count; i++)
        {
            JsonData data = (JsonData)SecondaryWeapons[i];
            if (!data["Unlock"].ToString().Equals("true"))
            {
                return true;
            }
        }

        return false;
    }
	
}
