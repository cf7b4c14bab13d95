/*
 * Wraps the RiseSdk ad calls for the game. Init starts RiseSdk and subscribes VideoReward to its
 * ad events. VideoReward turns a reward event into a call on the panel that rewardId maps to, and
 * a finished event into closing the video UI. The banner helpers decide whether a banner may show
 * and how tall it is.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IvySdk
{
    #region Instance
    private static IvySdk instance;
    public static IvySdk Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IvySdk();
                return instance;
            }
            else
            {
                return instance;
            }
        }
    }
    #endregion
    /// <summary>
    /// Only set and printed, through SetLogValue and PrintLogValue.
    /// </summary>
    private int logValue = 1;
    private bool bannerIsShow = false;


    public void SetLogValue(int logValue_)
    {
        this.logValue = logValue_;
    }
    public void PrintLogValue()
    {
        Debug.Log("value:" + this.logValue);
    }
    public void Init()
    {
        RiseSdk.Instance.Init();//广告
        InitListeners();
    }

    private void InitListeners()//事件状态设置
    {
        RiseSdkListener.OnAdEvent += VideoReward;
    }

    private void VideoReward(RiseSdk.AdEventType result, int rewardId, string tag, int adType)
    {

        Debug.Log(" IvySdk " + result + "  rewardId " + rewardId + " tag" + tag + " type" + adType);
        // Reward ids 1 to 4 go to MenuPanel, 5 unlocks the secondary weapon, 6 to 8 go to
        // GroupWeaponList, and the AD_TYPE values go to the HUD; any other id is ignored. The UI
        // objects are found by path, so each must exist in the current scene or GetComponent is
        // called on null and throws.
        if (result== RiseSdk.AdEventType.OnReward) {
            switch (rewardId) {
                case 1: 
                case 2:
                case 3:
                case 4:
                    GameObject.Find("Canvas/MenuPanel").GetComponent<MenuPanel>().PanelVideoResult(rewardId);
                    break;
                case 5:
                    // The unlock changes only the in-memory field; it reaches disk at the next
                    // GameDataManager.SaveData.
                    GameDataManager.Instance.SecondaryIsUnlock = true;//解锁副武器
                    GameObject.Find("Canvas/SlotButtons").GetComponent<SlotButtons>().RefreshUnlockSecWeapon();
                    break;
                case 6:
                case 7:
                case 8:
                    GameObject.Find("Canvas/GroupWeaponListNew").GetComponent<GroupWeaponList>().PanelVideoResult(rewardId);
                    break;
                // C# requires case labels to be distinct, so these AD_TYPE values cannot equal 1
                // to 8.
                case (int)AD_TYPE.GATLING:
                case (int)AD_TYPE.REWARD_DOUBLE:
                case (int)AD_TYPE.PLAYER_REVIVE:
                    if (HUD.instance)
                    {
                        HUD.instance.PanelVideoResult(rewardId);
                    }
                    break;
                default:
                    break;
            }
        }
        else if (result == RiseSdk.AdEventType.OnFinished) {
            // The menu panel and message box are looked up only while MainScene is active; the HUD
            // is closed whenever one exists, in any scene.
            if (SceneManager.GetActiveScene().name == "MainScene")
            {
                GameObject.Find("Canvas/MenuPanel").GetComponent<MenuPanel>().PanelVieoClose();
                GameObject.Find("Canvas/PanelMessage/MessageBox").SetActive(false);
            }
            if (HUD.instance)
            {
                HUD.instance.PanelVieoClose();
            }
        
        }
    }
    public void InitCanShowBanner() {
        this.bannerIsShow = true;
        Debug.Log("bannerIsShow:"+ bannerIsShow);
    }
    /// <summary>
    /// Returns false only while the saved level is 1 or lower and the teaching step is 4 or lower;
    /// bannerIsShow is logged but does not affect the result. A Canvas/Teaching object with
    /// TeachingControl must exist.
    /// </summary>
    public bool GetCanShowBanner() {
        int teachingStep = GameObject.Find("Canvas/Teaching").GetComponent<TeachingControl>().GetStep();
        if (GameDataManager.Instance.Level <= 1 && teachingStep <= 4)
        {
            return false;
        } 
        else {
            Debug.Log("can show banner:"+ bannerIsShow);
                return true;
        }
        }
    public int GetBannerHeight()
    {
        // Loading calls this at startup and discards the value, so there it only writes the log
        // line.
        int bannerHeight=STools.dip2px(90);
        Debug.Log("GetBannerHeight:" + bannerHeight);
        return bannerHeight;
    }
    void Start()
    {

    }

    void Update()
    {

    }
}
