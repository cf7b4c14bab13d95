using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu (Canvas/MenuPanel): starts the battle of the player's level, pays the menu's
/// reward videos (ids 1 to 4), offers a locked weapon as a free trial and runs the first-launch
/// tour.
/// </summary>
public class MenuPanel : MonoBehaviour
{
    private int curAdValue = -1;

    void Awake()
    {
        // Set in Awake so SlotButtons.Start sees the offer. CanTryWeapon and UseTryWeapon stay
        // false until video 6 is watched.
        if (WeaponManager.Instance.TryWeaponId == "")
        {
            InitTryWeapon();
        }
    }

    void Start()
    {
        // The tour is marked done and saved before it is shown, so it appears only once.
        string teachingStep = "teach1";
        if (!GameDataManager.Instance.TeachData[teachingStep])
        {
            GameDataManager.Instance.TeachData[teachingStep] = true;
            GameDataManager.Instance.SaveData();
            transform.parent.Find("Teaching").GetComponent<TeachingControl>().Show(1);
        }
        // HUD sets the flag on every third battle without a video.
        if (GameDataManager.Instance.isCanShowFullAd)
        {
            GameDataManager.Instance.isCanShowFullAd = false;
            ADControl.Instance.ShowFullAd();
        }
    }

    /// <summary>
    /// The trial is the still-locked weapon listed for the lowest unlock level above the player's
    /// level (LevelUnlockNewWeaponDic: unlock level -> weapon id), offered only if the player has
    /// opened its slot: pistol always, main gun from level 5, secondary from level 10 once bought.
    /// </summary>
    private void InitTryWeapon()
    {
        int level = GameDataManager.Instance.Level;
        string tryId = "";
        int tryLevel = int.MaxValue;
        foreach (KeyValuePair<string, string> item in WeaponManager.Instance.LevelUnlockNewWeaponDic)
        {
            int unlockLevel = int.Parse(item.Key);
            if (unlockLevel > level && unlockLevel < tryLevel
                && !WeaponManager.Instance.allWeaponsDic[item.Value]["Unlock"].ToString().Equals("true"))
            {
                tryLevel = unlockLevel;
                tryId = item.Value;
            }
        }
        if (tryId == "")
        {
            return;
        }
        int type = (int)WeaponManager.Instance.allWeaponsDic[tryId]["SlotLimit"][0];
        bool isOpen = type == 1
            || (type == 0 && level >= 5)
            || (type == 2 && level >= 10 && GameDataManager.Instance.SecondaryIsUnlock);
        if (isOpen)
        {
            WeaponManager.Instance.TryWeaponId = tryId;
            WeaponManager.Instance.TryWeaponType = type;
        }
    }

    public void ButtonPlayGameClick()
    {
        // GameControl.InitLevel reads the level from the part after "_".
        GameDataManager.Instance.CurSelectSceneName = "Level_" + GameDataManager.Instance.Level;
        GameDataManager.Instance.SaveData();
        SceneManager.LoadScene(GameDataManager.Instance.CurSelectSceneName);
    }

    /// <summary>
    /// Only records the reward; PanelVieoClose pays it when the video closes, as the HUD does.
    /// </summary>
    public void PanelVideoResult(int rewardId)
    {
        curAdValue = rewardId;
    }

    /// <summary>
    /// A menu video pays 100 coins per player level; CoinAndDiamondGroup saves them. A close with
    /// no recorded reward pays nothing.
    /// </summary>
    public void PanelVieoClose()
    {
        if (curAdValue == -1)
        {
            return;
        }
        CoinAndDiamondGroup.instance.RefreshCoinData(100 * GameDataManager.Instance.Level, "+");
        curAdValue = -1;
    }
}
