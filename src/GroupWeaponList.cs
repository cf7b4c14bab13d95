/*
 * Drives the weapon selection panel. It shows a scroll list of pooled item views for one weapon
 * category (main, pistol or secondary) and a detail pane, GroupTwo, for the weapon the player
 * taps. Awake pools enough items for the largest category, and initScrollView fills them from
 * sorted WeaponManager data. ButtonItemClick equips an owned weapon and opens RefreshGroupTwoView,
 * which records the weapon in CurSelectGunId. The upgrade, star-up and unlock handlers then act on
 * CurSelectGunId, write changes through WeaponManager.ChangeWeaponPropertyData and redraw the pane
 * and the item at CurSelectItemIndex, while reward videos go out through showVideo and come back
 * through PanelVideoResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Every view lookup in this class is by hierarchy path, so renaming a child of GroupTwo, of the
/// item prefab or of the Canvas makes the matching Find return null, and the next member access on
/// it throws.
/// </summary>
public class GroupWeaponList : MonoBehaviour
{
    /// <summary>
    /// Root Canvas, found by name in Awake. Sibling panels are reached through it by path:
    /// SlotButtons, Teaching, PanelUpgradeWeapon, PanelMessage and MenuPanel.
    /// </summary>
    GameObject MainCanvas;
    /// <summary>
    /// Scroll view whose content holds the pooled item views. Child order is display order, and
    /// child i shows entry i of the category list after sorting.
    /// </summary>
    ScrollRect rect;

    /// <summary>
    /// Prefab cloned once per pooled list item in Awake. It needs a Button on its root and the
    /// children the fill code looks up, such as ImgBG, GunInfo, GroupTrial, GroupOwnedInfo,
    /// GroupNoUnlocked and the Img badges.
    /// </summary>
    [SerializeField]
    public GameObject Item;

    //重置选中索引
    int CurSelectItemIndex = 0;

    //当前选中枪类型
    int CurSelectGunStyle = 0;

    //当前选中枪ID
    string CurSelectGunId = "";
    bool weaponListIsOpen = false;

    public bool WeaponListIsOpen
    {
        get => weaponListIsOpen;
        set => weaponListIsOpen = value;
    }

    /// <summary>
    /// Unity calls Awake before Start, so the pool is already built when the panel hides itself
    /// here. The panel stays hidden until it is activated again and initScrollView is called.
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the item pool once. The pool size is the largest of the three category counts, so any
    /// category later passed to initScrollView fits. For counts of 12, 8 and 5 it makes 12 items,
    /// and the 5-weapon category leaves 7 of them hidden. It reads WeaponManager.Instance and
    /// GameDataManager.Instance here, so both must have their data loaded before this component
    /// wakes.
    /// </summary>
    void Awake()
    {
        //获取主节点
        MainCanvas = GameObject.Find("Canvas");
        //获取滚动组件
        rect = GameObject.Find("GroupOne1/Scroll View").GetComponent<ScrollRect>();

        //找到最大长度
        int maxLen = WeaponManager.Instance.MainWeapons.Count > WeaponManager.Instance.Pistols.Count ? WeaponManager.Instance.MainWeapons.Count : WeaponManager.Instance.Pistols.Count;

        // Second step of the three-way maximum: the larger of the main and pistol counts is
        // compared with the secondary count.
        maxLen = maxLen > WeaponManager.Instance.SecondaryWeapons.Count ? maxLen : WeaponManager.Instance.SecondaryWeapons.Count;

        //创建控件
        for (int i = 0; i < maxLen; i++)
        {
            // Each clone starts inactive. initScrollView turns on only as many items as the chosen
            // category has entries.
            GameObject go = Instantiate(Item);

            //设置父类对象
            go.transform.parent = rect.content.transform;
            // Setting transform.parent keeps the world transform, which can leave the clone scaled
            // by the canvas. Resetting the local scale to 1 makes it match its layout siblings.
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.SetActive(false);
        }

        // Runs the upgradeable-weapon count once the pool exists. It needs the WeaponManager lists
        // and the player data already loaded.
        RefreshPushNum();
    }

    /// <summary>
    /// Counts owned weapons whose next level the player can already pay for, using EnoughLevelUp on
    /// each one. Main weapons count only from player level 5, and secondary weapons count only
    /// while SecondaryIsUnlock is set; pistols always count. Example: at player level 3 with two
    /// owned pistols whose upgrades are affordable, the count is 2 and the main list is not read.
    /// </summary>
    void RefreshPushNum()
    {
        int pushNum = 0;
        // Below player level 5 the main weapons are skipped entirely, whatever their state.
        if (GameDataManager.Instance.Level >= 5)
        {
            for (int i = 0; i < WeaponManager.Instance.MainWeapons.Count; i++)
            {
                // Entries are cast to JsonData and read by field name, so ID and Unlock must exist
                // on every entry of every list.
                JsonData item = (JsonData)WeaponManager.Instance.MainWeapons[i];
                string id = item["ID"].ToString();
                // Unlock is compared as text, so only the exact string "true" counts as owned.
                // EnoughLevelUp also returns false for the trial weapon and for level 100 or more.
                if (item["Unlock"].ToString().Equals("true") && EnoughLevelUp(id))
                {
                    pushNum++;
                }
            }
        }

        for (int i = 0; i < WeaponManager.Instance.Pistols.Count; i++)
        {
            JsonData item = (JsonData)WeaponManager.Instance.Pistols[i];
            string id = item["ID"].ToString();
            if (item["Unlock"].ToString().Equals("true") && EnoughLevelUp(id))
            {
                pushNum++;
            }
        }

        // Secondary weapons add to the count only while the secondary slot is unlocked for the
        // player.
        if (GameDataManager.Instance.SecondaryIsUnlock)
        {
            for (int i = 0; i < WeaponManager.Instance.SecondaryWeapons.Count; i++)
            {
                JsonData item = (JsonData)WeaponManager.Instance.SecondaryWeapons[i];
                string id = item["ID"].ToString();
                if (item["Unlock"].ToString().Equals("true") && EnoughLevelUp(id))
                {
                    pushNum++;
                }
            }
        }
    }

    /// <summary>
    /// Fills numbered placeholders. For each index i it finds the first "{i}" and replaces those
    /// three characters with datas[i]. Example: "Watch {0}/{1}" with ["2","5"] becomes "Watch 2/5".
    /// A placeholder that is absent is skipped, and a repeated one is filled only at its first
    /// place. The cut is always three characters long, so it handles single-digit indexes.
    /// </summary>
    private string FormatStr(string str, string[] datas)
    {
        for (int i = 0; i < datas.Length; i++)
        {
            int pos = str.IndexOf("{" + i + "}");
            if (pos != -1)
            {
                // Splices around the match: the text before pos, then the value, then everything
                // after the three-character placeholder.
                str = str.Substring(0, pos) + datas[i] + str.Substring(pos + 3);
            }
        }
        return str;
    }

    #region 类型 SlotLimit 0--main 1--pistol 2--secondary
    /// <summary>
    /// Fills the pooled list for one category: 0 is main, 1 is pistol, 2 is secondary. It picks the
    /// list and the equipped id, or the trial id when a trial of this category is in use. It then
    /// sorts the entries by unlock level, writes each item's look and click handler, marks the
    /// equipped item and scrolls it into view. Any other SlotLimit leaves data as an empty list, so
    /// every item ends up hidden.
    /// </summary>
    public void initScrollView(int SlotLimit)
    {                
        // Stored so that later handlers know which equipped-weapon field to write: MainWeaponId,
        // PistolId or SecondaryWeaponId.
        CurSelectGunStyle = SlotLimit;
        ArrayList data = new ArrayList();

        string curSelectWeaponId = "";
        //按枪类型获取数据
        if (SlotLimit == 0)
        {
            data = WeaponManager.Instance.MainWeapons;
            curSelectWeaponId = GameDataManager.Instance.MainWeaponId.ToString();
            // The trial id replaces the equipped id only when all three hold: a trial is allowed,
            // it belongs to this category, and it is in use.
            if(WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == SlotLimit && WeaponManager.Instance.UseTryWeapon)
            {
                curSelectWeaponId = WeaponManager.Instance.TryWeaponId;
            }
        }
        else if (SlotLimit == 1)
        {
            data = WeaponManager.Instance.Pistols;
             curSelectWeaponId = GameDataManager.Instance.PistolId.ToString();  
            if(WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == SlotLimit && WeaponManager.Instance.UseTryWeapon)
            {
                curSelectWeaponId = WeaponManager.Instance.TryWeaponId;
            }
        }
        else if (SlotLimit == 2)
        {
            data = WeaponManager.Instance.SecondaryWeapons;
            curSelectWeaponId = GameDataManager.Instance.SecondaryWeaponId.ToString();  
            if(WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == SlotLimit && WeaponManager.Instance.UseTryWeapon)
            {
                curSelectWeaponId = WeaponManager.Instance.TryWeaponId;
            }
        }

        // data starts as an empty list, so this branch is reached only when the chosen
        // WeaponManager list is itself null.
        if(data == null)
        {
            Debug.Log("err");
            return;
        }

        // Sorting sets the display order. Item i below shows sorted entry i, and its click handler
        // captures that same index.
        data = SortDatasForUnlockLevel(data);

        //循环设置每个控件的数据
        for (int i = 0; i < rect.content.childCount; i++)
        {
            GameObject nobj = rect.content.GetChild(i).gameObject;

            // Each pooled item is reset first. It is hidden and stripped of the previous fill's
            // click listeners, so repeated calls do not stack handlers, and items beyond the
            // category's count stay hidden.
            nobj.SetActive(false);
            nobj.GetComponent<Button>().onClick.RemoveAllListeners();

            //如果有数据才显示控件
            if (i < data.Count)
            {
                nobj.SetActive(true);

                // Each shown entry must carry ID, Unlock, LV, Name and CNName. Each unlock-type
                // branch below also reads its own fields: UnlockLevel, Diamond or Coins,
                // UnlockADTimes, CurAdTimes, UnlockDesc and UnlockDescCN.
                JsonData dataItem = (JsonData)data[i];

                Debug.Log("data:" + dataItem.ToJson());

                string id = dataItem["ID"].ToString();

                //关闭所有状态组
                for (int cnt = 0; cnt < nobj.transform.childCount; cnt++)
                {
                    // Every direct child of the item starts inactive. The code below re-enables
                    // only the groups that fit the weapon's state, so any child not named here
                    // stays hidden.
                    nobj.transform.GetChild(cnt).gameObject.SetActive(false);
                }
                //写入文本     设置枪械
                bool unlocked = dataItem["Unlock"].ToString().Equals("true");
                //打开背景组
                nobj.transform.Find("ImgBG").gameObject.SetActive(true);
                //打开改项显示组
                nobj.transform.Find("GunInfo").gameObject.SetActive(true);

                string gradeImagePath = "";
                string gradeName = "";
                //枪资源文件
                string gunImagePath = "uiassets/weapons/" + id;
                //外描边
                string gunOutlinePath = "uiassets/weapons/" + id + "_OutLine";
                // Both tints are assigned in every grade branch below. C# definite assignment
                // requires that before the colors are used.
                Color aniColor;
                Color gunOutColor;
                // Grade picks the label text, the grade icon and two tints. Rare and Epic are
                // matched by exact text; anything else, including a missing Grade, falls to the
                // last branch. Only the English language setting uses the plain icon path, and
                // every other setting appends _CN to it.
                if (dataItem.ContainsKey("Grade") && dataItem["Grade"].ToString().Equals("Rare"))
                {
                    gradeName = LanguageManager.Instance.GetStringForId("1009");
                    gradeImagePath = "uiassets/weaponlistpanelnew/icon16";
                    gradeImagePath = GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH ? gradeImagePath : gradeImagePath + "_CN";
                    aniColor = new Color(132f / 255f, 213 / 255f, 245f / 255f);
                    gunOutColor = new Color(141f / 255f, 254 / 255f, 1f);
                }
                else if (dataItem.ContainsKey("Grade") && dataItem["Grade"].ToString().Equals("Epic"))
                {
                    gradeName = LanguageManager.Instance.GetStringForId("1010");
                    gradeImagePath = "uiassets/weaponlistpanelnew/icon05";
                            gradeImagePath = GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH ? gradeImagePath : gradeImagePath + "_CN";
                    aniColor = new Color(164f / 255f, 108 / 255f, 181 / 255f);
                    gunOutColor = new Color(245f / 255f, 217f / 255f, 254 / 255f);
                }
                else
                {
                    gradeName = LanguageManager.Instance.GetStringForId("1011");
                    gradeImagePath = "uiassets/weaponlistpanelnew/icon07";
                            gradeImagePath = GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH ? gradeImagePath : gradeImagePath + "_CN";
                    aniColor = new Color(64f / 255f, 167 / 255f, 81 / 255f);
                    gunOutColor = new Color(110 / 255f, 246 / 255f, 73 / 255f);
                }
                // Resources.Load returns null for a missing path and the as-cast keeps that null.
                // A missing sprite therefore leaves the Image without a sprite rather than
                // throwing.
                nobj.transform.Find("GunInfo/Grade").GetComponent<Image>().sprite = Resources.Load(gradeImagePath, typeof(Sprite)) as Sprite;


                nobj.transform.Find("GunInfo/Grade/Text").GetComponent<Text>().text = gradeName;
                // Gun art and outline are loaded by weapon ID from uiassets/weapons, so each
                // weapon needs sprites named <ID> and <ID>_OutLine there.
                nobj.transform.Find("GunInfo/GunBg/Gun").GetComponent<Image>().sprite = Resources.Load(gunImagePath, typeof(Sprite)) as Sprite;
                nobj.transform.Find("GunInfo/GunBg/GunOutLine").GetComponent<Image>().sprite = Resources.Load(gunOutlinePath, typeof(Sprite)) as Sprite;

                // AniGunBg carries both the grade tint and the Animation that is played further
                // down to mark the equipped item.
                nobj.transform.Find("GunInfo/AniGunBg").GetComponent<Image>().color = aniColor;
                nobj.transform.Find("GunInfo/GunBg/GunOutLine").GetComponent<Image>().color = gunOutColor;


                // The equipped badge image follows the same LanguageSelect == ENGLISH rule as the
                // grade icons.
                string yizhuangbeiPath = GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH ? "uiassets/weaponlistpanelnew/yizhuangbei" : "uiassets/weaponlistpanelnew/yizhuangbei_CN";
                nobj.transform.Find("ImgEquipped").GetComponent<Image>().sprite = Resources.Load(yizhuangbeiPath, typeof(Sprite)) as Sprite;

                //设置数据   先根据解锁状态判断数据内容
                int level = int.Parse(dataItem["LV"].ToString());
                //显示星星
                nobj.transform.Find("GunInfo/Stars").gameObject.SetActive(true);
                //关闭所有状态组
                for (int stcnt = 0; stcnt < nobj.transform.Find("GunInfo/Stars").childCount; stcnt++)
                {
                    // All star children are turned off before the thresholds below switch some
                    // back on, so a lower level also clears stars left from a previous fill.
                    nobj.transform.Find("GunInfo/Stars").GetChild(stcnt).gameObject.SetActive(false);
                }


                // The trial check comes before ownership. A trial weapon shows GroupTrial even if
                // its record is also unlocked.
                bool isTry = id.Equals(WeaponManager.Instance.TryWeaponId);


                bool canUnlock = false;
                if (isTry)
                {

                    // A trial weapon is presented at level 100, which lights all five stars below
                    // and shows 100 in its level text.
                    level = 100;
                    nobj.transform.Find("ImgTrialNow").gameObject.SetActive(true);
                    nobj.transform.Find("GroupTrial").gameObject.SetActive(true);
                    // The zero value of LanguageSelect reads the CNName field, and any other value
                    // reads Name. The same rule picks the other CN-suffixed fields throughout this
                    // class.
                    nobj.transform.Find("GroupTrial/Name").gameObject.GetComponent<Text>().text = GameDataManager.Instance.LanguageSelect == 0 ? dataItem["CNName"].ToString() : dataItem["Name"].ToString() ;
                    // Level text is the localized prefix for id 1012 followed by the number, which
                    // is 100 for a trial.
                    nobj.transform.Find("GroupTrial/Level").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1012") + level;
                    nobj.transform.Find("GroupTrial/CanTry").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1014");
                    nobj.transform.Find("GroupTrial/ImgMaxLevelFreeTrial/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1044");

                    //当前枪械枪械并且可以试玩 显示标签
                    if (WeaponManager.Instance.CanTryWeapon)
                    {
                        // The ImgCanTrial tag and the second CanTry text appear only once the
                        // trial is allowed. Before that, the item keeps the text for id 1014.
                        nobj.transform.Find("ImgCanTrial").gameObject.SetActive(true);
                        nobj.transform.Find("GroupTrial/CanTry").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1015");
                    }
                }
                else if (unlocked)
                {
                    // Owned branch: the locked group is hidden explicitly, and the item shows
                    // name, level and power.
                    nobj.transform.Find("GroupNoUnlocked").gameObject.SetActive(false);
                    nobj.transform.Find("GroupOwnedInfo").gameObject.SetActive(true);
                    nobj.transform.Find("GroupOwnedInfo/Name").gameObject.GetComponent<Text>().text = GameDataManager.Instance.LanguageSelect == 0 ? dataItem["CNName"].ToString() : dataItem["Name"].ToString() ;
                    nobj.transform.Find("GroupOwnedInfo/Level").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1012") + level;
                    // Power comes from WeaponManager.GetPower, the same value the GroupTwo pane
                    // shows for this weapon.
                    nobj.transform.Find("GroupOwnedInfo/HaveText").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1094") + WeaponManager.Instance.GetPower(id);

                }
                else
                {
                    // 关闭星星
                    nobj.transform.Find("GunInfo/Stars").gameObject.SetActive(false);

                    // Locked weapons hide the stars. UnlockType decides the content: LoginReward
                    // shows a description, LevelAndMoney shows level and price and may allow the
                    // can-unlock view, and ADTimes shows progress text. A missing type only writes
                    // a log, and the flags at the end still decide which parts of GroupNoUnlocked
                    // show.
                    if (dataItem.ContainsKey("UnlockType"))    //未解锁
                    {
                        nobj.transform.Find("GroupNoUnlocked/Name").gameObject.GetComponent<Text>().text =  GameDataManager.Instance.LanguageSelect == 0 ? dataItem["CNName"].ToString() : dataItem["Name"].ToString() ;
                        nobj.transform.Find("GroupNoUnlocked/TobeUnlock/Tip").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1089");
                        nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo").gameObject.SetActive(false);
                        nobj.transform.Find("GroupNoUnlocked/TobeUnlock/Text").gameObject.SetActive(true);
                        string unlockType = dataItem["UnlockType"].ToString();
                        if (unlockType.Equals("LoginReward"))
                        {
                            string unlockDesc = GameDataManager.Instance.LanguageSelect == 0 ? dataItem["UnlockDescCN"].ToString()  : dataItem["UnlockDesc"].ToString() ;
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/SignImg").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/lock", typeof(Sprite)) as Sprite;
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/Text").GetComponent<Text>().text = unlockDesc;
                        }
                        else if (unlockType.Equals("LevelAndMoney"))
                        {
                            // LevelAndMoney swaps the plain text line for the price row. The
                            // weapon counts as unlockable only when the player's level reaches
                            // UnlockLevel and the balance covers the price. Diamond is checked
                            // before Coins, so a record with both is priced in diamonds. Example:
                            // UnlockLevel 8 and Coins 500, with the player at level 9 holding 400
                            // coins, gives canUnlock false.
                            int unlockLevel = int.Parse( dataItem["UnlockLevel"].ToString() );
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo").gameObject.SetActive(true);
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/Text").gameObject.SetActive(false);
                            
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1016") + dataItem["UnlockLevel"];
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1016") + dataItem["UnlockLevel"];
                            nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/Info").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1016") + dataItem["UnlockLevel"];
                            nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/CanUnlockText").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1093");
                            if (dataItem.ContainsKey("Diamond"))
                            {
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/SignImg").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/lock", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo/MoneySign").GetComponent<Image>().sprite = Resources.Load("uiassets/main/dimond_icon", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo/Num").GetComponent<Text>().text = dataItem["Diamond"].ToString();
                                nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/MoneySign").GetComponent<Image>().sprite = Resources.Load("uiassets/main/dimond_icon", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/Num").GetComponent<Text>().text = dataItem["Diamond"].ToString();

                                // Level and balance must both pass. If either falls short, the
                                // item keeps the locked view with the price.
                                canUnlock = unlockLevel <= GameDataManager.Instance.Level && int.Parse(dataItem["Diamond"].ToString()) <= GameDataManager.Instance.Diamond;
                            }
                            else if (dataItem.ContainsKey("Coins"))
                            {
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/SignImg").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/lock", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo/MoneySign").GetComponent<Image>().sprite = Resources.Load("uiassets/main/coin_icon", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo/Num").GetComponent<Text>().text = dataItem["Coins"].ToString();
                                nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/MoneySign").GetComponent<Image>().sprite = Resources.Load("uiassets/main/coin_icon", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/Num").GetComponent<Text>().text = dataItem["Coins"].ToString();

                                canUnlock = unlockLevel <= GameDataManager.Instance.Level && int.Parse(dataItem["Coins"].ToString()) <= GameDataManager.Instance.Coins;
                            }
                        }
                        else if (unlockType.Equals("ADTimes"))
                        {
                            // ADTimes: FormatStr fills the description's {0} with the current
                            // watch count and {1} with the required count. The result follows the
                            // unlock-level text. Example: CurAdTimes 1, UnlockADTimes 3 and
                            // "Watched {0}/{1}" give "Watched 1/3".
                            string unlockDesc = GameDataManager.Instance.LanguageSelect == 0 ? dataItem["UnlockDescCN"].ToString()  : dataItem["UnlockDesc"].ToString() ;

                            string unlockTimes = dataItem["UnlockADTimes"].ToString();
                            string curADTimes = dataItem["CurAdTimes"].ToString();
                            string[] times = new string[2] { curADTimes, unlockTimes };

                            string temp = FormatStr(unlockDesc, times);

                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/SignImg").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/lock", typeof(Sprite)) as Sprite;
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1016") + dataItem["UnlockLevel"] + "      " + temp;
                        }
                    }
                    else
                    {
                        Debug.Log("unlockType null ");
                    }


                    
                    // canUnlock is set only by the LevelAndMoney branch. Login-reward and video
                    // items therefore always show TobeUnlock and never CanUnlockInfo.
                    nobj.transform.Find("GroupNoUnlocked/TobeUnlock").gameObject.SetActive(!canUnlock);
                    // unlocked is false in this branch, so this line always turns GroupNoUnlocked
                    // on.
                    nobj.transform.Find("GroupNoUnlocked").gameObject.SetActive(!unlocked);
                    nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo").gameObject.SetActive(canUnlock);
                }


                //星星
                nobj.transform.Find("GunInfo/Stars").GetChild(0).gameObject.SetActive(level > 0);
                // Star thresholds: star 1 lights above level 0, star 2 above 5, then above 15, 30
                // and 60. Example: level 20 lights three stars and level 61 lights all five. Stars
                // must have at least five children. For a locked weapon the stars are set here,
                // but their parent was hidden above.
                nobj.transform.Find("GunInfo/Stars").GetChild(1).gameObject.SetActive(level > 5);
                nobj.transform.Find("GunInfo/Stars").GetChild(2).gameObject.SetActive(level > 15);
                nobj.transform.Find("GunInfo/Stars").GetChild(3).gameObject.SetActive(level > 30);
                nobj.transform.Find("GunInfo/Stars").GetChild(4).gameObject.SetActive(level > 60);

                //使用标签
                bool isUsed = dataItem["ID"].ToString().Equals(curSelectWeaponId);
                // An item gets the used, selected and equipped marks together when its ID equals
                // the id chosen at the top, which is the equipped weapon or the trial. IDs are
                // compared as strings.
                nobj.transform.Find("ImgUsed").gameObject.SetActive(isUsed);
                //选中标签
                nobj.transform.Find("ImgSelected").gameObject.SetActive(isUsed);
                //装备标签
                nobj.transform.Find("ImgEquipped").gameObject.SetActive(isUsed);
                // Only the matching item's background animation starts, and its index becomes
                // CurSelectItemIndex. With no match, the index keeps its previous value, and that
                // value still drives the scroll below.
                if (isUsed)
                {
                    nobj.transform.Find("GunInfo/AniGunBg").GetComponent<Animation>().Play();
                    CurSelectItemIndex = i;
                }

                // The level-up badge needs both ownership and an affordable next level according
                // to EnoughLevelUp.
                if (unlocked && EnoughLevelUp(id))
                {
                    nobj.transform.Find("ImgLvUp").gameObject.SetActive(true);
                }
                else
                {
                    nobj.transform.Find("ImgLvUp").gameObject.SetActive(false);
                }
                
                // The for-loop variable i is a single variable for the whole loop, so the lambda
                // would otherwise see its final value; the copy pins this item's index. id is
                // declared inside the loop body and is already distinct per item.
                int tempi = i;
                nobj.GetComponent<Button>().onClick.AddListener(() => { ButtonItemClick(tempi, id); });
            }
        }

        // isBattleUpLV is a one-shot request. It is cleared first, then the selected item is
        // clicked as if by the player, which opens GroupTwo for it.
        if(GameDataManager.Instance.isBattleUpLV)
        {
            GameDataManager.Instance.isBattleUpLV = false;
            ButtonItemClick(CurSelectItemIndex, curSelectWeaponId);
        }

        // Scroll target: the grid is treated as two columns, so the row is floor(index / 2), and
        // each row costs the item height plus the vertical spacing. Example: index 5, height 200
        // and spacing 20 give 2 × 220 = 440. GetChild(0) needs at least one pooled item.
        float scrollTargetY = Mathf.Floor(CurSelectItemIndex/2f) * (rect.content.GetChild(0).GetComponent<RectTransform>().rect.height + rect.content.GetComponent<GridLayoutGroup>().spacing.y);

        // Upper bound for the scroll. childCount / 2 uses integer division in the spacing term.
        // Example: 10 items, height 200 and spacing 20 give 200 × 10 / 2 = 1000, plus 4 × 20 = 80,
        // for 1080.
        float maxScrollY = rect.content.GetChild(0).GetComponent<RectTransform>().rect.height * rect.content.childCount / 2 + (rect.content.childCount / 2 - 1) * rect.content.GetComponent<GridLayoutGroup>().spacing.y;
            
        if(scrollTargetY > maxScrollY)
        {
            scrollTargetY = maxScrollY;
        }
        // DOTween moves the content's anchored Y to the target over 0.1 seconds instead of jumping
        // there.
        rect.content.DOAnchorPosY(scrollTargetY, 0.1f);
    }
    #endregion

    /// <summary>
    /// Orders entries by unlock level inside the list it is given and returns that same list.
    /// LevelAndMoney entries use their UnlockLevel as the key; every other type, and entries
    /// without UnlockType, use 9999, which puts them after the levelled ones. Keys swap only when
    /// strictly greater, so equal keys keep their original order. Example: keys 9999, 10, 5 become
    /// 5, 10, 9999.
    /// </summary>
    private ArrayList SortDatasForUnlockLevel(ArrayList data)
    {
        int[] sortKeys = new int[data.Count];
        for (int i = 0; i < data.Count; i++)
        {
            JsonData item = (JsonData)data[i];
            if (item.ContainsKey("UnlockType"))
            {
                if(item["UnlockType"].ToString().Equals("LevelAndMoney"))
                {
                    sortKeys[i] = int.Parse( item["UnlockLevel"].ToString() );
                }
                else
                {
                    sortKeys[i] = 9999;
                }
            }
            else
            {
                sortKeys[i] = 9999;
            }
        }

        for (int i = 0; i < sortKeys.Length; i++)
        {
            Debug.Log("排序前:" + sortKeys[i]);
        }

        //冒泡算法
        for (int i = 0; i < sortKeys.Length - 1; i++)
        {
            // Each outer pass bubbles the largest remaining key to the end. The inner bound
            // shrinks by one per pass because the last i places are already final.
            for (int j = 0; j < sortKeys.Length - i - 1; j++)
            {
                //当前一个位置的数，比后一个位置的数大，交换 
                if (sortKeys[j] > sortKeys[j + 1])
                {
                    int temp = sortKeys[j];
                    sortKeys[j] = sortKeys[j + 1];
                    sortKeys[j + 1] = temp;

                    // The data entries are swapped together with the keys so that sortKeys[k]
                    // always belongs to data[k].
                    object jsonObject = data[j];
                    data[j] = data[j + 1];
                    data[j + 1] = jsonObject;
                }
            }
        }

        for (int i = 0; i < sortKeys.Length; i++)
        {
            Debug.Log("排序后:" + sortKeys[i]);
        }

        return data;
    }

    #region 刷新改枪模块 :升级标签
    /// <summary>
    /// Re-evaluates only the level-up badge for the current category, pairing entry i of its
    /// WeaponManager list with pooled item i. The list is read as it is, without sorting it again.
    /// Any CurSelectGunStyle outside 0 to 2 leaves an empty list and changes nothing.
    /// </summary>
    void RefreshLevelUpIcon()
    {
        ArrayList data = new ArrayList();

        //按枪类型获取数据
        if (CurSelectGunStyle == 0)
        {
            data = WeaponManager.Instance.MainWeapons;
        }
        else if (CurSelectGunStyle == 1)
        {
            data = WeaponManager.Instance.Pistols;
        }
        else if (CurSelectGunStyle == 2)
        {
            data = WeaponManager.Instance.SecondaryWeapons;
        }

        if (data == null)
        {
            Debug.Log("err");
            return;
        }

        //循环设置每个控件的数据
        for (int i = 0; i < data.Count; i++)
        {
            // GetChild(i) needs at least as many pooled items as entries, which the pool size from
            // Awake provides.
            Transform tran = rect.content.GetChild(i);
            JsonData dataItem = (JsonData)data[i];
            string id = dataItem["ID"].ToString();
            //检查并打开升级标签
            if (dataItem["Unlock"].ToString().Equals("true") && EnoughLevelUp(id))
            {
                tran.Find("ImgLvUp").gameObject.SetActive(true);
            }
            else
            {
                tran.Find("ImgLvUp").gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 检查缓冲区的枪械是否可以升级
    /// <summary>
    /// Reports whether the weapon's next level is affordable now. It reads the current LV and looks
    /// up the cost stored under that same level number, so the entry for level N holds the price of
    /// going from N to N+1. Level 100 or more returns false, and so does the trial weapon. Example:
    /// LV 12, entry "12" costing 300 coins, and 350 coins held returns true.
    /// </summary>
    public bool EnoughLevelUp(string weaponId)
    {
         //获取枪械数据
        JsonData gunData = WeaponManager.Instance.allWeaponsDic[weaponId];

        Dictionary<string, JsonData> gunLvLs = WeaponManager.Instance.allWeaponLvDataDic[weaponId];

        //获取武器ID
        int curLvl = int.Parse(gunData["LV"].ToString());
        Debug.Log("enoughLevel");

        //等级已经满了
        if(curLvl >= 100)
        {
            // Level 100 is the cap. The level table is not read in this case, so no entry is
            // needed above 100.
            return false;
        }

        // The trial weapon is never offered as an upgrade, whatever its level or the player's
        // balance.
        if(weaponId.Equals(WeaponManager.Instance.TryWeaponId))
        {
            return false;
        }

        //获取下级数值
        JsonData curLvData = gunLvLs[curLvl.ToString()];

        // gunLvLs is a Dictionary, so the lookup above throws KeyNotFoundException if the table
        // lacks the current level. A Diamond cost takes priority over Coins, and an entry with
        // neither returns false.
        if(curLvData.ContainsKey("Diamond"))
        {
            return GameDataManager.Instance.Diamond >= int.Parse(curLvData["Diamond"].ToString());
        }
        else if (curLvData.ContainsKey("Coins"))
        {
            Debug.Log("coins:"+curLvData["Coins"].ToJson());
            Debug.Log("GameDataManager.Instance.Coins:"+GameDataManager.Instance.Coins);
            return GameDataManager.Instance.Coins >= int.Parse(curLvData["Coins"].ToString());
        }
        return false;
    }
    #endregion

    #region  刷新listview子项   可选刷新背景类型
    /// <summary>
    /// Redraws the single pooled item at CurSelectItemIndex from the record of CurSelectGunId after
    /// an upgrade, unlock or ad reward. Both fields must already refer to the same weapon, which
    /// ButtonItemClick and RefreshGroupTwoView arrange. It repeats the list fill for one item but
    /// keeps the tints, the badge sprite and the trial level set by initScrollView. With Unlock
    /// set, it also equips the weapon for the current category.
    /// </summary>
    public void RefreshScrollViewItem(bool Unlock = false)
    {
        Debug.Log("RefreshScrollViewItem");

        //获取枪械数据
        JsonData gunData = WeaponManager.Instance.allWeaponsDic[CurSelectGunId];

        //主要显示项
        Transform nobj =  rect.content.GetChild(CurSelectItemIndex);

        // The item is chosen by position, not by ID, so it must still be at the index it had when
        // it was clicked.
        string weaponId = CurSelectGunId;

        // Ownership is read as text; only "true" counts.
        bool unlocked = gunData["Unlock"].ToString().Equals("true");

                //检查并打开升级标签
                if (unlocked && EnoughLevelUp(weaponId))
                {
                    nobj.transform.Find("ImgLvUp").gameObject.SetActive(true);
                }
                else
                {
                    nobj.transform.Find("ImgLvUp").gameObject.SetActive(false);
                }

                string gradeImagePath = "";
                string gradeName = "";
                //枪资源文件
                string gunImagePath = "uiassets/weapons/" + weaponId;
                //外描边
                string gunOutlinePath = "uiassets/weapons/" + weaponId + "_OutLine";
                // Same grade choice as the list fill, but only the icon and the label are updated
                // here.
                if (gunData.ContainsKey("Grade") && gunData["Grade"].ToString().Equals("Rare"))
                {
                    gradeName = LanguageManager.Instance.GetStringForId("1009");
                    gradeImagePath = "uiassets/weaponlistpanelnew/icon16";
                    gradeImagePath = GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH ? gradeImagePath : gradeImagePath + "_CN";
                    
                }
                else if (gunData.ContainsKey("Grade") && gunData["Grade"].ToString().Equals("Epic"))
                {
                    gradeName = LanguageManager.Instance.GetStringForId("1010");
                    gradeImagePath = "uiassets/weaponlistpanelnew/icon05";
                            gradeImagePath = GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH ? gradeImagePath : gradeImagePath + "_CN";
                }
                else
                {
                    gradeName = LanguageManager.Instance.GetStringForId("1011");
                    gradeImagePath = "uiassets/weaponlistpanelnew/icon07";
                            gradeImagePath = GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH ? gradeImagePath : gradeImagePath + "_CN";
                }
                //打开背景组
                nobj.transform.Find("ImgBG").gameObject.SetActive(true);
                //打开改项显示组
                nobj.transform.Find("GunInfo").gameObject.SetActive(true);
                nobj.transform.Find("GunInfo/Grade").gameObject.GetComponent<Image>().sprite = Resources.Load(gradeImagePath, typeof(Sprite)) as Sprite;
                nobj.transform.Find("GunInfo/Grade/Text").gameObject.GetComponent<Text>().text = gradeName;
                nobj.transform.Find("GunInfo/GunBg/Gun").GetComponent<Image>().sprite = Resources.Load(gunImagePath, typeof(Sprite)) as Sprite;
                nobj.transform.Find("GunInfo/GunBg/GunOutLine").GetComponent<Image>().sprite = Resources.Load(gunOutlinePath, typeof(Sprite)) as Sprite;

                //设置数据   先根据解锁状态判断数据内容
                int level = int.Parse(gunData["LV"].ToString());
                //显示星星
                nobj.transform.Find("GunInfo/Stars").gameObject.SetActive(true);
                //关闭所有状态组
                for (int stcnt = 0; stcnt < nobj.transform.Find("GunInfo/Stars").childCount; stcnt++)
                {
                    nobj.transform.Find("GunInfo/Stars").GetChild(stcnt).gameObject.SetActive(false);
                }

                //星星
                nobj.transform.Find("GunInfo/Stars").GetChild(0).gameObject.SetActive(level > 0);
                // Same star thresholds as the list fill. level here is the stored LV, with no
                // level-100 override for a trial weapon.
                nobj.transform.Find("GunInfo/Stars").GetChild(1).gameObject.SetActive(level > 5);
                nobj.transform.Find("GunInfo/Stars").GetChild(2).gameObject.SetActive(level > 15);
                nobj.transform.Find("GunInfo/Stars").GetChild(3).gameObject.SetActive(level > 30);
                nobj.transform.Find("GunInfo/Stars").GetChild(4).gameObject.SetActive(level > 60);


                // The trial check again comes before ownership, just as in the list fill.
                bool isTry = weaponId.Equals(WeaponManager.Instance.TryWeaponId);

                bool canUnlock = false;
                if (isTry)
                {
                    nobj.transform.Find("ImgTrialNow").gameObject.SetActive(true);
                    nobj.transform.Find("GroupTrial").gameObject.SetActive(true);
                    nobj.transform.Find("GroupTrial/Name").gameObject.GetComponent<Text>().text = GameDataManager.Instance.LanguageSelect == 0 ? gunData["CNName"].ToString() : gunData["Name"].ToString() ;
                    nobj.transform.Find("GroupTrial/Level").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1012") + level;
                    nobj.transform.Find("GroupTrial/CanTry").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1014");
                    nobj.transform.Find("GroupTrial/ImgMaxLevelFreeTrial/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1044");

                    //当前枪械枪械并且可以试玩 显示标签
                    if (WeaponManager.Instance.CanTryWeapon)
                    {
                        nobj.transform.Find("ImgCanTrial").gameObject.SetActive(true);
                        nobj.transform.Find("GroupTrial/CanTry").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1015");
                    }
                }
                else if (unlocked)
                {
                    nobj.transform.Find("GroupNoUnlocked").gameObject.SetActive(false);
                    nobj.transform.Find("GroupOwnedInfo").gameObject.SetActive(true);
                    nobj.transform.Find("GroupOwnedInfo/Name").gameObject.GetComponent<Text>().text = GameDataManager.Instance.LanguageSelect == 0 ? gunData["CNName"].ToString() : gunData["Name"].ToString();
                    nobj.transform.Find("GroupOwnedInfo/Level").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1012") + level;
                    nobj.transform.Find("GroupOwnedInfo/HaveText").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1094") + WeaponManager.Instance.GetPower(weaponId);
                }
                else
                {
                    // 关闭星星
                    nobj.transform.Find("GunInfo/Stars").gameObject.SetActive(false);

                    // Same unlock-type rules as the list fill, and canUnlock again comes only from
                    // the LevelAndMoney branch.
                    if (gunData.ContainsKey("UnlockType"))    //未解锁
                    {
                        nobj.transform.Find("GroupNoUnlocked/Name").gameObject.GetComponent<Text>().text =  GameDataManager.Instance.LanguageSelect == 0 ? gunData["CNName"].ToString() : gunData["Name"].ToString();
                        nobj.transform.Find("GroupNoUnlocked/TobeUnlock/Tip").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1089");
                        nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo").gameObject.SetActive(false);

                        string unlockType = gunData["UnlockType"].ToString();
                        if (unlockType.Equals("LoginReward"))
                        {
                            string unlockDesc = GameDataManager.Instance.LanguageSelect == 0 ? gunData["UnlockDescCN"].ToString()  : gunData["UnlockDesc"].ToString() ;
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/SignImg").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/lock", typeof(Sprite)) as Sprite;
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/Text").GetComponent<Text>().text = unlockDesc;
                        }
                        else if (unlockType.Equals("LevelAndMoney"))
                        {
                            int unlockLevel = int.Parse( gunData["UnlockLevel"].ToString() );
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo").gameObject.SetActive(true);
                            
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1016") + gunData["UnlockLevel"];
                            nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/Info").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1016") + gunData["UnlockLevel"];
                            nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/CanUnlockText").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1093");
                            
                            if (gunData.ContainsKey("Diamond"))
                            {
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/SignImg").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/lock", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo/MoneySign").GetComponent<Image>().sprite = Resources.Load("uiassets/main/dimond_icon", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo/Num").GetComponent<Text>().text = gunData["Diamond"].ToString();
                                nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/MoneySign").GetComponent<Image>().sprite = Resources.Load("uiassets/main/dimond_icon", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/Num").GetComponent<Text>().text = gunData["Diamond"].ToString();

                                canUnlock = unlockLevel <= GameDataManager.Instance.Level && int.Parse(gunData["Diamond"].ToString()) <= GameDataManager.Instance.Diamond;
                            }
                            else if (gunData.ContainsKey("Coins"))
                            {
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/SignImg").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/lock", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo/MoneySign").GetComponent<Image>().sprite = Resources.Load("uiassets/main/coin_icon", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/TobeUnlock/MoneyInfo/Num").GetComponent<Text>().text = gunData["Coins"].ToString();
                                nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/MoneySign").GetComponent<Image>().sprite = Resources.Load("uiassets/main/coin_icon", typeof(Sprite)) as Sprite;
                                nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo/Num").GetComponent<Text>().text = gunData["Coins"].ToString();

                                canUnlock = unlockLevel <= GameDataManager.Instance.Level && int.Parse(gunData["Coins"].ToString()) <= GameDataManager.Instance.Coins;
                            }
                        }
                        else if (unlockType.Equals("ADTimes"))
                        {
                            string unlockDesc = GameDataManager.Instance.LanguageSelect == 0 ? gunData["UnlockDescCN"].ToString()  : gunData["UnlockDesc"].ToString() ;

                            string unlockTimes = gunData["UnlockADTimes"].ToString();
                            string curADTimes = gunData["CurAdTimes"].ToString();
                            string[] times = new string[2] { curADTimes, unlockTimes };

                            Debug.Log("RefreshScrollViewItem curAdTimes:"+curADTimes);
                            // {0} gets the current ad count, which PanelVideoResult case 8 raises
                            // just before calling this method.
                            string temp = FormatStr(unlockDesc, times);

                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/SignImg").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/lock", typeof(Sprite)) as Sprite;
                            nobj.transform.Find("GroupNoUnlocked/TobeUnlock/Text").GetComponent<Text>().text =  LanguageManager.Instance.GetStringForId("1016") + gunData["UnlockLevel"] + "      " + temp;
                        }
                    }
                    else
                    {
                        Debug.Log("unlockType null ");
                    }

                    nobj.transform.Find("GroupNoUnlocked/TobeUnlock").gameObject.SetActive(!canUnlock);
                    nobj.transform.Find("GroupNoUnlocked").gameObject.SetActive(!unlocked);
                    nobj.transform.Find("GroupNoUnlocked/CanUnlockInfo").gameObject.SetActive(canUnlock);
                }


        // The unlock handlers pass true. Every item loses its used and equipped marks and its
        // animation, the weapon becomes the equipped id for the current category, this item gets
        // the marks back, and the slot button shows the new gun.
        if (Unlock)
        {
            for (int j = 0; j < rect.content.childCount; j++)
            {
                rect.content.GetChild(j).Find("ImgUsed").gameObject.SetActive(false);
                rect.content.GetChild(j).Find("ImgEquipped").gameObject.SetActive(false);
                rect.content.GetChild(j).Find("GunInfo/AniGunBg").GetComponent<Animation>().Stop();
            }
            // CurSelectGunStyle from the last initScrollView picks which equipped field changes. A
            // value outside 0 to 2 changes no field but still marks the item.
            if (CurSelectGunStyle == 0)
            {
                GameDataManager.Instance.MainWeaponId = CurSelectGunId;
            }
            else if (CurSelectGunStyle == 1)
            {
                GameDataManager.Instance.PistolId = CurSelectGunId;
            }
            else if (CurSelectGunStyle == 2)
            {
                GameDataManager.Instance.SecondaryWeaponId = CurSelectGunId;
            }
            nobj.transform.Find("ImgUsed").gameObject.SetActive(true);
            nobj.transform.Find("ImgEquipped").gameObject.SetActive(true);
            nobj.transform.Find("GunInfo/AniGunBg").GetComponent<Animation>().Play();

            // The SlotButtons child of the Canvas must carry the SlotButtons component for this
            // call.
            MainCanvas.transform.Find("SlotButtons").GetComponent<SlotButtons>().RefreshSlotButtonGun(CurSelectGunId);
        }
    }
    #endregion

    #region 刷新groupTwo界面
    /// <summary>
    /// Fills the GroupTwo detail pane for one weapon and records it in CurSelectGunId, which every
    /// GroupTwo button handler then uses. It draws art, grade, name, ammo, star progress,
    /// description and one row per stat in the current level entry. It then shows the action
    /// buttons for the weapon's state: trial, owned or locked. A trial weapon is shown at level
    /// 100.
    /// </summary>
    private void RefreshGroupTwoView(string weaponId)
    {
        CurSelectGunId = weaponId;

        JsonData weaponData = WeaponManager.Instance.allWeaponsDic[weaponId];

        // The level table must hold entries for the current level, the next level below 100, level
        // 100 for the bar maxima, and level 1 when a Reload row is drawn.
        Dictionary<string, JsonData> gunLvLs = WeaponManager.Instance.allWeaponLvDataDic[weaponId];

         // 枪械展示图路径
        string gunImagePath = "uiassets/weapons/" + weaponData["ID"];
        string gunOutlinePath = "uiassets/weapons/" + weaponData["ID"] + "_OutLine";

                string gradeIconPath = "";
                Color aniColor;
                Color gunOutColor;
                //稀有度颜色 先确认是否是该武器掌握的
                if (weaponData.ContainsKey("Grade") && weaponData["Grade"].Equals("Rare"))
                {
                    // Rare branch. Epic and the default follow the same pattern, and non-English
                    // settings append _CN to the icon path as in the list.
                    gradeIconPath = "uiassets/weaponlistpanelnew/icon16";
                    gradeIconPath = GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH ? gradeIconPath : gradeIconPath + "_CN";
                    aniColor = new Color(132f / 255f, 213 / 255f, 245f / 255f);
                    gunOutColor = new Color(141f / 255f, 254 / 255f, 1f);
                }
                else if (weaponData.ContainsKey("Grade") && weaponData["Grade"].Equals("Epic"))
                {
                    gradeIconPath = "uiassets/weaponlistpanelnew/icon05";
                    gradeIconPath = GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH ? gradeIconPath : gradeIconPath + "_CN";
                    aniColor = new Color(164f / 255f, 108 / 255f, 181 / 255f);
                    gunOutColor = new Color(245f / 255f, 217f / 255f, 254 / 255f);
                }
                else
                {
                    gradeIconPath = "uiassets/weaponlistpanelnew/icon07";
                    gradeIconPath = GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH ? gradeIconPath : gradeIconPath + "_CN";
                    aniColor = new Color(64f / 255f, 167 / 255f, 81 / 255f);
                    gunOutColor = new Color(110 / 255f, 246 / 255f, 73 / 255f);
                }

                // All following lookups are relative to this panel's GroupTwo child, so the pane
                // works only while that child keeps its name.
                Transform weaponGroupInfo = transform.Find("GroupTwo");
                //设置顶部拥有配件的数量
                weaponGroupInfo.Find("CoinAndDiamondGroup/DiamondGroup/TextCount").GetComponent<Text>().text = GameDataManager.Instance.Diamond.ToString();
                // Balances are read from GameDataManager on every redraw, so they reflect any
                // spend made just before the call.
                weaponGroupInfo.Find("CoinAndDiamondGroup/CoinGroup/TextCount").GetComponent<Text>().text = GameDataManager.Instance.Coins.ToString();

                weaponGroupInfo.Find("ImgFreeTrial/TextTrial").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1044");
                //多语言
                weaponGroupInfo.Find("BtnUpgrade/TextUpgrade").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1043");
                weaponGroupInfo.Find("BtnUnlock/TextUnlock").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1045");
                weaponGroupInfo.Find("BtnUnlockNow/TextUpgradeMoney").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1046");
                weaponGroupInfo.Find("GroupCantUnlock/TextUnlock").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1039");
        
        // The star-up image is chosen by the zero value of LanguageSelect, whereas the grade icons
        // test for English.
        string starUpImagePath = GameDataManager.Instance.LanguageSelect == 0 ? "uiassets/weaponinfopanelnew/icon03" : "uiassets/weaponinfopanelnew/icon04";
                 weaponGroupInfo.Find("BtnStarUp/GroupMoney/ImgStarUp").GetComponent<Image>().sprite = Resources.Load(starUpImagePath, typeof(Sprite)) as Sprite;


        //装备信息
        weaponGroupInfo.Find("ImgIconOutLine").GetComponent<Image>().sprite = Resources.Load(gunOutlinePath, typeof(Sprite)) as Sprite;
        weaponGroupInfo.Find("ImgIcon").GetComponent<Image>().sprite = Resources.Load(gunImagePath, typeof(Sprite)) as Sprite;
        weaponGroupInfo.Find("ImgGrade").GetComponent<Image>().sprite = Resources.Load(gradeIconPath, typeof(Sprite)) as Sprite;


        weaponGroupInfo.Find("TextName").GetComponent<Text>().text = GameDataManager.Instance.LanguageSelect == 0 ? weaponData["CNName"].ToString()  : weaponData["Name"].ToString() ;
        weaponGroupInfo.Find("ImgIconBG").GetComponent<Image>().color = aniColor;
        weaponGroupInfo.Find("ImgIconOutLine").GetComponent<Image>().color = gunOutColor;


                //检查此头武器是否是选中的
                bool isTry = weaponId.Equals(WeaponManager.Instance.TryWeaponId);
                bool unlocked = weaponData["Unlock"].ToString().Equals("true");


                int curLevel = int.Parse(weaponData["LV"].ToString());
                if (isTry)
                {
                    // Trial weapons use level 100 for everything below, including the lookups in
                    // the level table.
                    curLevel = 100;
                }
                weaponGroupInfo.Find("TextLevel").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1012") + curLevel;
                // Ammo comes from the current level's entry, keyed by the level number as text.
                int baseAmmo = int.Parse(gunLvLs[curLevel.ToString()]["Ammo"].ToString());
                // Level 60 previews a doubled magazine, because the next level is 61. Example: at
                // level 60 with Ammo 30 the text is "(30)+30"; at level 59 it is "(30)".
                int ammount = curLevel + 1 == 61 ? baseAmmo * 2 : baseAmmo;

                string ammoStr = ammount == baseAmmo ? "(" + baseAmmo + ")" : "(" + baseAmmo + ")+" + (ammount - baseAmmo);
                // From level 61 on, the text shows only the doubled value. Example: Ammo 30 at
                // level 70 shows "(60)".
                if (curLevel >= 61)
                {
                    ammoStr = "(" + (baseAmmo * 2) + ")";
                }
                weaponGroupInfo.Find("TextAmmo").GetComponent<Text>().text = ammoStr;

                //试用标签
                weaponGroupInfo.Find("ImgFreeTrial").gameObject.SetActive(isTry);

                //星星
                weaponGroupInfo.Find("ImgStarBG/GroupStar").GetChild(0).gameObject.SetActive(curLevel > 0);
                weaponGroupInfo.Find("ImgStarBG/GroupStar").GetChild(1).gameObject.SetActive(curLevel > 5);
                weaponGroupInfo.Find("ImgStarBG/GroupStar").GetChild(2).gameObject.SetActive(curLevel > 15);
                weaponGroupInfo.Find("ImgStarBG/GroupStar").GetChild(3).gameObject.SetActive(curLevel > 30);
                weaponGroupInfo.Find("ImgStarBG/GroupStar").GetChild(4).gameObject.SetActive(curLevel > 60);

                // The star progress bar is hidden once all five stars are lit, that is, above
                // level 60.
                weaponGroupInfo.Find("ImgStarProgressBG").gameObject.SetActive(curLevel > 60 ? false : true);

                float progressValue = 0f;
                int dis = 0;

                // Progress toward the next star within the current band. Bands end at 5, 15, 30
                // and 60, with widths 5, 10, 15 and 30, and dis is the number of levels left to
                // the band's end. Example: level 20 gives dis 10 and 1 − 10/15 ≈ 0.33; level 15
                // gives dis 0 and a full bar. Level 0 leaves both values at zero.
                if (curLevel <= 60)
                {
                    if (curLevel > 30)
                    {
                        dis = 60 - curLevel;
                        progressValue = 1f - float.Parse(dis.ToString()) / 30;
                    }
                    else if (curLevel > 15)
                    {
                        dis = 30 - curLevel;
                        progressValue = 1f - float.Parse(dis.ToString()) / 15;
                    }
                    else if (curLevel > 5)
                    {
                        dis = 15 - curLevel;
                        progressValue = 1f - float.Parse(dis.ToString()) / 10;
                    }
                    else if (curLevel > 0)
                    {
                        dis = 5 - curLevel;
                        progressValue = 1f - float.Parse(dis.ToString()) / 5;
                    }
                }

                //星星强化
                weaponGroupInfo.Find("ImgStarProgressBG/ImgStarProgress").GetComponent<Image>().fillAmount = progressValue;
                // Text id 1017 is used when dis is 0, meaning the level sits on a band end where
                // the star-up button appears. Otherwise id 1018 is used with dis inserted.
                string levelStarStr1 = LanguageManager.Instance.GetStringForId("1017");
                string levelStarStr2 = LanguageManager.Instance.GetStringForId("1018");
                // The text for 1018 must contain "{0}", or IndexOf returns -1 and Substring
                // throws. Only its first "{0}" is replaced.
                int pos = levelStarStr2.IndexOf("{0}");
                levelStarStr2 = levelStarStr2.Substring(0, pos) + dis + levelStarStr2.Substring(pos + 3);

                weaponGroupInfo.Find("ImgStarProgressBG/TextLevelStarUp").GetComponent<Text>().text = dis == 0 ? levelStarStr1 : levelStarStr2;

                // The description key follows the same language rule. A missing key gives an empty
                // text instead of an error.
                string descKey = GameDataManager.Instance.LanguageSelect == 0 ? "CNDesc"  : "Desc" ;
                weaponGroupInfo.Find("TextDesc").GetComponent<Text>().text =
                    weaponData.ContainsKey(descKey) ? weaponData[descKey].ToString() : "";

                //每个等级的数据
                JsonData curLvData = gunLvLs[curLevel.ToString()];


                //先关闭所有属性条目
                int groupCount = 0;
                // GroupAttrs holds reusable rows. All of them are hidden first, then each stat
                // present in the level entry takes the next row through groupCount, so rows fill
                // in the order of the checks below. GroupAttrs needs as many children as the stats
                // a weapon can have, or GetChild throws.
                for (int li = 0; li < weaponGroupInfo.Find("GroupAttrs").childCount; li++)
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(li).gameObject.SetActive(false);
                }


                //攻击属性
                if (curLvData.ContainsKey("Attack"))
                {
                    // Every stat row follows one pattern: bar sprites and an icon, the text "(now)
                    // +gain" with the gain in a second color, and a bar fill of the current value
                    // divided by the level-100 value.
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon14_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon14", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_Attack", typeof(Sprite)) as Sprite;
                    int now = int.Parse(curLvData["Attack"].ToString());
                    // Gain is the next level's value minus the current one; at level 100 it is 0
                    // and the next level is not read. Example: Attack 120 now and 130 at the next
                    // level shows "(120) +10", with fill 120 divided by the level-100 Attack.
                    int more = curLevel >= 100 ? 0 : int.Parse(gunLvLs[(curLevel + 1).ToString()]["Attack"].ToString()) - now;
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + more + "</color>";
                    float range =  float.Parse(curLvData["Attack"].ToString());
                    float max = float.Parse(gunLvLs["100"]["Attack"].ToString());
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1019");
                    groupCount++;
                }
                //装填
                if (curLvData.ContainsKey("Reload"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon13_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon13", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_Reload", typeof(Sprite)) as Sprite;


                    // Reload is shown as ReloadDuration / Reload × 100, so a smaller Reload gives
                    // a larger number. Example: ReloadDuration 2 and Reload 1.6 give 125.
                    float curV = ((float.Parse(weaponData["ReloadDuration"].ToString()) / float.Parse(curLvData["Reload"].ToString())) * 100);
                    float moreV = curLevel >= 100 ? curV : ((float.Parse(weaponData["ReloadDuration"].ToString()) / float.Parse(gunLvLs[(curLevel + 1).ToString()]["Reload"].ToString())) * 100);
                    float curStrValue =
                        ((float.Parse(weaponData["ReloadDuration"].ToString()) / float.Parse(curLvData["Reload"].ToString())) * 100);
                    float max100 =
                        ((float.Parse(weaponData["ReloadDuration"].ToString()) / float.Parse(gunLvLs["100"]["Reload"].ToString())) * 100);
                    float min1 =
                        ((float.Parse(weaponData["ReloadDuration"].ToString()) / float.Parse(gunLvLs["1"]["Reload"].ToString())) * 100);

                    // The int cast truncates before dividing by 100, which keeps two decimals: 125
                    // gives 1.25 and 133.33 gives 1.33.
                    float now = (int)curStrValue / 100f;
                    float more = curLevel < 100 ? ((int)moreV / 100f) : now;

                    float nowScaled = now * 100;
                    float moreScaled = more * 100;
                    // Gain is computed in whole hundredths and then divided back. Example: next
                    // 1.33 minus current 1.25 is 8 hundredths, shown as 0.08. This row's text has
                    // no plus sign of its own.
                    int nowHundredths = (int)nowScaled;
                    int moreHundredths = (int)moreScaled;
                    float gain = moreHundredths - nowHundredths;
                    gain = gain / 100;

                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>" + gain + "</color>";
                    // Bar fill maps the level-1 value to 0 and the level-100 value to 1. Example:
                    // level 1 gives 100, level 100 gives 200, current 125: 1 − (125 − 200)/(100 −
                    // 200) = 0.25.
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = 1 - ((curStrValue - max100) / (min1 - max100));
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1020");
                    groupCount++;
                }
                //加暴击
                if (curLvData.ContainsKey("BulletBuffProb") && weaponId.Equals("1007"))
                {
                    // BulletBuffProb gets this row only for weapon ID 1007, and a later row only
                    // for 1026. Other weapons with that key show no row for it.
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_FrozenProb", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["BulletBuffProb"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["BulletBuffProb"].ToString());
                    // Probability gain is shown in percent: (next − now) × 100, rounded to one
                    // decimal with halves away from zero. Example: 0.15 now and 0.17 next shows
                    // "+2%". The current value is printed as stored, without scaling.
                    double value = Math.Round((more - now) * 100, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() + "%" : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";

                    float range =
                         float.Parse(curLvData["BulletBuffProb"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["BulletBuffProb"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1021");
                    groupCount++;
                }
                //子弹数量
                if (curLvData.ContainsKey("BulletCount"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_SingleNumber", typeof(Sprite)) as Sprite;
                    int now = int.Parse(curLvData["BulletCount"].ToString());
                    int more = curLevel >= 100 ? 0 : (int.Parse(gunLvLs[(curLevel + 1).ToString()]["BulletCount"].ToString()) - now);

                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + more + "</color>";

                    float range =
                         float.Parse(curLvData["BulletCount"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["BulletCount"].ToString());

                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1022");
                    groupCount++;
                }
                //子弹体积
                if (curLvData.ContainsKey("BulletScale"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_BulletVolume", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["BulletScale"].ToString());
                    // BulletScale: the gain is rounded to one decimal before display and has no
                    // percent sign. At level 100 the text shows 0.
                    double more = curLevel >= 100 ? now : Math.Round(double.Parse(gunLvLs[(curLevel + 1).ToString()]["BulletScale"].ToString()) - now, 1, MidpointRounding.AwayFromZero);
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + (curLevel < 100 ? more.ToString() : "0") + "</color>";

                    float range =
                     float.Parse(curLvData["BulletScale"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["BulletScale"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1023");
                    groupCount++;
                }
                //追踪
                if (curLvData.ContainsKey("BulletTraceProb"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_TrackingProb", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["BulletTraceProb"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["BulletTraceProb"].ToString());
                    double value = Math.Round((more - now) * 100, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() + "%" : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";

                    float range =
                        float.Parse(curLvData["BulletTraceProb"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["BulletTraceProb"].ToString());

                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1024");
                    groupCount++;
                }
                //追踪次数
                if (curLvData.ContainsKey("BulletTraceMaxTimes"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_TrackingTimes", typeof(Sprite)) as Sprite;
                    int now = int.Parse(curLvData["BulletTraceMaxTimes"].ToString());
                    int more = curLevel >= 100 ? 0 : int.Parse(gunLvLs[(curLevel + 1).ToString()]["BulletTraceMaxTimes"].ToString()) - now;
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + more + "</color>";


                    float range =
                         float.Parse(curLvData["BulletTraceMaxTimes"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["BulletTraceMaxTimes"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1025");
                    groupCount++;
                }
                //穿刺
                if (curLvData.ContainsKey("PenetrateCount"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_PenetrateCount", typeof(Sprite)) as Sprite;
                    int now = int.Parse(curLvData["PenetrateCount"].ToString());
                    int more = curLevel >= 100 ? 0 : int.Parse(gunLvLs[(curLevel + 1).ToString()]["PenetrateCount"].ToString()) - now;
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + more + "</color>";


                    float range =
                         float.Parse(curLvData["PenetrateCount"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["PenetrateCount"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1026");
                    groupCount++;
                }
                //穿透范围
                if (curLvData.ContainsKey("PenetrateRadius"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_PenetrateRadius", typeof(Sprite)) as Sprite;
                    int now = int.Parse(curLvData["PenetrateRadius"].ToString());
                    int more = curLevel >= 100 ? 0 : int.Parse(gunLvLs[(curLevel + 1).ToString()]["PenetrateRadius"].ToString()) - now;
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + more + "</color>";


                    float range =
                         float.Parse(curLvData["PenetrateRadius"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["PenetrateRadius"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1027");
                    groupCount++;
                }
                //吸血
                if (curLvData.ContainsKey("AdsorptionStrength"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_AdsorptionStrength", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["AdsorptionStrength"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["AdsorptionStrength"].ToString());
                    double value = Math.Round((more - now) * 100, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() + "%" : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";

                    float range =
                         float.Parse(curLvData["AdsorptionStrength"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["AdsorptionStrength"].ToString());

                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1028");
                    groupCount++;
                }
                //吸血范围
                if (curLvData.ContainsKey("AdsorptionRadius"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_AdsorptionRadius", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["AdsorptionRadius"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["AdsorptionRadius"].ToString());
                    // Radius and duration gains use the raw difference rounded to one decimal,
                    // without × 100 or a percent sign.
                    double value = Math.Round(more - now, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";

                    float range =
                         float.Parse(curLvData["AdsorptionRadius"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["AdsorptionRadius"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1029");
                    groupCount++;
                }
                // 吸血持续时间
                if (curLvData.ContainsKey("AdsorptionDuration"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon19_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon19", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_AdsorptionDuration", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["AdsorptionDuration"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["AdsorptionDuration"].ToString());
                    double value = Math.Round(more - now, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";

                    float range =
                         float.Parse(curLvData["AdsorptionDuration"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["AdsorptionDuration"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1030");
                    groupCount++;
                }
                //火烧弹
                if (curLvData.ContainsKey("BulletBuffProb") && weaponId.Equals("1026"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_IgniteProb", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["BulletBuffProb"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["BulletBuffProb"].ToString());
                    double value = Math.Round((more - now) * 100, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() + "%" : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";

                    float range =
                        float.Parse(curLvData["BulletBuffProb"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["BulletBuffProb"].ToString());

                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1031");
                    groupCount++;
                }
                //烈焰火球
                if (curLvData.ContainsKey("PlasmaProb"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_PlasmaProb", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["PlasmaProb"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["PlasmaProb"].ToString());
                    double value = Math.Round((more - now) * 100, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() + "%" : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";


                    float range =
                        float.Parse(curLvData["PlasmaProb"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["PlasmaProb"].ToString());

                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1032");
                    groupCount++;
                }
                //烈焰火球范围
                if (curLvData.ContainsKey("PlasmaRadius"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_PlasmaRadius", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["PlasmaRadius"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["PlasmaRadius"].ToString());
                    double value = Math.Round(more - now, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";

                    float range =
                         float.Parse(curLvData["PlasmaRadius"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["PlasmaRadius"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1033");
                    groupCount++;
                }

                //爆炸
                if (curLvData.ContainsKey("BulletExplodeProb"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_ExplosionProb", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["BulletExplodeProb"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["BulletExplodeProb"].ToString());
                    double value = Math.Round((more - now) * 100, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() + "%" : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";

                    float range =
                        float.Parse(curLvData["BulletExplodeProb"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["BulletExplodeProb"].ToString());

                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1034");
                    groupCount++;
                }
                //爆炸范围
                if (curLvData.ContainsKey("BulletExplodeRadius"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_ExplosionRange", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["BulletExplodeRadius"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["BulletExplodeRadius"].ToString());
                    double value = Math.Round(more - now, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";

                    float range =
                         float.Parse(curLvData["BulletExplodeRadius"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["BulletExplodeRadius"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1035");
                    groupCount++;
                }

                //光束次数
                if (curLvData.ContainsKey("LaserCount"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon12", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_LaserCount", typeof(Sprite)) as Sprite;
                    int now = int.Parse(curLvData["LaserCount"].ToString());
                    int more = curLevel >= 100 ? 0 : int.Parse(gunLvLs[(curLevel + 1).ToString()]["LaserCount"].ToString()) - now;

                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + more + "</color>";


                    float range =
                         float.Parse(curLvData["LaserCount"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["LaserCount"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1036");
                    groupCount++;
                }

                //光束范围
                if (curLvData.ContainsKey("LaserRadius"))
                {
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).gameObject.SetActive(true);
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11_01", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/icon11", typeof(Sprite)) as Sprite;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgAttrBG/ImgIcon").GetComponent<Image>().sprite = Resources.Load("uiassets/weaponlistpanelnew/Attr_LaserRadius", typeof(Sprite)) as Sprite;
                    double now = double.Parse(curLvData["LaserRadius"].ToString());
                    double more = curLevel >= 100 ? now : double.Parse(gunLvLs[(curLevel + 1).ToString()]["LaserRadius"].ToString());
                    // Unlike the other radius rows, LaserRadius is shown as a percentage gain.
                    double value = Math.Round((more - now) * 100, 1, MidpointRounding.AwayFromZero);
                    string strvalue = (curLevel < 100 ? value.ToString() + "%" : "0");
                    string valueStr = "<color=#4f682a>(" + now + ")</color> <color=#d0301b>+" + strvalue + "</color>";


                    float range =
                         float.Parse(curLvData["LaserRadius"].ToString());
                    float max =
                        float.Parse(gunLvLs["100"]["LaserRadius"].ToString());


                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("ImgProgressBG/ImgProgressFG").GetComponent<Image>().fillAmount = range / max;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrNumber").GetComponent<Text>().text = valueStr;
                    weaponGroupInfo.Find("GroupAttrs").GetChild(groupCount).Find("TextAttrName").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1037");
                    groupCount++;
                }


                //暂时隐藏max
                weaponGroupInfo.Find("TextMax").gameObject.SetActive(false);

                //计算战力
                weaponGroupInfo.Find("TextPower").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1094") + WeaponManager.Instance.GetPower(weaponId);
                // canUnlock is set only in the LevelAndMoney branch below, where it chooses
                // between the unlock button and the cannot-unlock group.
                bool canUnlock = false;


                // Trial: every action button and the star progress are hidden and the max text is
                // shown, so a trial weapon offers no upgrade or unlock here.
                if (isTry)
                {
                    //隐藏星星强化
                    weaponGroupInfo.Find("ImgStarProgressBG").gameObject.SetActive(false);
                    weaponGroupInfo.Find("BtnUpgrade").gameObject.SetActive(false);
                    weaponGroupInfo.Find("BtnStarUp").gameObject.SetActive(false);
                    weaponGroupInfo.Find("BtnUnlock").gameObject.SetActive(false);
                    weaponGroupInfo.Find("BtnVideoUnlock").gameObject.SetActive(false);
                    weaponGroupInfo.Find("BtnUnlockNow").gameObject.SetActive(false);
                    weaponGroupInfo.Find("TextADUnlockLevel").gameObject.SetActive(false);
                    weaponGroupInfo.Find("GroupCantUnlock").gameObject.SetActive(false);
                    weaponGroupInfo.Find("TextMax").gameObject.SetActive(true);
                    weaponGroupInfo.Find("TextMax").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1038");

                }
                else
                {
                    // Owned: all buttons start hidden, and the cost labels are filled from the
                    // current level entry, diamonds before coins. Exactly one of the max text, the
                    // star-up button or the upgrade button is then shown.
                    if (unlocked)
                    {
                        weaponGroupInfo.Find("ImgStarProgressBG").gameObject.SetActive(curLevel > 60 ? false : true);
                        weaponGroupInfo.Find("BtnUpgrade").gameObject.SetActive(false);
                        weaponGroupInfo.Find("BtnStarUp").gameObject.SetActive(false);
                        weaponGroupInfo.Find("BtnUnlock").gameObject.SetActive(false);
                        weaponGroupInfo.Find("BtnVideoUnlock").gameObject.SetActive(false);
                        weaponGroupInfo.Find("BtnUnlockNow").gameObject.SetActive(false);
                        weaponGroupInfo.Find("TextADUnlockLevel").gameObject.SetActive(false);
                        weaponGroupInfo.Find("GroupCantUnlock").gameObject.SetActive(false);

                        if (curLvData.ContainsKey("Diamond"))
                        {
                            weaponGroupInfo.Find("BtnUpgrade/ImgUpgradeMoney").GetComponent<Image>().sprite = Resources.Load("uiassets/main/dimond_icon", typeof(Sprite)) as Sprite;
                            weaponGroupInfo.Find("BtnUpgrade/TextUpgradeMoney").GetComponent<Text>().text = curLvData["Diamond"].ToString();

                            weaponGroupInfo.Find("BtnStarUp/GroupMoney/ImgStarUpMoney").GetComponent<Image>().sprite = Resources.Load("uiassets/main/dimond_icon", typeof(Sprite)) as Sprite;
                            weaponGroupInfo.Find("BtnStarUp/GroupMoney/TextStarUpMoney").GetComponent<Text>().text = curLvData["Diamond"].ToString();

                        }
                        else if (curLvData.ContainsKey("Coins"))
                        {
                            weaponGroupInfo.Find("BtnUpgrade/ImgUpgradeMoney").GetComponent<Image>().sprite = Resources.Load("uiassets/main/coin_icon", typeof(Sprite)) as Sprite;
                            weaponGroupInfo.Find("BtnUpgrade/TextUpgradeMoney").GetComponent<Text>().text = curLvData["Coins"].ToString();

                            weaponGroupInfo.Find("BtnStarUp/GroupMoney/ImgStarUpMoney").GetComponent<Image>().sprite = Resources.Load("uiassets/main/coin_icon", typeof(Sprite)) as Sprite;
                            weaponGroupInfo.Find("BtnStarUp/GroupMoney/TextStarUpMoney").GetComponent<Text>().text = curLvData["Coins"].ToString();
                        }

                        // The level-up hint on the upgrade button starts off and is turned on only
                        // in the plain-upgrade case below.
                        weaponGroupInfo.Find("BtnUpgrade/ImgLvUp").gameObject.SetActive(false);

                        //满级或者不是阶梯等级 显示最大值，
                        if (curLevel == 100)
                        {
                            weaponGroupInfo.Find("TextMax").gameObject.SetActive(true);
                            weaponGroupInfo.Find("TextMax").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1038");
                        }
                        else if(curLevel == 5)
                        {
                             // Levels 5, 15, 30 and 60 are band ends, where the star-up button
                             // replaces the upgrade button. Example: level 15 shows star-up, and
                             // afterwards the weapon is at 16, which lights the third star.
                             weaponGroupInfo.Find("BtnStarUp").gameObject.SetActive(true);
                        }
                        else if(curLevel == 15)
                        {
                            weaponGroupInfo.Find("BtnStarUp").gameObject.SetActive(true);
                        }
                        else if(curLevel == 30)
                        {
                            weaponGroupInfo.Find("BtnStarUp").gameObject.SetActive(true);
                        }
                        else if(curLevel == 60)
                        {
                            weaponGroupInfo.Find("BtnStarUp").gameObject.SetActive(true);
                        }
                        else
                        {
                            // Any other level shows the upgrade button, and its hint follows
                            // EnoughLevelUp.
                            weaponGroupInfo.Find("BtnUpgrade").gameObject.SetActive(true);
                            if (EnoughLevelUp(weaponId))
                            {
                                weaponGroupInfo.Find("BtnUpgrade/ImgLvUp").gameObject.SetActive(true);
                            }
                            else
                            {
                                weaponGroupInfo.Find("BtnUpgrade/ImgLvUp").gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        //检查非解锁界面
                        weaponGroupInfo.Find("ImgStarProgressBG").gameObject.SetActive(false);
                        // Locked: every action part starts hidden, including each child of
                        // GroupCantUnlock. The unlock type then enables only the parts it needs.
                        weaponGroupInfo.Find("BtnUpgrade").gameObject.SetActive(false);
                        weaponGroupInfo.Find("BtnStarUp").gameObject.SetActive(false);
                        weaponGroupInfo.Find("BtnUnlock").gameObject.SetActive(false);
                        weaponGroupInfo.Find("BtnVideoUnlock").gameObject.SetActive(false);
                        weaponGroupInfo.Find("BtnUnlockNow").gameObject.SetActive(false);
                        weaponGroupInfo.Find("TextADUnlockLevel").gameObject.SetActive(false);
                        weaponGroupInfo.Find("GroupCantUnlock").gameObject.SetActive(false);
                        weaponGroupInfo.Find("TextMax").gameObject.SetActive(false);
                        weaponGroupInfo.Find("TextMax").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1038");

                        weaponGroupInfo.Find("GroupCantUnlock/TextUnlock").gameObject.SetActive(false);
                        weaponGroupInfo.Find("GroupCantUnlock/TextUnlockLevel").gameObject.SetActive(false);
                        weaponGroupInfo.Find("GroupCantUnlock/ImgMoney").gameObject.SetActive(false);
                        weaponGroupInfo.Find("GroupCantUnlock/TextMoney").gameObject.SetActive(false);
                        weaponGroupInfo.Find("GroupCantUnlock/TextUnlockDesc").gameObject.SetActive(false);


                        if (weaponData.ContainsKey("UnlockType"))    //未解锁
                        {
                            string unlockType = weaponData["UnlockType"].ToString();
                            if (unlockType.Equals("LoginReward"))
                            {
                                string unlockDesc = GameDataManager.Instance.LanguageSelect == 0 ? weaponData["UnlockDescCN"].ToString() : weaponData["UnlockDesc"].ToString() ;
                                
                                // LoginReward cannot be bought here. Only the cannot-unlock group
                                // with its description is shown.
                                weaponGroupInfo.Find("GroupCantUnlock").gameObject.SetActive(true);
                                weaponGroupInfo.Find("GroupCantUnlock/TextUnlockDesc").gameObject.SetActive(true);
                                weaponGroupInfo.Find("GroupCantUnlock/TextUnlockDesc").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1039") + unlockDesc;
                            }
                            else if (unlockType.Equals("LevelAndMoney"))
                            {
                                // LevelAndMoney: price and level are written to both the unlock
                                // button and the cannot-unlock group, and canUnlock then picks
                                // which one shows. Diamond wins over Coins when both exist; with
                                // neither, canUnlock stays false and the cannot-unlock group
                                // shows.
                                int unlockLevel = int.Parse( weaponData["UnlockLevel"].ToString() );

                                weaponGroupInfo.Find("BtnUnlock/TextUnlockLevel").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1016") + unlockLevel;
                                weaponGroupInfo.Find("GroupCantUnlock/TextUnlockLevel").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1016") + unlockLevel;

                                if (weaponData.ContainsKey("Diamond"))
                                {
                                    weaponGroupInfo.Find("BtnUnlock/ImgUnlockMoney").GetComponent<Image>().sprite = Resources.Load("uiassets/main/dimond_icon", typeof(Sprite)) as Sprite;
                                    weaponGroupInfo.Find("BtnUnlock/TextUnlockMoney").GetComponent<Text>().text = weaponData["Diamond"].ToString();

                                    weaponGroupInfo.Find("GroupCantUnlock/ImgMoney").GetComponent<Image>().sprite = Resources.Load("uiassets/main/dimond_icon", typeof(Sprite)) as Sprite;
                                    weaponGroupInfo.Find("GroupCantUnlock/TextMoney").GetComponent<Text>().text = weaponData["Diamond"].ToString();

                                    canUnlock = unlockLevel <= GameDataManager.Instance.Level && int.Parse(weaponData["Diamond"].ToString()) <= GameDataManager.Instance.Diamond;
                                }
                                else if (weaponData.ContainsKey("Coins"))
                                {
                                    weaponGroupInfo.Find("BtnUnlock/ImgUnlockMoney").GetComponent<Image>().sprite = Resources.Load("uiassets/main/coin_icon", typeof(Sprite)) as Sprite;
                                    weaponGroupInfo.Find("BtnUnlock/TextUnlockMoney").GetComponent<Text>().text = weaponData["Coins"].ToString();

                                    weaponGroupInfo.Find("GroupCantUnlock/ImgMoney").GetComponent<Image>().sprite = Resources.Load("uiassets/main/coin_icon", typeof(Sprite)) as Sprite;
                                    weaponGroupInfo.Find("GroupCantUnlock/TextMoney").GetComponent<Text>().text = weaponData["Coins"].ToString();

                                    canUnlock = unlockLevel <= GameDataManager.Instance.Level && int.Parse(weaponData["Coins"].ToString()) <= GameDataManager.Instance.Coins;
                                }

                                if (canUnlock)
                                {
                                    weaponGroupInfo.Find("BtnUnlock").gameObject.SetActive(true);
                                }
                                else
                                {
                                    weaponGroupInfo.Find("GroupCantUnlock").gameObject.SetActive(true);
                                    weaponGroupInfo.Find("GroupCantUnlock/TextUnlock").gameObject.SetActive(true);
                                    weaponGroupInfo.Find("GroupCantUnlock/TextUnlockLevel").gameObject.SetActive(true);
                                    weaponGroupInfo.Find("GroupCantUnlock/ImgMoney").gameObject.SetActive(true);
                                    weaponGroupInfo.Find("GroupCantUnlock/TextMoney").gameObject.SetActive(true);
                                    weaponGroupInfo.Find("GroupCantUnlock/TextUnlockDesc").gameObject.SetActive(false);
                                }
                            }
                            else if (unlockType.Equals("ADTimes"))
                            {
                                // ADTimes: the video button shows watched/required. If the count
                                // is reached and the level is met, it is swapped for unlock-now.
                                // If the count is reached but the level is short, the video button
                                // stays at 0.8 alpha with the level shown. If both are short, the
                                // level is shown too. Example: 3/3 watched, UnlockLevel 10, player
                                // level 7 gives a dimmed button plus the level text.
                                string unlockTimes = weaponData["UnlockADTimes"].ToString();
                                string curADTimes = weaponData["CurAdTimes"].ToString();
                                string unlockLevel = weaponData["UnlockLevel"].ToString();

                                weaponGroupInfo.Find("BtnVideoUnlock/TextUpgradeMoney").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1040") + "(" + curADTimes + "/" + unlockTimes + ")";
                                weaponGroupInfo.Find("BtnVideoUnlock").gameObject.SetActive(true);

                                // Both counts are parsed from text stored on the weapon record.
                                // CurAdTimes is raised by PanelVideoResult case 8.
                                if (int.Parse(curADTimes) >= int.Parse(unlockTimes))
                                {
                                    if(GameDataManager.Instance.Level >= int.Parse(unlockLevel))
                                    {
                                        weaponGroupInfo.Find("BtnUnlockNow").gameObject.SetActive(true);
                                        weaponGroupInfo.Find("BtnVideoUnlock").gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        weaponGroupInfo.Find("BtnVideoUnlock").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.8f);
                                        weaponGroupInfo.Find("BtnVideoUnlock").GetComponent<Button>().enabled = true;
                                        weaponGroupInfo.Find("TextADUnlockLevel").gameObject.SetActive(true);
                                        weaponGroupInfo.Find("TextADUnlockLevel").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1041") + unlockLevel;
                                    }
                                }
                                else
                                {
                                    if(GameDataManager.Instance.Level < int.Parse(unlockLevel))
                                    {
                                        weaponGroupInfo.Find("TextADUnlockLevel").gameObject.SetActive(true);
                                        weaponGroupInfo.Find("TextADUnlockLevel").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1041") + unlockLevel;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("unlockType null ");
                        }
                    }
                }
    }
    #endregion

    #region 关闭改枪界面
    /// <summary>
    /// Plays the close animation on GroupWeaponListNew and deactivates this panel 0.1 seconds
    /// later. It then clears the highlight on every slot button and the slot selection index.
    /// Invoke finds WeaponListClose by name, so renaming that method stops the delayed hide without
    /// any compile error.
    /// </summary>
    public void ButtonPanelClose()
    {
        MainCanvas.transform.Find("GroupWeaponListNew").GetComponent<Animation>().Play("WeaponListOut");
        Invoke("WeaponListClose", 0.1f);

        Transform root = MainCanvas.transform.Find("SlotButtons");
        for (int i = 0; i < root.transform.childCount; i++)
        {
            // Every child of SlotButtons needs an ImgSelected child for this loop.
            root.transform.GetChild(i).transform.Find("ImgSelected").gameObject.SetActive(false);
        }
        MainCanvas.transform.Find("SlotButtons").GetComponent<SlotButtons>().ClearCurSelectIndex() ;
    }

    void WeaponListClose()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region 列表子项点击事件
    /// <summary>
    /// Handles a tap on list item index showing weaponId. The highlight moves to that item. A trial
    /// weapon whose trial is not yet allowed requests reward video 6 and stops; otherwise it
    /// becomes the trial in use. An owned weapon becomes the equipped weapon of the current
    /// category. Except for the blocked trial, GroupTwo then opens for the weapon, and a tutorial
    /// step may advance.
    /// </summary>
    public void ButtonItemClick(int index, string weaponId)
    {
        //隐藏选中状态
        CurSelectItemIndex = index;
        // CurSelectItemIndex has just been set, so PanelVideoResult case 6 can later find the item
        // whose click asked for the video.
        RectTransform nr = rect.content;
        foreach (Transform o in nr)
        {
            o.Find("ImgSelected").gameObject.SetActive(false);
        }

        //先打开当前选中  
        nr.GetChild(index).Find("ImgSelected").gameObject.SetActive(true);

        if (weaponId.Equals(WeaponManager.Instance.TryWeaponId))
        {
            //若视频没播放完成无法使用
            if(!WeaponManager.Instance.CanTryWeapon)
            {
                // Stops before GroupTwo opens. The reward for video 6 enables the trial and
                // continues in PanelVideoResult.
                showVideo(6);
                return;
            }

            // Trial path: UseTryWeapon lets the next initScrollView mark the trial as selected in
            // its category. Only the equipped marks and the animation move here; ImgUsed keeps its
            // state.
            WeaponManager.Instance.UseTryWeapon = true;
            transform.Find("GroupTwo").gameObject.SetActive(true);
            RefreshGroupTwoView(weaponId);
            MainCanvas.transform.Find("SlotButtons").GetComponent<SlotButtons>().RefreshSlotButtonGun(weaponId);
            //取消所有子项的装备标签
            foreach (Transform trann in nr)
            {
                trann.Find("ImgEquipped").gameObject.SetActive(false);
                trann.Find("GunInfo/AniGunBg").GetComponent<Animation>().Stop();
            }
            nr.GetChild(index).Find("GunInfo/AniGunBg").GetComponent<Animation>().Play();
            nr.GetChild(index).Find("ImgEquipped").gameObject.SetActive(true);
        }
        else
        {
            // Non-trial path: a locked weapon still opens GroupTwo so its unlock options show, but
            // the equipped id stays unchanged.
            JsonData gunData = WeaponManager.Instance.allWeaponsDic[weaponId];
            //使用该枪械
            bool unlocked = gunData["Unlock"].ToString().Equals("true");

            if (unlocked)
            {
                WeaponManager.Instance.UseTryWeapon = false;
                // The equipped field to write depends on the category from the last initScrollView
                // call.
                if (CurSelectGunStyle == 0)
                {
                    GameDataManager.Instance.MainWeaponId = weaponId;
                }
                else if (CurSelectGunStyle == 1)
                {
                    GameDataManager.Instance.PistolId = weaponId;
                }
                else if (CurSelectGunStyle == 2)
                {
                    GameDataManager.Instance.SecondaryWeaponId = weaponId;
                }
                //取消所有子项的装备标签
                foreach (Transform tran in nr)
                {
                    tran.Find("ImgUsed").gameObject.SetActive(false);
                    tran.Find("ImgEquipped").gameObject.SetActive(false);
                    tran.Find("GunInfo/AniGunBg").GetComponent<Animation>().Stop();
                }
                nr.GetChild(index).Find("ImgUsed").gameObject.SetActive(true);
                nr.GetChild(index).Find("ImgEquipped").gameObject.SetActive(true);
                nr.GetChild(index).Find("GunInfo/AniGunBg").GetComponent<Animation>().Play();

                //检查并打开升级标签
                if (EnoughLevelUp(weaponId))
                {
                    nr.GetChild(index).Find("ImgLvUp").gameObject.SetActive(true);
                }
                else
                {
                    nr.GetChild(index).Find("ImgLvUp").gameObject.SetActive(false);
                }

                MainCanvas.transform.Find("SlotButtons").GetComponent<SlotButtons>().RefreshSlotButtonGun(weaponId);
            }
            //group two
            transform.Find("GroupTwo").gameObject.SetActive(true);
            // GroupTwo opens for owned and locked weapons alike, and RefreshGroupTwoView stores
            // the weapon in CurSelectGunId.
            RefreshGroupTwoView(weaponId);
        }

        //引导
        if (MainCanvas.transform.Find("Teaching").GetComponent<TeachingControl>().CheckShow(8))
        {
            // Tutorial: when step 8 reports it should show, step 9 is shown; the upgrade handler
            // hides step 9 again.
            MainCanvas.transform.Find("Teaching").GetComponent<TeachingControl>().Show(9);
        }
    }
    #endregion

    #region group two关闭事件
    /// <summary>
    /// Clears CurSelectGunId, then updates the list's level-up badges and the upgradeable count,
    /// since balances may have changed. Handlers that read CurSelectGunId need the pane reopened
    /// before they are used again.
    /// </summary>
    public void ButtonGroupTwoCloseClick()
    {
        CurSelectGunId = "";
        RefreshLevelUpIcon();
        RefreshPushNum();
        transform.Find("GroupTwo").gameObject.SetActive(false);
    }
    #endregion

    #region group two升级枪械事件
    /// <summary>
    /// Pays for one level and raises LV by one. The price comes from the weapon's level table under
    /// its current level, coins checked before diamonds, and a short balance opens the
    /// upgrade-offer panel instead. Example: LV 12, entry "12" costing 300 coins, 500 held: 300
    /// goes to CoinAndDiamondGroup with "-", and LV becomes 13.
    /// </summary>
    public void ButtonGroupTwoUpgradeClick()
    {
        //升级当前枪械   检查金币的动画需要额外处理
        string curLvlStr = WeaponManager.Instance.allWeaponsDic[CurSelectGunId]["LV"].ToString();
        // The level table is keyed by level text, so LV "12" reads entry "12", which is the price
        // of reaching 13.
        JsonData curUpgradeData = WeaponManager.Instance.allWeaponLvDataDic[CurSelectGunId][curLvlStr];

        if(curUpgradeData.ContainsKey("Coins"))
        {
            int coins = int.Parse(curUpgradeData["Coins"].ToString());

            if(coins <= GameDataManager.Instance.Coins)
            {
                // The cost is handed to CoinAndDiamondGroup first and the level is written next.
                // The pane redraws after both, so it shows the new balance and level.
                CoinAndDiamondGroup.instance.RefreshCoinData(coins, "-");
                int curLvl = int.Parse(curLvlStr) + 1;
                WeaponManager.Instance.ChangeWeaponPropertyData(CurSelectGunId, "LV", curLvl.ToString());
                RefreshGroupTwoView(CurSelectGunId);
                
                //播放！！！
                SAudio.Instance().PlayEffect("upgrade.ogg", 1f, -1);
            }
            else
            {
                //金币不足 联系商店卖金币
                InitUpgradeWeaponPanel();
            }
        }
        else if(curUpgradeData.ContainsKey("Diamond"))
        {
            int Diamond = int.Parse(curUpgradeData["Diamond"].ToString());
            if(Diamond <= GameDataManager.Instance.Diamond)
            {
                CoinAndDiamondGroup.instance.RefreshDiamondData(Diamond, "-");
                int curLvl = int.Parse(curLvlStr) + 1;
                WeaponManager.Instance.ChangeWeaponPropertyData(CurSelectGunId, "LV", curLvl.ToString());
                RefreshGroupTwoView(CurSelectGunId);
                
                //播放！！！
                SAudio.Instance().PlayEffect("upgrade.ogg", 1f, -1);
            }
            else
            {
                //钻石不足 联系商店卖金币
                InitUpgradeWeaponPanel();
            }
        }

        //带引导相关
        if (MainCanvas.transform.Find("Teaching").GetComponent<TeachingControl>().CheckShow(9))
        {
            // Hides tutorial step 9 if it is showing, whether or not the upgrade was paid.
            MainCanvas.transform.Find("Teaching").GetComponent<TeachingControl>().Hide(9);
        }

        // Runs even when nothing was bought, so the clicked item's badge and texts are refreshed
        // in every case.
        RefreshScrollViewItem();
    }
    #endregion

    #region group two升星枪械事件
    /// <summary>
    /// Same payment and +1 level flow as the upgrade handler, reached from the star-up button shown
    /// at levels 5, 15, 30 and 60. It calls WeaponManager.GetData first, plays a different sound
    /// and has no tutorial step.
    /// </summary>
    public void ButtonGroupTwoStarUpClick()
    {
        WeaponManager.Instance.GetData(CurSelectGunId);

        string curLvlStr = WeaponManager.Instance.allWeaponsDic[CurSelectGunId]["LV"].ToString();
        JsonData curUpgradeData = WeaponManager.Instance.allWeaponLvDataDic[CurSelectGunId][curLvlStr];

        if(curUpgradeData.ContainsKey("Coins"))
        {
            int coins = int.Parse(curUpgradeData["Coins"].ToString());

            if(coins <= GameDataManager.Instance.Coins)
            {
                CoinAndDiamondGroup.instance.RefreshCoinData(coins, "-");
                int curLvl = int.Parse(curLvlStr) + 1;
                WeaponManager.Instance.ChangeWeaponPropertyData(CurSelectGunId, "LV", curLvl.ToString());
                RefreshGroupTwoView(CurSelectGunId);
                
                //播放！！！
                SAudio.Instance().PlayEffect("starUp.ogg", 1f, -1);
            }
            else
            {
                //金币不足 联系商店卖金币
                InitUpgradeWeaponPanel();
            }
        }
        else if(curUpgradeData.ContainsKey("Diamond"))
        {
            int Diamond = int.Parse(curUpgradeData["Diamond"].ToString());

            if(Diamond <= GameDataManager.Instance.Diamond)
            {
                CoinAndDiamondGroup.instance.RefreshDiamondData(Diamond, "-");
                int curLvl = int.Parse(curLvlStr) + 1;
                WeaponManager.Instance.ChangeWeaponPropertyData(CurSelectGunId, "LV", curLvl.ToString());
                RefreshGroupTwoView(CurSelectGunId);
                
                //播放！！！
                SAudio.Instance().PlayEffect("starUp.ogg", 1f, -1);
            }
            else
            {
                //钻石不足 联系商店卖金币
                InitUpgradeWeaponPanel();
            }
        }

        RefreshScrollViewItem();
    }
    #endregion

    #region group two解锁枪械事件
    /// <summary>
    /// Buys the weapon with the price stored on the weapon record rather than in the level table,
    /// coins checked before diamonds. On success, Unlock becomes "true", the pane redraws with the
    /// owned buttons, and RefreshScrollViewItem(true) equips the weapon. A short balance opens the
    /// upgrade-offer panel, and a record with neither price does nothing.
    /// </summary>
    public void ButtonGroupTwoUnlockClick()
    {
        JsonData curUpgradeData = WeaponManager.Instance.allWeaponsDic[CurSelectGunId];

        if(curUpgradeData.ContainsKey("Coins"))
        {
            int coins = int.Parse(curUpgradeData["Coins"].ToString());

            if(coins <= GameDataManager.Instance.Coins)
            {
                CoinAndDiamondGroup.instance.RefreshCoinData(coins, "-");
                // Unlock is written as the text "true", which matches how every check in this
                // class reads it.
                WeaponManager.Instance.ChangeWeaponPropertyData(CurSelectGunId, "Unlock", "true");
                RefreshGroupTwoView(CurSelectGunId);
                RefreshScrollViewItem(true);
            }
            else
            {
                //金币不足 联系商店卖金币
                InitUpgradeWeaponPanel();
            }
        }
        else if(curUpgradeData.ContainsKey("Diamond"))
        {
            int Diamond = int.Parse(curUpgradeData["Diamond"].ToString());

            if(Diamond <= GameDataManager.Instance.Diamond)
            {
                CoinAndDiamondGroup.instance.RefreshDiamondData(Diamond, "-");
                WeaponManager.Instance.ChangeWeaponPropertyData(CurSelectGunId, "Unlock", "true");
                RefreshGroupTwoView(CurSelectGunId);
                RefreshScrollViewItem(true);
            }
            else
            {
                //钻石不足 联系商店卖金币
                InitUpgradeWeaponPanel();
            }
        }
    }
    #endregion

    #region group two视频解锁 在checkGroupTwoVideoState 已经确定条件判断，因此这里已经是可以播放广告。若广告播放完成 再进行进一步的解锁。
    /// <summary>
    /// Requests reward video 8 unless the watch count is already reached while the player's level
    /// is still below UnlockLevel. Each completed video raises CurAdTimes in PanelVideoResult case
    /// 8.
    /// </summary>
    public void ButtonGroupTwoVideoUnlockClick()
    {
        JsonData curUpgradeData = WeaponManager.Instance.allWeaponsDic[CurSelectGunId];
        int unlockTimes = int.Parse(curUpgradeData["UnlockADTimes"].ToString());
        int curTimes = int.Parse(curUpgradeData["CurAdTimes"].ToString());
        bool isAdTimesEnough = curTimes >= unlockTimes;

        if (isAdTimesEnough && GameDataManager.Instance.Level < int.Parse(curUpgradeData["UnlockLevel"].ToString()))
        {
            return;
        }

        //播放视频
        showVideo(8);
    }
    #endregion

    #region group two立即解锁
    /// <summary>
    /// Unlocks without payment and equips the weapon. The pane shows BtnUnlockNow only when both
    /// the ad count and the level requirement are met.
    /// </summary>
    public void ButtonGroupTwoUnlockNowClick()
    {
        WeaponManager.Instance.ChangeWeaponPropertyData(CurSelectGunId, "Unlock", "true");
        RefreshGroupTwoView(CurSelectGunId);
        RefreshScrollViewItem(true);
    }
    #endregion

    #region upgrade weapon事件
    /// <summary>
    /// Opens the upgrade-offer panel shown when a balance is short, and refills its three localized
    /// texts on each call.
    /// </summary>
    private void InitUpgradeWeaponPanel(){
            //设置背景板
        MainCanvas.transform.Find("PanelUpgradeWeapon").gameObject.SetActive(true);

        //补充 多语言
        MainCanvas.transform.Find("PanelUpgradeWeapon/ImageBG/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1079");
        MainCanvas.transform.Find("PanelUpgradeWeapon/ImageBG/TextDesc").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1080");
        MainCanvas.transform.Find("PanelUpgradeWeapon/ImageBG/BtnUpgrade/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1081");
    }

    public void ButtonUpgradeWeaponPanelCloseClick()
    {
        MainCanvas.transform.Find("PanelUpgradeWeapon").gameObject.SetActive(false);
    }

    /// <summary>
    /// Requests reward video 7. The five-level upgrade runs only from PanelVideoResult once the
    /// video reports success.
    /// </summary>
    public void ButtonUpgradeWeaponUpgradeClick()
    {
        //播放视频
        showVideo(7);
    }

    /// <summary>
    /// Reward for video 7: adds five levels, capped at 100. Example: 40 becomes 45 and 97 becomes
    /// 100. It can pass a band end without a star-up step, for example 13 becomes 18. It runs half
    /// a second after the reward, so CurSelectGunId must still be set then.
    /// </summary>
    private void upgradeWeapon()
    {
        //每次升级5个级，直到满级
        int curLv = int.Parse( WeaponManager.Instance.allWeaponsDic[CurSelectGunId]["LV"].ToString() );
        curLv += 5;
        if (curLv > 100)
        {
            curLv = 100;
        }
        WeaponManager.Instance.ChangeWeaponPropertyData(CurSelectGunId, "LV", curLv.ToString());
        RefreshGroupTwoView(CurSelectGunId);
        RefreshScrollViewItem();
    }
    #endregion

    #region 播放视频
    /// <summary>
    /// Shows reward video i when ADControl has one ready, after counting an "unlock" event for 6 or
    /// 8 or an "upgrade" event for 7. With no ad ready, it opens the shared message box with only a
    /// close button.
    /// </summary>
    private void showVideo(int i){
        if (ADControl.Instance.HasRewardAd(i))
        {
            if (i == 6)
            {
                ADControl.Instance.CountEvent("unlock");
            }
            else if (i == 7)
            {
                ADControl.Instance.CountEvent("upgrade");
            }
            else if (i == 8)
            {
                ADControl.Instance.CountEvent("unlock");
            }
            ADControl.Instance.ShowVideoAd(i);
        }
        else
        {
            //片尾的判定 打开白色特效
            MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(true);
            //多语言相关
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1084");
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextContent").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1088");
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1086");
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").GetComponent<Button>().onClick.RemoveAllListeners();
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.RemoveAllListeners();
            // Old listeners are removed first so repeated calls do not stack handlers. The close
            // button is then rewired to hide the box, and the OK button is hidden with no
            // listeners.
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.AddListener(() => { ButtonMessageBoxCancel(); });
            //设置默认的样式
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").gameObject.SetActive(false);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").gameObject.SetActive(true);
        }
    }
    #endregion 

    #region messabox
    private void ButtonMessageBoxOk(){
        MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(false);
    }

    private void ButtonMessageBoxCancel(){
        MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(false);
    }
    #endregion

    #region 各类按钮状态
    /// <summary>
    /// Applies the reward after a video finishes, keyed by the id given to showVideo. For 6, the
    /// trial becomes allowed and in use, its item gets the equipped marks, and the game starts
    /// through MenuPanel. For 7, the offer panel closes and upgradeWeapon runs 0.5 seconds later.
    /// For 8, CurAdTimes goes up by one and the pane and item redraw. Other ids do nothing.
    /// </summary>
    public void PanelVideoResult(int id)
    {
        switch (id)
        {
            case 6:
                WeaponManager.Instance.CanTryWeapon = true;
                WeaponManager.Instance.UseTryWeapon = true;
                // RefreshGroupTwoView sets CurSelectGunId to the trial id, so the
                // RefreshScrollViewItem call below redraws the trial item at CurSelectItemIndex.
                RefreshGroupTwoView(WeaponManager.Instance.TryWeaponId);
                MainCanvas.transform.Find("SlotButtons").GetComponent<SlotButtons>().RefreshSlotButtonGun(WeaponManager.Instance.TryWeaponId);
                //取消其他装备标签
                RectTransform nr = rect.content;
                foreach (Transform tran in nr)
                {
                    tran.Find("ImgEquipped").gameObject.SetActive(false);
                    tran.Find("ImgUsed").gameObject.SetActive(false);
                    tran.Find("GunInfo/AniGunBg").GetComponent<Animation>().Stop();
                }
                // CurSelectItemIndex still holds the item whose click requested video 6.
                nr.GetChild(CurSelectItemIndex).Find("GunInfo/AniGunBg").GetComponent<Animation>().Play();
                nr.GetChild(CurSelectItemIndex).Find("ImgEquipped").gameObject.SetActive(true);

                RefreshScrollViewItem();

                //若是在首界面选枪 则直接开始游戏
                MainCanvas.transform.Find("MenuPanel").GetComponent<MenuPanel>().ButtonPlayGameClick();
                break;
            case 7:
                //播放池升级动画  延迟
                MainCanvas.transform.Find("PanelUpgradeWeapon").gameObject.SetActive(false);
                // Invoke calls upgradeWeapon by name after half a second, and the offer panel is
                // already hidden when it runs.
                Invoke("upgradeWeapon",0.5f);
                break;
            case 8:
                //更新当前次数
                JsonData curUpgradeData = WeaponManager.Instance.allWeaponsDic[CurSelectGunId];
                // The count is stored as text on the weapon record, and this read-modify-write
                // through ChangeWeaponPropertyData adds exactly one per reward.
                int curTimes = int.Parse(curUpgradeData["CurAdTimes"].ToString());
                curTimes ++;
                WeaponManager.Instance.ChangeWeaponPropertyData(CurSelectGunId, "CurAdTimes", curTimes.ToString());
                RefreshGroupTwoView(CurSelectGunId);

                RefreshScrollViewItem();
                break;
        }

    }
    #endregion

    public void PanelVieoClose(int id)
    {
        switch (id)
        {
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
        }
    }
}
