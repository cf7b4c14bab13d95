/*
 * Drives a three-button weapon slot bar (0 main weapon, 1 pistol, 2 secondary) that rotates like a
 * carousel. Start locks slots by player level, fills icons and badges, records the three screen
 * positions and puts the saved selection in the centre. When isBattleUpLV is set, a delayed call
 * may then pick a slot by itself. Every click goes through ButtonSlotClick, which can charge
 * diamonds to unlock the secondary slot, saves CurSelectWeaponType and rotates the buttons with
 * runAction. It then toggles the weapon list in MainScene or swaps the equipped weapon in other
 * scenes. CurSelectIndex is the shared state: the slot now centred, or -1 for none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;

public class SlotButtons : MonoBehaviour
{
    /// <summary>
    /// Scene root found by the name "Canvas" in Start; the message box, tutorial and weapon list
    /// are all reached through it, so it must exist before any click.
    /// </summary>
    GameObject MainCanvas;
    /// <summary>
    /// Set once in Start: slot 0 opens at level 5 and slot 2 at level 10, and ButtonSlotClick
    /// ignores clicks on a locked slot.
    /// </summary>
    bool MainWeaponIsLock;
    bool SecWeaponIsLock;
    /// <summary>
    /// World positions of the left, centre and right places in the carousel, read from BtnSlot0-2
    /// in Start and raised by the banner height when a banner can show; runAction moves buttons
    /// between them, with pos1 the centre.
    /// </summary>
    Vector3 pos0;
    Vector3 pos1;
    Vector3 pos2;

    /// <summary>
    /// Order matters here: lock and unlock overlays are switched on before RefreshSlotButtonGun
    /// runs, so those slots skip the level-up dot, and positions are read before runAction reorders
    /// siblings.
    /// </summary>
    void Start()
    {
        MainCanvas = GameObject.Find("Canvas");

        for(int i = 0; i < transform.childCount; ++i)
        {
            // A for-loop variable is one variable shared by every lambda, so each listener needs
            // its own copy; without it every button would pass the final count.
            int tempI = i;
            transform.GetChild(i).GetComponent<Button>().onClick.AddListener(()=>{ButtonSlotClick(tempI);});
        }

        // Below level 5 the main slot hides all its children and shows only the lock image and
        // level text.
        if (GameDataManager.Instance.Level >= 5)
        {
            MainWeaponIsLock = false;
        }
        else
        {
            MainWeaponIsLock = true;

            // Slots are read by child position here, before runAction reorders siblings; later
            // code finds them by name instead.
            Transform btn0Tran = transform.GetChild(0);
            for(int i = 0; i < btn0Tran.childCount; ++i)
            {
                btn0Tran.GetChild(i).gameObject.SetActive(false);
            }
            btn0Tran.Find("ImgLock").gameObject.SetActive(true);
            btn0Tran.Find("TextLV").gameObject.SetActive(true);
        }

        // From level 10 the secondary slot is usable, but until SecondaryIsUnlock is set it shows
        // the unlock image and a price of 200 diamonds, the same amount ButtonSlotClick charges.
        if (GameDataManager.Instance.Level >= 10)
        {
            SecWeaponIsLock = false;
            if (!GameDataManager.Instance.SecondaryIsUnlock)
            {
                Transform btn0Tran = transform.GetChild(2);
                for (int i = 0; i < btn0Tran.childCount; ++i)
                {
                    btn0Tran.GetChild(i).gameObject.SetActive(false);
                }
                btn0Tran.Find("ImgUnlock").gameObject.SetActive(true);
                btn0Tran.Find("TextDiamond").gameObject.SetActive(true);
                btn0Tran.Find("TextDiamond").GetComponent<Text>().text = (200).ToString();
            }
        }
        else
        {
            SecWeaponIsLock = true;

            Transform btn0Tran = transform.GetChild(2);
            for (int i = 0; i < btn0Tran.childCount; ++i)
            {
                btn0Tran.GetChild(i).gameObject.SetActive(false);
            }
            btn0Tran.Find("ImgLock").gameObject.SetActive(true);
            btn0Tran.Find("TextLV").gameObject.SetActive(true);
        }
        
        // All ImgUsed markers are cleared first, so only the saved slot's marker ends up shown.
        closeSlotButtonSelectSign();
        transform.GetChild(GameDataManager.Instance.CurSelectWeaponType).Find("ImgUsed").gameObject.SetActive(true);

        RefreshSlotButtonGun(GameDataManager.Instance.MainWeaponId, 0);
        RefreshSlotButtonGun(GameDataManager.Instance.PistolId, 1);
        RefreshSlotButtonGun(GameDataManager.Instance.SecondaryWeaponId, 2);

        
        pos0 = transform.Find("BtnSlot0").position;
        pos1 = transform.Find("BtnSlot1").position;
        pos2 = transform.Find("BtnSlot2").position;
        // The banner height is added as-is to world y, so the carousel sits higher by that many
        // units when a banner can show.
        if (IvySdk.Instance.GetCanShowBanner())
        {
            int bannerHeight = IvySdk.Instance.GetBannerHeight();
            pos0.y += bannerHeight;
            pos1.y += bannerHeight;
            pos2.y += bannerHeight;
        }
        // isInit snaps the buttons into place without tweening; CurSelectIndex stays -1, so the
        // first click on any slot takes the open path rather than the toggle-close path.
        runAction(GameDataManager.Instance.CurSelectWeaponType, true);

        // With a trial weapon set, its slot comes from the first entry of its SlotLimit data and
        // that slot gets the max-level free trial badge; RefreshSlotButtonGun hides the badge
        // again while the trial is in use.
        if (WeaponManager.Instance.TryWeaponId != "")
        {
            int index = (int)WeaponManager.Instance.allWeaponsDic[WeaponManager.Instance.TryWeaponId]["SlotLimit"][0];
            string btnSlot = "BtnSlot"+ index;
            transform.Find(btnSlot + "/ImgMaxLevelFreeTrial").gameObject.SetActive(true);
        }
        RefreshLanguageView();
        gameObject.GetComponent<Animation>().Play("WeaponSlotIn");
        
        // Runs 0.1 s later through Invoke, after the rest of Start has placed the slots.
        Invoke("CountPowerForUpLv", 0.1f);
    }

    void Awake()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// When isBattleUpLV is set, picks a slot to open by itself, preferring a weapon below level
    /// 100. Below level 5 it picks the pistol. While the secondary is unavailable it compares main
    /// and pistol: if both are below 100 the stronger wins, a tie going to the main weapon;
    /// otherwise index is 1 when the main weapon is at 100 or more, else 0. The result goes through
    /// ButtonSlotClick, so lock checks and saving still apply.
    /// </summary>
    void CountPowerForUpLv()
    {
        if (GameDataManager.Instance.isBattleUpLV)
        {
            int index = 1;
            if (GameDataManager.Instance.Level < 5)
            {
                index = 1;
            }
            else if (GameDataManager.Instance.Level < 10 || !GameDataManager.Instance.SecondaryIsUnlock)
            {
                if (int.Parse(WeaponManager.Instance.allWeaponsDic[GameDataManager.Instance.MainWeaponId]["LV"].ToString()) < 100 && int.Parse(WeaponManager.Instance.allWeaponsDic[GameDataManager.Instance.PistolId]["LV"].ToString()) < 100)
                {
                    if (WeaponManager.Instance.GetPower(GameDataManager.Instance.MainWeaponId) < WeaponManager.Instance.GetPower(GameDataManager.Instance.PistolId))
                    {
                        index = 1;
                    }
                    else
                    {
                        index = 0;
                    }
                }
                else if (int.Parse(WeaponManager.Instance.allWeaponsDic[GameDataManager.Instance.MainWeaponId]["LV"].ToString()) >= 100)
                {
                    index = 1;
                }
                else
                {
                    index = 0;
                }
            }
            else
            {
                // With all three slots open, powers are sorted ascending and walked from the
                // highest, taking the first weapon below level 100. Example: main 300, pistol 500,
                // secondary 400 are walked as 500, 400, 300, so the pistol wins unless it is
                // maxed, then the secondary. If all are maxed, index stays 1.
                int maingunPower = WeaponManager.Instance.GetPower(GameDataManager.Instance.MainWeaponId);
                int pistolPower = WeaponManager.Instance.GetPower(GameDataManager.Instance.PistolId);
                int secondaryPower = WeaponManager.Instance.GetPower(GameDataManager.Instance.SecondaryWeaponId);
                // Power values are used as keys; of two weapons with equal power the first added
                // keeps the key, so a tie goes to the main weapon, then the pistol.
                Dictionary<string, string> weaponIdByPower = new Dictionary<string, string>();
                
                weaponIdByPower.Add(maingunPower.ToString(), GameDataManager.Instance.MainWeaponId);
                weaponIdByPower.TryAdd(pistolPower.ToString(), GameDataManager.Instance.PistolId);
                weaponIdByPower.TryAdd(secondaryPower.ToString(), GameDataManager.Instance.SecondaryWeaponId);

                ArrayList arrayPower = new ArrayList();
                arrayPower.Add(maingunPower);
                arrayPower.Add(pistolPower);
                arrayPower.Add(secondaryPower);
                arrayPower.Sort();

                for (int i = 0; i < arrayPower.Count; ++i)
                {
                    string power = arrayPower[arrayPower.Count - 1 - i].ToString();
                    string weaponId = weaponIdByPower[power];
                    
                    if (int.Parse(WeaponManager.Instance.allWeaponsDic[weaponId]["LV"].ToString()) < 100)
                    {
                        if (weaponId.Equals(GameDataManager.Instance.MainWeaponId))
                        {
                            index = 0;
                            break;
                        }
                        else if (weaponId.Equals(GameDataManager.Instance.PistolId))
                        {
                            index = 1;
                            break;
                        }
                        else
                        {
                            index = 2;
                            break;
                        }
                    }
                }
            }
            ButtonSlotClick(index);
        }
    }
    /// <summary>
    /// Reloads the language-dependent trial image (the _CN sprite when LanguageSelect is 0) and two
    /// text labels on every slot; each child must contain ImgOnTrial, ImgNewWeapon/Text and
    /// ImgMaxLevelFreeTrial/Text.
    /// </summary>
    public void RefreshLanguageView()
    {
        string onTrialWord = (GameDataManager.Instance.LanguageSelect == 0) ? "uiassets/main/OnTrial_CN" : "uiassets/main/OnTrial";

        for(int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).Find("ImgOnTrial").GetComponent<Image>().sprite = Resources.Load(onTrialWord, typeof(Sprite)) as Sprite;
            transform.GetChild(i).Find("ImgNewWeapon/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1064");
            transform.GetChild(i).Find("ImgMaxLevelFreeTrial/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1044");
        }
    }

    /// <summary>
    /// Hides the ImgUsed marker on every child; callers show one afterwards.
    /// </summary>
    void closeSlotButtonSelectSign()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).Find("ImgUsed").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Called after the secondary slot is bought: hides every overlay on BtnSlot2, shows only its
    /// background and icon, and closes the message box.
    /// </summary>
    public void RefreshUnlockSecWeapon()
    {
        Transform btn0Tran = transform.Find("BtnSlot2");
        for (int i = 0; i < btn0Tran.childCount; ++i)
        {
            btn0Tran.GetChild(i).gameObject.SetActive(false);
        }
        btn0Tran.Find("ImgBG").gameObject.SetActive(true);
        btn0Tran.Find("ImgIcon").gameObject.SetActive(true);

        ButtonMessageBoxCancel();
    }
    /// <summary>
    /// Shows weaponId in slot index; index -1 means the centred slot, so CurSelectIndex must then
    /// be 0 to 2. The icon loads from Resources by the weapon's ID field.
    /// </summary>
    public void RefreshSlotButtonGun(string weaponId, int index = -1)
    {
        int _index = index;
        if (index == -1)
        {
            _index = CurSelectIndex;
        }
        JsonData weaponData = WeaponManager.Instance.allWeaponsDic[weaponId];
        string iconPath = "uiassets/weapons/" + weaponData["ID"];
        string btnSlot = "BtnSlot" + _index;

        //如果是临时的武器，判断是否显示(加了试用枪不显示)
        transform.Find(btnSlot + "/ImgOnTrial").gameObject.SetActive(false);
        // The trial badge shows only when this weapon is the trial weapon and both CanTryWeapon
        // and UseTryWeapon are true, and it replaces the max-level free trial badge.
        if (WeaponManager.Instance.TryWeaponId != ""
            && WeaponManager.Instance.TryWeaponId.Equals(weaponId)
            && WeaponManager.Instance.CanTryWeapon
            && WeaponManager.Instance.UseTryWeapon)
        {
            transform.Find(btnSlot + "/ImgOnTrial").gameObject.SetActive(true);
            transform.Find(btnSlot + "/ImgMaxLevelFreeTrial").gameObject.SetActive(false);
        }
        
        transform.Find(btnSlot + "/ImgIcon").GetComponent<Image>().sprite = Resources.Load(iconPath, typeof(Sprite)) as Sprite;

        // The level-up dot is changed only in MainScene and only for slots with neither the lock
        // nor the unlock overlay active; in other cases its state is left as it was.
        if (SceneManager.GetActiveScene().name == "MainScene" && !transform.Find(btnSlot + "/ImgLock").gameObject.activeSelf && !transform.Find(btnSlot + "/ImgUnlock").gameObject.activeSelf)
        {
            //是否可以显示提升小红点
            if (EnoughLevelUp(weaponData["ID"].ToString()))
            {
                transform.Find(btnSlot + "/ImgLvUp").gameObject.SetActive(true);
                transform.Find(btnSlot + "/ImgLvUp").GetComponent<Animation>().Play();
            }
            else
            {
                transform.Find(btnSlot + "/ImgLvUp").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// True when the player can afford the next level of weaponId. Maxed weapons (100 or more) and
    /// the trial weapon return false. The cost row is keyed by the current level as a string, and a
    /// Diamond price is checked before Coins. Example: LV 12, row "12" with Coins 500 and 600 coins
    /// held gives true; a row with neither key gives false.
    /// </summary>
    public bool EnoughLevelUp(string weaponId)
    {
        JsonData weaponData = WeaponManager.Instance.allWeaponsDic[weaponId];
        Dictionary<string, JsonData> weaponLvData = WeaponManager.Instance.allWeaponLvDataDic[weaponId];

        int LV = int.Parse(weaponData["LV"].ToString());
        
        //满级和免费试用不需要升级
        if ( LV >= 100 )
        {
            return false;
        }
        if (weaponId.Equals(WeaponManager.Instance.TryWeaponId))
        {
            return false;
        }
        
        JsonData weaponUp = weaponLvData[LV.ToString()];
        if (weaponUp.ContainsKey("Diamond"))
        {
            return GameDataManager.Instance.Diamond >= int.Parse(weaponUp["Diamond"].ToString());
        }
        else if (weaponUp.ContainsKey("Coins"))
        {
            return GameDataManager.Instance.Coins >= int.Parse(weaponUp["Coins"].ToString()) ? true : false;
        }
        return false;
    }
    /// <summary>
    /// Slot now centred with the weapon list open, or -1 for none; also the previous selection that
    /// runAction compares with to pick a direction.
    /// </summary>
    int CurSelectIndex = -1;

    /// <summary>
    /// Rotates the carousel so slot i sits at the centre (pos1, scale 1) and the other two at the
    /// sides (scale 0.8). outI is the previous slot and innerI the next, wrapping: i = 0 gives outI
    /// 2 at pos0 and innerI 1 at pos2. isInit sets positions at once; otherwise DOTween moves them
    /// over 0.5 s.
    /// </summary>
    void runAction(int i, bool isInit = false)
    {
        // A move to the next slot (0 to 1, 1 to 2, 2 to 0) counts as clockwise; anything else,
        // including CurSelectIndex -1, does not.
        bool clockwise = false;
        if (CurSelectIndex == 0)
        {
            if(i == 1)
            {
                clockwise = true;
            }
            else
            {
                clockwise = false;
            }
        }
        else if (CurSelectIndex == 1)
        {
            if (i == 2)
            {
                clockwise = true;
            }
            else
            {
                clockwise = false;
            }
        }
        else if (CurSelectIndex == 2)
        {
            if (i == 0)
            {
                clockwise = true;
            }
            else
            {
                clockwise = false;
            }
        }

        int outI = (i - 1) < 0 ? 2 : (i - 1);
        int innerI = (i + 1) > 2 ? 0 : (i + 1);
        string btnName = "BtnSlot";
        // Slot i gets sibling index 2 in both branches so it draws over the others; clockwise only
        // decides which side button draws above the other.
        if (clockwise)
        {
            transform.Find(btnName + i).SetSiblingIndex(2);
            transform.Find(btnName + outI).SetSiblingIndex(1);
            transform.Find(btnName + innerI).SetSiblingIndex(0);
        }
        else
        {
            transform.Find(btnName + i).SetSiblingIndex(2);
            transform.Find(btnName + outI).SetSiblingIndex(0);
            transform.Find(btnName + innerI).SetSiblingIndex(1);
        }

        if (isInit)
        {
            transform.Find(btnName + i).position = pos1;
            transform.Find(btnName + i).localScale = new Vector3(1, 1, 1);
            transform.Find(btnName + outI).position = pos0;
            transform.Find(btnName + outI).localScale = new Vector3(0.8f, 0.8f, 0.8f);
            transform.Find(btnName + innerI).position = pos2;
            transform.Find(btnName + innerI).localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        else
        {
            transform.Find(btnName + i).DOMove(pos1, 0.5f);
            transform.Find(btnName + i).DOScale(1,0.5f);
            transform.Find(btnName + outI).DOMove(pos0, 0.5f);
            transform.Find(btnName + outI).DOScale(0.8f,0.5f);
            transform.Find(btnName + innerI).DOMove(pos2, 0.5f);
            transform.Find(btnName + innerI).DOScale(0.8f,0.5f);
        }
    }

    /// <summary>
    /// OK in the unlock dialog: closes the box and, if reward ad 5 is available, counts an "unlock"
    /// event and shows that ad.
    /// </summary>
    void ButtonMessageBoxOk()
    {
        ButtonMessageBoxCancel();

        if (ADControl.Instance.HasRewardAd(5))
        {
            ADControl.Instance.CountEvent("unlock");
            ADControl.Instance.ShowVideoAd(5);
        }
    }

    void ButtonMessageBoxCancel()
    {
        MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(false);
    }

    /// <summary>
    /// Single entry for slot clicks, from the buttons and from CountPowerForUpLv. Clicks on a
    /// locked slot do nothing. A secondary slot that is open by level but not yet bought is never
    /// selected: the click either buys it or opens the message box, then returns.
    /// </summary>
    public void ButtonSlotClick(int i)
    {
        if (i == 0 && MainWeaponIsLock)
        {
            return;
        }
        if (i == 2 && SecWeaponIsLock)
        {
            return;
        }
        //解锁
        if (i == 2 && GameDataManager.Instance.Level >= 10 && !GameDataManager.Instance.SecondaryIsUnlock)
        {
            if (200 <= GameDataManager.Instance.Diamond)
            {
                GameDataManager.Instance.SecondaryIsUnlock = true;
                CoinAndDiamondGroup.instance.RefreshDiamondData(200, "-", true);
                RefreshUnlockSecWeapon();

            }
            else
            {
                // The shared message box keeps its listeners between uses, so they are removed
                // before new ones are added; without that, repeated clicks would stack handlers.
                // With a reward ad both OK and close are shown; without one only close is, with
                // different content text.
                if (ADControl.Instance.HasRewardAd(5))
                {
                    MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(true);
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1084");
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextContent").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1085");
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1086");

                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").GetComponent<Button>().onClick.RemoveAllListeners();
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.RemoveAllListeners();

                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").GetComponent<Button>().onClick.AddListener(() => { ButtonMessageBoxOk(); });
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.AddListener(() => { ButtonMessageBoxCancel(); });

                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").gameObject.SetActive(true);
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").gameObject.SetActive(true);
                }
                else
                {
                    MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(true);
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1084");
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextContent").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1087");
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1086");

                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").GetComponent<Button>().onClick.RemoveAllListeners();
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.RemoveAllListeners();

                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.AddListener(() => { ButtonMessageBoxCancel(); });

                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").gameObject.SetActive(false);
                    MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").gameObject.SetActive(true);
                }
            }
            return;
        }
        // When TeachingControl reports that step 7 can show, step 8 is shown.
        if(MainCanvas.transform.Find("Teaching").GetComponent<TeachingControl>().CheckShow(7))
            MainCanvas.transform.Find("Teaching").GetComponent<TeachingControl>().Show(8);
        
        Scene scene = SceneManager.GetActiveScene();
        closeSlotButtonSelectSign();
        transform.Find("BtnSlot" + i + "/ImgUsed").gameObject.SetActive(true);
        // The chosen slot is saved even when the click below closes the list again.
        GameDataManager.Instance.CurSelectWeaponType = i;
        GameDataManager.Instance.SaveData();
        switch (scene.name)
        {
            case "MainScene":
                // A click on the centred slot closes the list: CurSelectIndex goes back to -1, the
                // out animation starts, and the list object is disabled 0.1 s later by
                // WeaponListClose.
                if (CurSelectIndex == i)
                {
                    CurSelectIndex = -1;
                    MainCanvas.transform.Find("GroupWeaponListNew").GetComponent<Animation>().Play("WeaponListOut");
                    Invoke("WeaponListClose", 0.1f);
                    break;
                }
                runAction(i);
                CurSelectIndex = i;

                MainCanvas.transform.Find("GroupWeaponListNew").gameObject.SetActive(true);
                MainCanvas.transform.Find("GroupWeaponListNew").GetComponent<GroupWeaponList>().initScrollView(i);

                // With a banner, the list group is tweened to a y above BtnSlot0, a fixed offset
                // scaled by the canvas's localScale.y, in place of the in animation.
                if (IvySdk.Instance.GetCanShowBanner())
                {
                    Vector2 pos = new Vector2(MainCanvas.transform.Find("GroupWeaponListNew/GroupOne1").position.x, 0);
                    pos.y = MainCanvas.transform.Find("SlotButtons/BtnSlot0").position.y + 586.5f * MainCanvas.transform.localScale.y;
                    Debug.Log("local scale :" + MainCanvas.transform.localScale.y);
                    MainCanvas.transform.Find("GroupWeaponListNew/GroupOne1").DOMove(pos, 0.33f);
                }
                else
                {
                    MainCanvas.transform.Find("GroupWeaponListNew").GetComponent<Animation>().Play("WeaponListIn");
                }
                

                Debug.Log("local move :" + MainCanvas.transform.Find("SlotButtons/BtnSlot0").position);
                Debug.Log("local move2 :" + MainCanvas.transform.Find("GroupWeaponListNew/GroupOne1").position);
                StartCoroutine(logPos());
                Debug.Log("play anim");
                break;
            default:
                // Outside MainScene a repeat click does nothing more. Otherwise the slot's weapon
                // is equipped, with the trial weapon put in its place when a trial is in use and
                // TryWeaponType equals this slot.
                if (CurSelectIndex == i)
                {
                    break;
                }
                runAction(i);
                CurSelectIndex = i;

                string currentWeaponId = i == 0 ? GameDataManager.Instance.MainWeaponId : i == 1 ? GameDataManager.Instance.PistolId : GameDataManager.Instance.SecondaryWeaponId;
                
                //判断是否为临时枪使用
                currentWeaponId = (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.UseTryWeapon) ? (WeaponManager.Instance.TryWeaponType == i ? WeaponManager.Instance.TryWeaponId : currentWeaponId) : currentWeaponId;

                Weapon.ChangeWeapon(currentWeaponId, false);
                break;
        }
    }
    /// <summary>
    /// Logs the same two positions again one second later for comparison.
    /// </summary>
    IEnumerator logPos()
    {
        yield return new WaitForSeconds(1f);
        Debug.Log("local move :" + MainCanvas.transform.Find("SlotButtons/BtnSlot0").position);
        Debug.Log("local move2 :" + MainCanvas.transform.Find("GroupWeaponListNew/GroupOne1").position);
    }
    void WeaponListClose()
    {
        MainCanvas.transform.Find("GroupWeaponListNew").gameObject.SetActive(false);
    }

    /// <summary>
    /// Lets other code reset the selection so the next click on any slot counts as a new one.
    /// </summary>
    public void ClearCurSelectIndex()
    {
        CurSelectIndex = -1;
    }
}
