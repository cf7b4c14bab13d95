using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu (Canvas/MenuPanel): starts the battle of the player's level, pays the menu's
/// reward videos (ids 1 to 4), offers a locked weapon as a free trial and runs the menu's
/// tutorial hints.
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
        // At most one hint per visit: the tour, else the pistol's upgrade when it can be paid, else
        // the slot bar once the main slot opens at level 5.
        if (!ShowTeaching("teach1", 1, true)
            && !ShowTeaching("teach2", 7, transform.parent.Find("SlotButtons").GetComponent<SlotButtons>().EnoughLevelUp(GameDataManager.Instance.PistolId)))
        {
            ShowTeaching("teach5", 5, GameDataManager.Instance.Level >= 5);
        }
        // HUD sets the flag on every third battle without a video.
        if (GameDataManager.Instance.isCanShowFullAd)
        {
            GameDataManager.Instance.isCanShowFullAd = false;
            ADControl.Instance.ShowFullAd();
        }
    }

    /// <summary>
    /// A hint is marked done and saved before it is shown, so it appears only once.
    /// </summary>
    private bool ShowTeaching(string teachingStep, int step, bool canShow)
    {
        if (!canShow || GameDataManager.Instance.TeachData[teachingStep])
        {
            return false;
        }
        GameDataManager.Instance.TeachData[teachingStep] = true;
        GameDataManager.Instance.SaveData();
        transform.parent.Find("Teaching").GetComponent<TeachingControl>().Show(step);
        return true;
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
    /// The earnings button plays reward video 1 when one is ready; nothing happens otherwise.
    /// </summary>
    public void ButtonEarningsClick()
    {
        if (ADControl.Instance.HasRewardAd(1))
        {
            ADControl.Instance.ShowVideoAd(1);
        }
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
