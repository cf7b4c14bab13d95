/*
 * Keeps the player's progress and settings in one binary file under
 * Application.persistentDataPath. Init runs once per process. It either loads the file with
 * BinaryFormatter, through a binder that rejects any type except the save class and string-keyed
 * dictionary types, or writes a fresh file of defaults when none exists. It then copies every
 * saved value into public fields. Other code reads and changes those fields, and SaveData copies
 * them back into the same GameSaveData object and rewrites the whole file. GetAllWeaponId merges
 * the saved weapon ids with WeaponManager's try-weapon state.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameDataManager
{
    /// <summary>
    /// Save file name relative to persistentDataPath; Init, HasGameSaveData and RemoveGameSaveData
    /// use it, while NewGameSaveData takes its own parameter.
    /// </summary>
    private string fileName = "GameSaveData.txt";
    /// <summary>
    /// On-disk shape of the save; BinaryFormatter stores fields by name, so renaming or removing a
    /// field changes what older save files must contain to load.
    /// </summary>
    [Serializable]
    class GameSaveData
    {
        public int Coins;
        public int Diamond;
        public int RewardGold;
        public int Level;
        public string MainWeaponId;
        public string PistolId;
        public string SecondaryWeaponId;

        public string CurSpecialWeaponId;
        public int CurSpecialWeaponNum;

        public bool SoundOpen;
        public bool ShockOpen;
        public float Sensitivity;
        public bool SecondaryIsUnlock;
        public int LanguageSelect;
        public DateTime LastLoginTime;
        public DateTime FirstLoginTime;
        public int LoginDataIndex;

        //累计奖励
        public int EarningReward;

        //当前开放的类型 0为主武器 1为副武器 2为特殊武器 默认为副武器
        public int CurSelectWeaponType;

        //固定视野
        public bool IsFixedPerspective;

        //是否评论
        public bool IsAssessOver;

        //当天好评次数
        public int TodayShowRateCount;
        public DateTime LastShowRateTime;

        //记录登陆奖励是否领取
        public Dictionary<string, bool> LoginData;
        //记录引导
        public Dictionary<string, bool> TeachData;

        public DateTime SignTime;
    }

    /// <summary>
    /// Restricts which type names Deserialize may resolve. Returning null from BindToType leaves
    /// the formatter to resolve the name itself, so null here means accepted; any other name throws
    /// SerializationException, which aborts Deserialize and propagates out of Init.
    /// </summary>
    sealed class GameSaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Generic names arrive with assembly-qualified type arguments, so matching only up to
        /// "[[System.String," accepts Dictionary&lt;string, bool&gt; and the KeyValuePair and
        /// comparer types a dictionary serializes with, whatever the value type or assembly
        /// version.
        /// </summary>
        private static readonly string[] allowedPrefixes =
        {
            "System.Collections.Generic.Dictionary`2[[System.String,",
            "System.Collections.Generic.KeyValuePair`2[[System.String,",
            "System.Collections.Generic.GenericEqualityComparer`1[[System.String,"
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // The nested save class's full name includes the outer class, joined with a plus sign.
            if (typeName == typeof(GameSaveData).FullName)
            {
                return null;
            }
            foreach (string prefix in allowedPrefixes)
            {
                if (typeName.StartsWith(prefix, StringComparison.Ordinal))
                {
                    return null;
                }
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    public class SystemLanguage
    {
        /// <summary>
        /// LanguageManager picks EnName for any LanguageSelect other than 0, so this value selects
        /// English there.
        /// </summary>
        public const int ENGLISH = 1;
    }

    private static GameDataManager instance;

    /// <summary>
    /// Single object shared by Init, SaveData and NewGameSaveData; it stays null until Init runs,
    /// so SaveData before Init throws NullReferenceException.
    /// </summary>
    private GameSaveData gameSaveData;

    /// <summary>
    /// Makes Init run its body once: a second call only logs the data path and returns, so fields
    /// changed since are not reloaded.
    /// </summary>
    private bool isLoaded = false;

    public int Coins;
    public int Diamond;
    public int RewardGold;
    public int Level;

    public string MainWeaponId;
    public string PistolId;
    public string SecondaryWeaponId;

    public string CurSpecialWeaponId;
    public int CurSpecialWeaponNum;

    public bool SoundOpen;
    public bool ShockOpen;
    public float Sensitivity;
    public bool SecondaryIsUnlock;
    public int LanguageSelect;
    public DateTime LastLoginTime;
    public DateTime FirstLoginTime;
    public int LoginDataIndex;
    public int EarningReward;
    public int CurSelectWeaponType;
    public bool IsFixedPerspective;
    public bool IsAssessOver;
    public int TodayShowRateCount;
    public DateTime LastShowRateTime;

    public Dictionary<string, bool> LoginData;
    public Dictionary<string, bool> TeachData;
    public DateTime SignTime;

    /// <summary>
    /// Not part of the save; Init sets it to 0.
    /// </summary>
    public int RandomTryWeapon;
    public int UnlockNewWeaponLevel;//进入关卡界面时记录玩家当前解锁关卡，用于判断是否为新解锁武器

    public string CurSelectSceneName;//记录当前选中的场景名称

    /// <summary>
    /// These three fields are not copied by SaveData, so they start at their defaults each run.
    /// </summary>
    public bool isCanShowFullAd;
    public bool isBattleUpLV;
    public int PlayerNoWatchVideoCount;

    /// <summary>
    /// When true, Init deletes the save file first and NewGameSaveData then raises coins, diamonds
    /// and level.
    /// </summary>
    public bool isDebug = false;//游戏内有捷径
    public static GameDataManager Instance
    {
        get
        {
            // Lazily creates one instance on first access; the setter discards any assigned value.
            if (instance == null)
            {
                instance = new GameDataManager();
            }
            return instance;
        }
        set
        {

        }
    }

    public void Init()
    {
        Debug.Log(Application.persistentDataPath);
        if (isLoaded)
        {
            return;
        }
        // With isDebug set, the save is removed before the existence check, so the check below
        // finds no file and writes defaults.
        if (isDebug)
        {
            RemoveGameSaveData();
        }
        // Set before loading, so if deserializing throws, a later Init call returns early and the
        // public fields keep their default values.
        isLoaded = true;
        gameSaveData = new GameSaveData();

        // Both branches leave gameSaveData filled: NewGameSaveData writes defaults into the object
        // created just above.
        if (!HasGameSaveData(fileName))
        {
            NewGameSaveData(fileName);
        }
        else
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new GameSaveDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Open);
            // An exception here propagates to the caller after the stream is closed.
            try
            {
                gameSaveData = (GameSaveData)bf.Deserialize(file);
            }
            finally
            {
                file.Close();
            }
        }
        Diamond = gameSaveData.Diamond;
        Coins = gameSaveData.Coins;
        RewardGold = gameSaveData.RewardGold;
        Level = gameSaveData.Level;
        MainWeaponId = gameSaveData.MainWeaponId;
        SecondaryWeaponId = gameSaveData.SecondaryWeaponId;
        PistolId = gameSaveData.PistolId;
        CurSpecialWeaponId = gameSaveData.CurSpecialWeaponId;
        CurSpecialWeaponNum = gameSaveData.CurSpecialWeaponNum;

        SoundOpen = gameSaveData.SoundOpen;
        ShockOpen = gameSaveData.ShockOpen;
        Sensitivity = gameSaveData.Sensitivity;
        SecondaryIsUnlock = gameSaveData.SecondaryIsUnlock;
        LanguageSelect = gameSaveData.LanguageSelect;
        LastLoginTime = gameSaveData.LastLoginTime;
        FirstLoginTime = gameSaveData.FirstLoginTime;
        LoginDataIndex = gameSaveData.LoginDataIndex;
        EarningReward = gameSaveData.EarningReward;
        CurSelectWeaponType = gameSaveData.CurSelectWeaponType;
        IsFixedPerspective = gameSaveData.IsFixedPerspective;
        IsAssessOver = gameSaveData.IsAssessOver;

        LastShowRateTime = gameSaveData.LastShowRateTime;
        // The count is kept only on the same calendar day.
        if (LastShowRateTime.Date != DateTime.Now.Date)
        {
            TodayShowRateCount = 0;
        }
        else
        {
            TodayShowRateCount = gameSaveData.TodayShowRateCount;
        }
        // Saves without login data get seven entries, login0 to login6, all false.
        if (gameSaveData.LoginData == null)
        {
            gameSaveData.LoginData = new Dictionary<string, bool>();
            for (int i = 0; i < 7; i++)
            {
                string key = "login" + i;
                gameSaveData.LoginData.Add(key, false);
            }
        }
        // The public field and the save object share one dictionary, so changes made through
        // LoginData are already in gameSaveData before SaveData reassigns it.
        LoginData = gameSaveData.LoginData;

        if (gameSaveData.TeachData == null)
        {
            gameSaveData.TeachData = new Dictionary<string, bool>();
            for (int i = 1; i <= 6; i++)
            {
                string key = "teach" + i;
                gameSaveData.TeachData.Add(key, false);
            }
        }
        // Backfills any missing key from teach1 to teach6: a saved dictionary holding only teach1
        // to teach4 gains teach5 and teach6 as false, and existing values are kept.
        for (int i = 1; i <= 6; i++)
        {
            string key = "teach" + i;
            if (!gameSaveData.TeachData.ContainsKey(key))
            {
                gameSaveData.TeachData.Add(key, false);
            }
        }
        TeachData = gameSaveData.TeachData;

        SignTime = gameSaveData.SignTime;
        RandomTryWeapon = 0;

        // Snapshot of the level at load time; it does not follow later changes to Level.
        UnlockNewWeaponLevel = Level;
    }

    public void SaveData()
    {
        // Copies the persisted public fields back; fields declared after SignTime, such as
        // RandomTryWeapon and isDebug, are not written.
        gameSaveData.Diamond = Diamond;
        gameSaveData.Coins = Coins;
        gameSaveData.RewardGold = RewardGold;
        gameSaveData.Level = Level;
        gameSaveData.MainWeaponId = MainWeaponId;
        gameSaveData.SecondaryWeaponId = SecondaryWeaponId;
        gameSaveData.PistolId = PistolId;
        gameSaveData.CurSpecialWeaponId = CurSpecialWeaponId;
        gameSaveData.CurSpecialWeaponNum = CurSpecialWeaponNum;

        gameSaveData.SoundOpen = SoundOpen;
        gameSaveData.ShockOpen = ShockOpen;
        gameSaveData.Sensitivity = Sensitivity;
        gameSaveData.SecondaryIsUnlock = SecondaryIsUnlock;
        gameSaveData.LanguageSelect = LanguageSelect;
        gameSaveData.LastLoginTime = LastLoginTime;
        gameSaveData.FirstLoginTime = FirstLoginTime;
        gameSaveData.LoginDataIndex = LoginDataIndex;
        gameSaveData.EarningReward = EarningReward;
        gameSaveData.CurSelectWeaponType = CurSelectWeaponType;
        gameSaveData.IsFixedPerspective = IsFixedPerspective;
        gameSaveData.IsAssessOver = IsAssessOver;
        gameSaveData.TodayShowRateCount = TodayShowRateCount;
        gameSaveData.LastShowRateTime = LastShowRateTime;

        gameSaveData.LoginData = LoginData;
        gameSaveData.TeachData = TeachData;

        gameSaveData.SignTime = SignTime;

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates an existing save before the new data is serialized into it.
        FileStream file = File.Create(Application.persistentDataPath + "/" + fileName);
        bf.Serialize(file, gameSaveData);

        file.Close();
    }

    /// <summary>
    /// Writes defaults into gameSaveData and into the named file; gameSaveData must already exist,
    /// as Init creates it before calling this.
    /// </summary>
    public void NewGameSaveData(string fileName)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // The file is created first, but nothing is written to it until Serialize at the end.
        FileStream file = File.Create(Application.persistentDataPath + "/" + fileName);

        gameSaveData.Diamond = 0;
        gameSaveData.Coins = 0;
        gameSaveData.RewardGold = 0;
        gameSaveData.Level = 1;
        gameSaveData.MainWeaponId = "1022";
        gameSaveData.SecondaryWeaponId = "1012";
        gameSaveData.PistolId = "1001";
        gameSaveData.CurSpecialWeaponId = "";
        gameSaveData.CurSpecialWeaponNum = 0;

        gameSaveData.SoundOpen = true;
        gameSaveData.ShockOpen = true;
        gameSaveData.Sensitivity = 1.7f;
        gameSaveData.SecondaryIsUnlock = false;
        gameSaveData.LanguageSelect = 0;
        gameSaveData.FirstLoginTime = DateTime.Now;
        gameSaveData.LastLoginTime = gameSaveData.FirstLoginTime;
        gameSaveData.LoginDataIndex = 0;
        gameSaveData.EarningReward = 0;
        // 1 selects the pistol as the default open type.
        gameSaveData.CurSelectWeaponType = 1;
        gameSaveData.IsFixedPerspective = false;
        gameSaveData.IsAssessOver = false;
        gameSaveData.TodayShowRateCount = 0;
        gameSaveData.LastShowRateTime = DateTime.Now;

        gameSaveData.LoginData = new Dictionary<string, bool>();
        gameSaveData.TeachData = new Dictionary<string, bool>();

        gameSaveData.SignTime = DateTime.Now;

        for (int i = 0; i < 7; i++)
        {
            string key = "login" + i;
            gameSaveData.LoginData.Add(key, false);
        }
        for (int i = 1; i <= 6; i++)
        {
            string key = "teach" + i;
            gameSaveData.TeachData.Add(key, false);
        }

        // Debug saves start with 10000 coins and diamonds at level 4, overriding the values above
        // before serialization.
        if (isDebug)
        {
            gameSaveData.Diamond = 10000;
            gameSaveData.Coins = 10000;
            gameSaveData.Level = 4;
        }
        bf.Serialize(file, gameSaveData);
        file.Close();
    }

    public void RemoveGameSaveData()
    {
        if (HasGameSaveData(fileName))
        {
            File.Delete(Application.persistentDataPath + "/" + fileName);
        }
    }

    public bool HasGameSaveData(string fileName)
    {
        //如果数据不存在，则返回false
        if (File.Exists(Application.persistentDataPath + "/" + fileName))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns three ids in fixed order: main, pistol, then secondary. For each slot,
    /// WeaponManager's try id replaces the saved id only when CanTryWeapon and UseTryWeapon are set
    /// and TryWeaponType equals that slot's index 0, 1 or 2; for example, TryWeaponType 1 replaces
    /// only the pistol id.
    /// </summary>
    public List<string> GetAllWeaponId()
    {
        List<string> tempIdList = new List<string>();
        string id = MainWeaponId;
        if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 0)
        {
            if (WeaponManager.Instance.UseTryWeapon)
            {
                id = WeaponManager.Instance.TryWeaponId;
            }

        }
        tempIdList.Add(id);

        id = PistolId;
        if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 1)
        {
            if (WeaponManager.Instance.UseTryWeapon)
            {
                id = WeaponManager.Instance.TryWeaponId;
            }
        }
        tempIdList.Add(id);

        id = SecondaryWeaponId;
        if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 2)
        {
            if (WeaponManager.Instance.UseTryWeapon)
            {
                id = WeaponManager.Instance.TryWeaponId;
            }
        }
        tempIdList.Add(id);
        return tempIdList;
    }
}
