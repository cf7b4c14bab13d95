/*
 * Runs the in-battle HUD as a scene-wide singleton. On Start it reads the level and the chosen
 * weapons from GameDataManager and WeaponManager. After that, other scripts call its public
 * methods to report kills, head shots, drops, damage, ammo and buff pickups, and it redraws the
 * matching UI with sounds and tweens. Two counters end a level: when the enemy count reaches zero
 * the win panel is scheduled, and when life reaches zero the lose panel opens at once, with a
 * latch keeping each from firing twice. Pausing sets Time.timeScale to 0 together with IsPause and
 * perspectiveIsCanMove, and the stay, cancel and revive paths restore them. Rewarded videos flow
 * through showVideo, PanelVideoResult and PanelVieoClose, which share curAdValue and two result
 * flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;

public class HUD : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so callers reach whichever HUD woke last through HUD.instance.
    /// </summary>
    public static HUD instance;
    /// <summary>
    /// The root canvas is found by the name Canvas in Start. The win, lose, message and teaching
    /// panels and the coin counter are looked up beneath it, so Start must have run before any
    /// method that uses them.
    /// </summary>
    private GameObject MainCanvas;
    /// <summary>
    /// Per-level loot totals. RefreshDropGoods fills them, the win panel shows them, and both
    /// panels credit them. The lose panel then zeroes them.
    /// </summary>
    private int curLevelDropDiamonds;
    private int curLevelNormlKillCoins;
    private int curLevelHeadKillCoins;
    /// <summary>
    /// Each buff has an on flag and a UTC start time, and its Open method sets both. Update drives
    /// a buff's timer only while its flag is set, and the timer clears the flag when it expires.
    /// </summary>
    private bool IsOpenFence = false;
    private DateTime FenceTime;
    private bool IsOpenInfinityAmmo = false;
    private DateTime InfinityAmmoTime;
    private bool IsOpenRapidReload = false;
    private DateTime RapidReloadTime;

    /// <summary>
    /// 0 shows the slot buttons. 1, the value passed after a gatling video, shows the temporary
    /// weapon slot instead and blocks manual reloads.
    /// </summary>
    private int curWeaponState = 0;
    private bool autoFireState = false;
    private bool IsPasue = false;
    /// <summary>
    /// isInitWinPanel is set once the last enemy is gone and turns later enemy updates into no-ops.
    /// isInitLosePanel is set when life reaches zero and blocks damage, broken-screen and claw-mark
    /// calls until a revive clears it.
    /// </summary>
    private bool isInitWinPanel = false;
    private bool isInitLosePanel = false;
    /// <summary>
    /// Turned on for five seconds after a revive. While it is on, damage calls to RefreshLife
    /// return before changing life.
    /// </summary>
    private bool isInvincible = false;
    /// <summary>
    /// Set only when a video of the GATLING ad type pays out. From then on, the super fire button
    /// switches weapon directly, with no dialog, for the rest of the battle.
    /// </summary>
    private bool isCanUseJiaTeLin = false;
    /// <summary>
    /// headKillBatterNum counts head shots since the banner last faded to zero, and headKillMax
    /// keeps the largest combo for the second display. isStartHeadKill lets Update fade the banner.
    /// </summary>
    private int headKillBatterNum = 0;
    private int headKillMax = 0;
    private bool isStartHeadKill = false;
    /// <summary>
    /// Keeps PlayReloadUiAni from restarting the reload animation on every call. RefreshAmmoText
    /// and ClawMark stop the animation and clear this flag.
    /// </summary>
    private bool isPlayReloadAni = false;
    /// <summary>
    /// The last current-ammo value given to RefreshAmmoText. A manual reload is refused while it is
    /// 0 or less.
    /// </summary>
    private int curWeaponAmmo = 0;
    /// <summary>
    /// Outcome flags for the current rewarded video. showVideo clears them and PanelVideoResult
    /// sets them, and PanelVieoClose grants a reward only when the matching flag is set.
    /// </summary>
    private bool isVideoReviveFinish = false;
    private bool isVideoDoubleReward = false;
    /// <summary>
    /// Ranges from 0 to 5 through RefreshLife. The bar draws life / 5, so a life of 3 fills 0.6 of
    /// it.
    /// </summary>
    private int life = 5;
    /// <summary>
    /// Incremented each time the lose panel opens in this battle. While it is 1, the revive button
    /// is always offered.
    /// </summary>
    private int curReviveNum = 0;

    /// <summary>
    /// Both start at 100, so the enemy bar reads 100/100, that is full, until InitAllEnemy replaces
    /// them with the counted total.
    /// </summary>
    private int curEnemyNum = 100;
    private int allEnemyNum = 100;
    private bool perspectiveIsCanMove = true;
    /// <summary>
    /// Size tier of the next banner jump: 1, 2 and 3 each have their own scales, and every value
    /// above 3 shares the largest. It is incremented only when the jump plays, and reset to 1 when
    /// the banner fades out.
    /// </summary>
    private int headKillAniIndex = 1;
    /// <summary>
    /// Ad type of the video in progress, or -1 when none is. PanelVieoClose reads it and then
    /// resets it to -1.
    /// </summary>
    private int curAdValue = -1;

    /// <summary>
    /// Raw access with no cap, effects or redraw. RefreshLife is the path that clamps at 5, plays
    /// hurt cues, redraws the bar and opens the lose panel.
    /// </summary>
    public int Life
    {
        set
        {
            life = value;
        }
        get
        {
            return life;
        }
    }

    /// <summary>
    /// Cleared whenever this HUD pauses or shows the win or lose panel. The stay, gatling cancel,
    /// gatling video-close and revive paths set it again.
    /// </summary>
    public bool PerspectiveIsCanMove
    {
        set
        {
            perspectiveIsCanMove = value;
        }
        get
        {
            return perspectiveIsCanMove;
        }
    }

    public bool AutoFireState
    {
        get
        {
            return autoFireState;
        }
    }

    /// <summary>
    /// Set together with Time.timeScale wherever this HUD pauses or resumes the battle.
    /// </summary>
    public bool IsPause
    {
        set
        {
            IsPasue = value;
        }
        get
        {
            return IsPasue;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        GameDataManager.Instance.RandomTryWeapon++;
        this.MainCanvas = GameObject.Find("Canvas");
        // Shows the current, previous and next level numbers. The previous badge is hidden on
        // level 1, where it would read 0.
        Transform imgLevelGroup = transform.Find("HUDTitle/ImgLevelGroup");
        imgLevelGroup.Find("TextCurrentLevel").GetComponent<Text>().text = GameDataManager.Instance.Level.ToString();
        imgLevelGroup.Find("ImgLastLevel/TextLastLevel").GetComponent<Text>().text = (GameDataManager.Instance.Level - 1).ToString();
        imgLevelGroup.Find("ImgNextLevel/TextLastLevel").GetComponent<Text>().text = (GameDataManager.Instance.Level + 1).ToString();
        imgLevelGroup.Find("ImgLastLevel").gameObject.SetActive((GameDataManager.Instance.Level - 1) == 0 ? false : true);

        // The icon under the follow button is shown while IsFixedPerspective is true, the same
        // rule ButtonGenSuiClick applies after toggling.
        transform.Find("BtnGenSui/Image").gameObject.SetActive(GameDataManager.Instance.IsFixedPerspective);

        // Draws life, the enemy bar and the throw slot from their starting values before the first
        // frame.
        RefreshLifeGroup();
        RefreshEnemyUi();
        RefreshThrowSlotView();
        RefreshViewForLanguage();//添加语言切换
        // Chooses the weapon of the selected slot type: 0 main, 1 pistol, 2 secondary. A try
        // weapon replaces it only when it is allowed, in use and of that same type. Any other type
        // leaves the id empty.
        string curUseWeaponId = "";
        if (GameDataManager.Instance.CurSelectWeaponType == 0)
        {
            curUseWeaponId = GameDataManager.Instance.MainWeaponId;
            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 0 && WeaponManager.Instance.UseTryWeapon)
            {
                curUseWeaponId = WeaponManager.Instance.TryWeaponId;
            }
        }
        else if (GameDataManager.Instance.CurSelectWeaponType == 1)
        {
            curUseWeaponId = GameDataManager.Instance.PistolId;
            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 1 && WeaponManager.Instance.UseTryWeapon)
            {
                curUseWeaponId = WeaponManager.Instance.TryWeaponId;
            }
        }
        else if (GameDataManager.Instance.CurSelectWeaponType == 2)
        {
            curUseWeaponId = GameDataManager.Instance.SecondaryWeaponId;
            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 2 && WeaponManager.Instance.UseTryWeapon)
            {
                curUseWeaponId = WeaponManager.Instance.TryWeaponId;
            }
        }

        Weapon.ChangeWeapon(curUseWeaponId, true);

        AddTrackEventGunId();
        // Level 1 shows one teaching step after 1 s. Level 5 with the pistol type selected first
        // clicks slot 0 and shows another step after 1.5 s. Invoke runs on scaled time, so a pause
        // delays both.
        if (GameDataManager.Instance.Level == 1)
        {
            Invoke("initTeaching", 1);
        }
        else if (GameDataManager.Instance.Level == 5 && GameDataManager.Instance.CurSelectWeaponType == 1)
        {
            GameObject.Find("SlotButtons").GetComponent<SlotButtons>().ButtonSlotClick(0);
            Invoke("initTeaching2", 1.5f);
        }
    }

    void Update()
    {
        if (IsOpenFence)
            updateFence();
        if (IsOpenInfinityAmmo)
            updateInfinityAmmo();
        if (IsOpenRapidReload)
            updateRapidReload();
        // Alpha drops by 0.005 per frame, so a full banner fades in 200 frames, about 3.3 s at 60
        // fps. At 0 the combo and size tier reset, so the next head shot starts a new combo.
        if (isStartHeadKill)
        {
            transform.Find("GroupHeadShot").GetComponent<CanvasGroup>().alpha = transform.Find("GroupHeadShot").GetComponent<CanvasGroup>().alpha - 0.005f;
            if (transform.Find("GroupHeadShot").GetComponent<CanvasGroup>().alpha <= 0)
            {
                headKillBatterNum = 0;
                headKillAniIndex = 1;
                isStartHeadKill = false;
            }
        }
    }

    /// <summary>
    /// Sends one gun_used event per weapon available at this level, using its Name entry. Below
    /// level 5 that is only the pistol; from level 5 it is the main weapon and the pistol; from
    /// level 10 with the secondary unlocked it is all three. Each slot's id is swapped for an
    /// active try weapon of the same type.
    /// </summary>
    private void AddTrackEventGunId()
    {
        List<string> lstGunId = new List<string>();
        string mainWeaponId = GameDataManager.Instance.MainWeaponId;
        string pistolWeaponId = GameDataManager.Instance.PistolId;
        string secondaryWeaponId = GameDataManager.Instance.SecondaryWeaponId;
        if (GameDataManager.Instance.Level < 5)
        {
            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 1 && WeaponManager.Instance.UseTryWeapon)
            {
                pistolWeaponId = WeaponManager.Instance.TryWeaponId;
            }

            lstGunId.Add(pistolWeaponId);
        }
        else if (GameDataManager.Instance.Level >= 5 && (GameDataManager.Instance.Level < 10 || !GameDataManager.Instance.SecondaryIsUnlock))
        {
            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 0 && WeaponManager.Instance.UseTryWeapon)
            {
                mainWeaponId = WeaponManager.Instance.TryWeaponId;
            }

            lstGunId.Add(mainWeaponId);

            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 1 && WeaponManager.Instance.UseTryWeapon)
            {
                pistolWeaponId = WeaponManager.Instance.TryWeaponId;
            }

            lstGunId.Add(pistolWeaponId);
        }
        else
        {
            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 0 && WeaponManager.Instance.UseTryWeapon)
            {
                mainWeaponId = WeaponManager.Instance.TryWeaponId;
            }

            lstGunId.Add(mainWeaponId);

            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 1 && WeaponManager.Instance.UseTryWeapon)
            {
                pistolWeaponId = WeaponManager.Instance.TryWeaponId;
            }

            lstGunId.Add(pistolWeaponId);

            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 2 && WeaponManager.Instance.UseTryWeapon)
            {
                secondaryWeaponId = WeaponManager.Instance.TryWeaponId;
            }

            lstGunId.Add(secondaryWeaponId);
        }

        foreach (string item in lstGunId)
        {
            string name = WeaponManager.Instance.allWeaponsDic[item]["Name"].ToString();
            Debug.Log("HUD WEAPON I" + name);
            RiseSdk.Instance.TrackEvent("gun_used", name, name, 1);
        }
    }

    /// <summary>
    /// Shows its teaching step once only. The step's TeachData flag is set and saved before the
    /// panel opens, so a later visit to level 1 skips it.
    /// </summary>
    void initTeaching()
    {
        string teachingStep = "teach3";
        if (!GameDataManager.Instance.TeachData[teachingStep])
        {
            GameDataManager.Instance.TeachData[teachingStep] = true;
            GameDataManager.Instance.SaveData();
            MainCanvas.transform.Find("Teaching").GetComponent<TeachingControl>().Show(3);
        }
    }

    /// <summary>
    /// Follows the same once-only pattern as initTeaching, with its own step key.
    /// </summary>
    void initTeaching2()
    {
        string teachingStep = "teach6";
        if (!GameDataManager.Instance.TeachData[teachingStep])
        {
            GameDataManager.Instance.TeachData[teachingStep] = true;
            GameDataManager.Instance.SaveData();
            MainCanvas.transform.Find("Teaching").GetComponent<TeachingControl>().Show(6);
        }
    }

    // 添加语言切换

    private void RefreshViewForLanguage()
    {
        // LanguageSelect 0 picks the sprite with the _CN suffix; any other value picks the plain
        // one. Each sprite is loaded from Resources by path.
        string btnReloadPath = (GameDataManager.Instance.LanguageSelect == 0) ? "uiassets/battle/reload_CN" : "uiassets/battle/reload";
        transform.Find("BtnReloadWeapon").GetComponent<Image>().sprite = Resources.Load(btnReloadPath, typeof(Sprite)) as Sprite;

        string bossWaringPath = (GameDataManager.Instance.LanguageSelect == 0) ? "uiassets/battle/boss_level_tips_CN" : "uiassets/battle/boss_level_tips";
        transform.Find("BossWarning/Image").GetComponent<Image>().sprite = Resources.Load(bossWaringPath, typeof(Sprite)) as Sprite;

        string btnAutoFirePath = (GameDataManager.Instance.LanguageSelect == 0) ? "uiassets/battle/lianshe_CN" : "uiassets/battle/lianshe";
        transform.Find("BtnAUTOFire").GetComponent<Image>().sprite = Resources.Load(btnAutoFirePath, typeof(Sprite)) as Sprite;

        string btnAutoFireIconPath = (GameDataManager.Instance.LanguageSelect == 0) ? "uiassets/battle/lianshe_CN_1" : "uiassets/battle/lianshe_1";
        transform.Find("BtnAUTOFire/BtnAUTOFire").GetComponent<Image>().sprite = Resources.Load(btnAutoFireIconPath, typeof(Sprite)) as Sprite;

        string btnGenSuiBGPath = (GameDataManager.Instance.LanguageSelect == 0) ? "uiassets/battle/gensui_h_CN" : "uiassets/battle/gensui_h";
        transform.Find("BtnGenSui").GetComponent<Image>().sprite = Resources.Load(btnGenSuiBGPath, typeof(Sprite)) as Sprite;

        string btnGenSuiIconPath = (GameDataManager.Instance.LanguageSelect == 0) ? "uiassets/battle/gensui_CN" : "uiassets/battle/gensui";
        transform.Find("BtnGenSui/Image").GetComponent<Image>().sprite = Resources.Load(btnGenSuiIconPath, typeof(Sprite)) as Sprite;

        string groupLifePath = (GameDataManager.Instance.LanguageSelect == 0) ? "uiassets/battle/life_2_CN" : "uiassets/battle/life_2";
        transform.Find("GroupLife").GetComponent<Image>().sprite = Resources.Load(groupLifePath, typeof(Sprite)) as Sprite;

        //buff时间条文字  已注入响应字符串
        transform.Find("BuffTimerGroup/InfinityAmmoGroup/TextInfinityAmmo").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1051");
        transform.Find("BuffTimerGroup/RapidReloadGroup/TextRapidReload").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1052");
        transform.Find("BuffTimerGroup/FenceGroup/TextFence").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1053");

        //左下角连射按钮，立即丢弃按钮文字
        transform.Find("BtnAUTOFire/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1054");
        transform.Find("BtnTempWeaponSlot/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1055");
    }


    /// <summary>
    /// Adds num to one of three per-level totals chosen by the good string and animates the
    /// matching counter; any other string is ignored. Counters update with the final flag false;
    /// the win and lose panels pass true when they credit the totals.
    /// </summary>
    public void RefreshDropGoods(int num, string good)
    {
        if (good.Equals("NormlKillCoin"))
        {
            SAudio.Instance().PlayEffect("OGG/gem.ogg");
            curLevelNormlKillCoins += num;
            MainCanvas.transform.Find("CoinAndDiamondGroup/CoinGroup").GetComponent<Animation>().Play();
            CoinAndDiamondGroup.instance.RefreshCoinData(num, "+", false);
        }
        else if (good.Equals("HeadKillCoin"))
        {
            curLevelHeadKillCoins += num;
            MainCanvas.transform.Find("CoinAndDiamondGroup/CoinGroup").GetComponent<Animation>().Play();
            MainCanvas.transform.Find("CoinAndDiamondGroup").GetComponent<CoinAndDiamondGroup>().RefreshCoinData(num, "+", false);
        }
        else if (good.Equals("Diamond"))
        {
            curLevelDropDiamonds += num;
            MainCanvas.transform.Find("CoinAndDiamondGroup/DiamondGroup").GetComponent<Animation>().Play();
            CoinAndDiamondGroup.instance.RefreshDiamondData(num, "+", false);
        }
    }

    public void BossWarning()
    {
        SAudio.Instance().PlayEffect("warning.ogg");
        transform.Find("BossWarning").gameObject.SetActive(true);
    }

    public void HeadKill(int num)
    {
        // The combo grows by one per head shot, and headKillMax keeps the highest value seen. For
        // example, combos of 2, then 4, then 1 leave it at 4.
        headKillBatterNum++;
        headKillMax = (headKillBatterNum) >= headKillMax ? headKillBatterNum : headKillMax;
        transform.Find("GroupHeadShot2/Text").GetComponent<Text>().text = "X" + headKillMax;
        transform.Find("GroupHeadShot/Image/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1066");
        transform.Find("GroupHeadShot/Image/TextCoin").GetComponent<Text>().text = "X" + headKillBatterNum;
        var headKillTransForm = transform.Find("GroupHeadShot");
        Sequence mySequence = DOTween.Sequence();

        // Tier 1 jumps to 1.5, 1.3 and 1.1 and settles at 1.0. Each later tier adds 0.2 to all
        // four values, ending at 2.1, 1.9, 1.7 and 1.6 from tier 4 on.
        float[] jumpScale = { 1.5f, 1.3f, 1.1f };
        float needInitScale = 1.0f;
        // The jump replays only once the banner has faded to alpha 0.7 or below, at least 60
        // frames after it was last at full alpha. Quicker head shots still raise the combo and pay
        // coins but skip the jump and sound.
        var needInitAlpha = transform.Find("GroupHeadShot").GetComponent<CanvasGroup>().alpha <= 0.7 ? true : false;
        if (headKillAniIndex == 2)
        {
            jumpScale[0] = 1.7f;
            jumpScale[1] = 1.5f;
            jumpScale[2] = 1.3f;
            needInitScale = 1.2f;
        }
        else if(headKillAniIndex == 3)
        {
            jumpScale[0] = 1.9f;
            jumpScale[1] = 1.7f;
            jumpScale[2] = 1.5f;
            needInitScale = 1.4f;
        }
        else if(headKillAniIndex > 3)
        {
            jumpScale[0] = 2.1f;
            jumpScale[1] = 1.9f;
            jumpScale[2] = 1.7f;
            needInitScale = 1.6f;
        }

        //金币生成
        GameObject coinObj = (GameObject)Instantiate(Resources.Load("props/CoinNoRigidbody"));
        // The coin amount scales with the combo, so num 10 at combo 3 pays 30. The coin waits at
        // the banner until the sequence's last callback starts it moving.
        coinObj.GetComponent<CoinPrefabControl>().Init(num * headKillBatterNum, headKillTransForm.position);
        if (needInitAlpha)
        {
            headKillAniIndex++;
            // Combos of 5, 10, 15 and so on play a different clip from the usual head-shot sound.
            if (headKillBatterNum % 5 == 0)
            {
                SAudio.Instance().PlayEffect("unbelie.ogg");
            }
            else
            {
                SAudio.Instance().PlayEffect("headKill.ogg");
            }

            // The banner shrinks to zero, snaps to full alpha, then makes three jumps that each
            // settle back to the tier size, 0.55 s in all. Only after that does isStartHeadKill
            // let Update start the fade.
            mySequence.Append(headKillTransForm.DOScale(new Vector3(0, 0, 0), 0.1f));
            mySequence.AppendCallback(() => {
                headKillTransForm.GetComponent<CanvasGroup>().alpha = 1.0f;
            });
            mySequence.Append(headKillTransForm.DOScale(new Vector3(jumpScale[0], jumpScale[0], jumpScale[0]), 0.05f));
            mySequence.Append(headKillTransForm.DOScale(new Vector3(needInitScale, needInitScale, needInitScale), 0.1f));
            mySequence.Append(headKillTransForm.DOScale(new Vector3(jumpScale[1], jumpScale[1], jumpScale[1]), 0.05f));
            mySequence.Append(headKillTransForm.DOScale(new Vector3(needInitScale, needInitScale, needInitScale), 0.1f));
            mySequence.Append(headKillTransForm.DOScale(new Vector3(jumpScale[2], jumpScale[2], jumpScale[2]), 0.05f));
            mySequence.Append(headKillTransForm.DOScale(new Vector3(needInitScale, needInitScale, needInitScale), 0.1f));
            mySequence.AppendCallback(() => { isStartHeadKill = true; });
        }

        // When a jump plays, this callback is appended after it, so the coin leaves once the
        // banner settles. Otherwise the sequence holds only this callback and the coin moves at
        // once.
        mySequence.AppendCallback(() => {
            coinObj.GetComponent<CoinPrefabControl>().StartMove();
        });
    }


    /// <summary>
    /// Shakes the banner for 0.5 s, then resets its scale to 1 and lets Update fade it out.
    /// </summary>
    void HeadKillEnd()
    {
        Debug.Log(transform.Find("GroupHeadShot"));
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.Find("GroupHeadShot").DOShakeScale(0.5f, 1.0f, 10, 90, true));
        mySequence.AppendCallback(() => {
            transform.Find("GroupHeadShot").localScale = new Vector3(1, 1, 1);
            isStartHeadKill = true;
        });
    }

    /// <summary>
    /// Places the cracked image at vec, a world position on the canvas, shows it opaque, and fades
    /// it out 1 s later over 1 s. Nothing happens once the lose panel has been triggered.
    /// </summary>
    public void BrokenScreen(Vector3 vec)
    {
        if (isInitLosePanel)
        {
            return;
        }
        SAudio.Instance().PlayEffect("brokenGrass.ogg");
        transform.Find("GroupBroKenScreen").GetComponent<RectTransform>().position = vec;
        transform.Find("GroupBroKenScreen/Image").GetComponent<Image>().color = Color.white;
        StartCoroutine(BrokenScreenFadeOut());
    }

    /// <summary>
    /// Uses the same show-then-fade timing as BrokenScreen, but without the lose-panel check.
    /// </summary>
    public void SplashScreen()
    {
        transform.Find("GroupSplashScreen/Image").GetComponent<Image>().color = Color.white;
        StartCoroutine(SplashScreenFadeOut());
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so while the game is paused the image stays fully
    /// visible.
    /// </summary>
    IEnumerator BrokenScreenFadeOut()
    {
        yield return new WaitForSeconds(1f);
        transform.Find("GroupBroKenScreen/Image").GetComponent<Image>().DOFade(0, 1);
    }
    IEnumerator SplashScreenFadeOut()
    {
        yield return new WaitForSeconds(1f);
        transform.Find("GroupSplashScreen/Image").GetComponent<Image>().DOFade(0, 1);
    }
    public void ClawMark()
    {
        if (isInitLosePanel)
        {
            return;
        }
        // A hit interrupts the reload animation and clears its guard, so the next PlayReloadUiAni
        // call plays it again.
        isPlayReloadAni = false;
        transform.Find("GroupReload").GetComponent<Animation>().Stop();
        // With integer arguments the upper bound is excluded, so side is 0 or 1 with even odds.
        // Side 1 mirrors the mark with x scale -1 and uses x from -217 to 10 instead of -84 to
        // 196; y is always between -50 and 160.
        int side = UnityEngine.Random.Range(0, 2);
        float posY = UnityEngine.Random.Range(-50f, 160f);
        float posX;
        if (side == 0)
        {
            transform.Find("GroupClawMark").localScale = new Vector3(1, 1, 1);
            posX = UnityEngine.Random.Range(-84f, 196f);
        }
        else
        {
            transform.Find("GroupClawMark").localScale = new Vector3(-1f, 1f, 1f);
            posX = UnityEngine.Random.Range(-217f, 10f);
        }
        transform.Find("GroupClawMark").GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, posY);
        SAudio.Instance().PlayEffect("clawMark.ogg");
        transform.Find("GroupClawMark").GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Calling this again while the buff runs restarts its 60 s from now.
    /// </summary>
    public void OpenInfinityAmmo()
    {
        InfinityAmmoTime = DateTime.UtcNow;
        IsOpenInfinityAmmo = true;
        transform.Find("BuffTimerGroup/InfinityAmmoGroup").gameObject.SetActive(true);
    }
    void updateInfinityAmmo()
    {
        // The bar fills to elapsed / 60000 ms, so 15 s gives 0.25. At 60 s the group hides and the
        // weapon is told the buff ended. DateTime.UtcNow is wall-clock time, so the timer keeps
        // counting while Time.timeScale is 0.
        TimeSpan elapsed = DateTime.UtcNow - InfinityAmmoTime;
        if (elapsed.TotalMilliseconds < 60000)
        {
            float progress = float.Parse((elapsed.TotalMilliseconds / 60000).ToString());
            transform.Find("BuffTimerGroup/InfinityAmmoGroup/PBInfinityAmmo").GetComponent<Image>().fillAmount = progress;
        }
        else
        {
            IsOpenInfinityAmmo = false;
            transform.Find("BuffTimerGroup/InfinityAmmoGroup").gameObject.SetActive(false);
            Weapon.CurUseWeapon.OnInfiniteAmmoEnd();
        }
    }

    public void OpenRapidReload()
    {
        RapidReloadTime = DateTime.UtcNow;
        IsOpenRapidReload = true;
        transform.Find("BuffTimerGroup/RapidReloadGroup").gameObject.SetActive(true);
    }
    /// <summary>
    /// Runs the same 60 s wall-clock timer as updateInfinityAmmo. When it expires, the weapon's
    /// fast reload is ended.
    /// </summary>
    void updateRapidReload()
    {
        TimeSpan elapsed = DateTime.UtcNow - RapidReloadTime;
        if (elapsed.TotalMilliseconds < 60000)
        {
            float progress = float.Parse((elapsed.TotalMilliseconds / 60000).ToString());
            transform.Find("BuffTimerGroup/RapidReloadGroup/PBRapidReload").GetComponent<Image>().fillAmount = progress;
        }
        else
        {
            IsOpenRapidReload = false;
            transform.Find("BuffTimerGroup/RapidReloadGroup").gameObject.SetActive(false);
            Weapon.CurUseWeapon.OnFastReloadEnd();
        }
    }

    public void OpenFence()
    {
        FenceTime = DateTime.UtcNow;
        IsOpenFence = true;
        transform.Find("BuffTimerGroup/FenceGroup").gameObject.SetActive(true);
    }
    /// <summary>
    /// Runs the same 60 s wall-clock timer. When it expires, the fence object found by name in the
    /// scene is hidden along with its timer group.
    /// </summary>
    void updateFence()
    {
        TimeSpan elapsed = DateTime.UtcNow - FenceTime;
        if (elapsed.TotalMilliseconds < 60000)
        {
            float progress = float.Parse((elapsed.TotalMilliseconds / 60000).ToString());
            transform.Find("BuffTimerGroup/FenceGroup/PBFence").GetComponent<Image>().fillAmount = progress;
        }
        else
        {
            IsOpenFence = false;
            GameObject.Find("Prop_Fence_01").GetComponent<FenceItemControl>().Hide();
            transform.Find("BuffTimerGroup/FenceGroup").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns early on an unchanged state so the slide animations don't replay. State 0 slides the
    /// slot buttons in, makes them clickable and slides the temporary slot out; any other state
    /// does the reverse.
    /// </summary>
    public void ChangeMenuState(int state = 0)
    {
        if (curWeaponState == state)
            return;
        curWeaponState = state;
        if (state == 0)
        {
            GameObject.Find("SlotButtons").GetComponent<Animation>().Play("WeaponSlotIn");
            GameObject.Find("SlotButtons").GetComponent<CanvasGroup>().interactable = true;
            GameObject.Find("SlotButtons").GetComponent<CanvasGroup>().blocksRaycasts = true;

            transform.Find("BtnTempWeaponSlot").GetComponent<Animation>().Play("WeaponSlotOut");
        }
        else
        {
            GameObject.Find("SlotButtons").GetComponent<Animation>().Play("WeaponSlotOut");
            transform.Find("BtnTempWeaponSlot").GetComponent<Animation>().Play("WeaponSlotIn");
            transform.Find("BtnTempWeaponSlot").GetComponent<CanvasGroup>().interactable = true;
            transform.Find("BtnTempWeaponSlot").GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }

    /// <summary>
    /// Sets both counts to the number of children now under the three wave containers, so the bar
    /// starts full at the true total.
    /// </summary>
    public void InitAllEnemy(int i = 0)
    {
        allEnemyNum = curEnemyNum = GetAllZombiesCount();
        RefreshEnemyUi();
    }

    /// <summary>
    /// Subtracts killed enemies and clamps at 0, so 3 left minus 5 shows 0. At zero the win panel
    /// is scheduled 5 s later, and the latch makes every later call return early, so the panel is
    /// scheduled only once.
    /// </summary>
    public void SubEnemy(int count)
    {
        if (isInitWinPanel)
        {
            Debug.Log(" you is win ");
            return;
        }

        curEnemyNum -= count;
        if (curEnemyNum <= 0)
        {
            curEnemyNum = 0;
            isInitWinPanel = true;
            Invoke("InitWinPanel", 5f);
        }
        RefreshEnemyUi();
    }

    /// <summary>
    /// Works like SubEnemy but recounts the wave containers instead of subtracting, with the same
    /// latch and 5 s win delay.
    /// </summary>
    public void RefreshEnemyNum()
    {
        if (isInitWinPanel)
        {
            return;
        }

        curEnemyNum = GetAllZombiesCount();
        if (curEnemyNum <= 0)
        {
            curEnemyNum = 0;
            isInitWinPanel = true;
            Invoke("InitWinPanel", 5f);
        }
        RefreshEnemyUi();
    }

    /// <summary>
    /// Each direct child of zombiePanel's Wave1, Wave2 and Wave3 counts as one enemy.
    /// </summary>
    private int GetAllZombiesCount()
    {
        int wave1Count = GameObject.Find("zombiePanel/Wave1").transform.childCount;
        int wave2Count = GameObject.Find("zombiePanel/Wave2").transform.childCount;
        int wave3Count = GameObject.Find("zombiePanel/Wave3").transform.childCount;
        return (wave1Count + wave2Count + wave3Count);
    }

    /// <summary>
    /// Changes life by amount. "+" heals and caps life at 5. "-" damages unless isInvincible is set. Any
    /// other sign only redraws the life bar. All changes are ignored once the lose panel has been
    /// triggered.
    /// </summary>
    public void RefreshLife(int amount,string sign = "-")
    {
        if (isInitLosePanel)
        {
            return;
        }
        if (sign.Equals("+"))
        {
            life += amount;
            // Any heal resets the tape to normal, and the cap applies after adding, so life 4 plus
            // 5 becomes 9 and then 5.
            GameObject.Find("PoliceTape").GetComponent<PoliceTapeControl>().PlayNormal();
            if(life > 5)
            {
                life = 5;
            }
        }
        else if (sign.Equals("-"))
        {
            if (isInvincible)
            {
                return;
            }
            life -= amount;
            SAudio.Instance().PlayEffect("hurt.ogg");
            transform.Find("ImgHurt").GetComponent<Animation>().Play();
            transform.Find("HurtSupLife").GetComponent<Animation>().Play();
            // The danger cue plays only when a hit lands exactly on 1. A hit that takes life from
            // 3 straight to 0 skips it.
            if (life == 1)
            {
                SAudio.Instance().PlayEffect("heartbeat.ogg");
                GameObject.Find("PoliceTape").GetComponent<PoliceTapeControl>().PlayDanger();
            }
            // Setting the latch here, before the panel opens, stops further hits and overlays
            // until a revive clears it.
            if (life <= 0)
            {
                isInitLosePanel = true;
                InitLosePanel();
            }
        }
        // The bar is redrawn on every path that gets here: a heal, a hit, or a sign that is
        // neither plus nor minus.
        RefreshLifeGroup();
    }

    private void RefreshEnemyUi()
    {
        // ratio is the share of enemies left; percent truncates it, so 1 of 3 shows 33%.
        float ratio = (float)curEnemyNum / allEnemyNum;
        int percent = (int)(ratio * 100f);

        transform.Find("GroupEnemyRemain/ImgRemain").GetComponent<Image>().fillAmount = ratio;
        if (percent <= 0)
        {
            percent = 0;
        }
        transform.Find("GroupEnemyRemain/TextRemain").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1050") + percent + "%";

        // The zombie marker slides down by up to 512 units: full gives y 0, half gives -256 and
        // none gives -512. Its x and z stay put, and the move tweens over 0.2 s.
        float zombieY = 512f * (ratio - 1f);
        Vector3 anchorpos = new Vector3(transform.Find("GroupEnemyRemain/Zombie").GetComponent<RectTransform>().anchoredPosition3D.x, zombieY, transform.Find("GroupEnemyRemain/Zombie").GetComponent<RectTransform>().anchoredPosition3D.z);
        transform.Find("GroupEnemyRemain/Zombie").GetComponent<RectTransform>().DOAnchorPos3D(anchorpos, 0.2f);
    }
    private void RefreshLifeGroup()
    {
        transform.Find("GroupLife/Life/Image").GetComponent<Image>().fillAmount = (float)life / 5;
    }
    /// <summary>
    /// An empty special weapon id disables the button and shows only the empty back image.
    /// Otherwise the icon is loaded from uiassets/weapons/ plus the id, and the count is shown as X
    /// followed by the number.
    /// </summary>
    public void RefreshThrowSlotView()
    {
        Transform throwSlot = base.transform.Find("BtnThrowSlot");
        if (GameDataManager.Instance.CurSpecialWeaponId == "")
        {
            throwSlot.GetComponent<Button>().enabled = false;
            throwSlot.Find("ImgBack").gameObject.SetActive(true);
            throwSlot.Find("ImgIcon").gameObject.SetActive(false);
            throwSlot.Find("TextRemain").gameObject.SetActive(false);
        }
        else
        {
            throwSlot.GetComponent<Button>().enabled = true;
            throwSlot.Find("ImgBack").gameObject.SetActive(false);
            throwSlot.Find("ImgIcon").gameObject.SetActive(true);
            throwSlot.Find("TextRemain").gameObject.SetActive(true);
            string path = "uiassets/weapons/" + GameDataManager.Instance.CurSpecialWeaponId;
            throwSlot.Find("ImgIcon").GetComponent<Image>().sprite = (Resources.Load(path, typeof(Sprite)) as Sprite);
            throwSlot.Find("TextRemain").GetComponent<Text>().text = "X" + GameDataManager.Instance.CurSpecialWeaponNum;
        }
    }
    public void RefreshAmmoText(int curAmmoNum, int allAmmoNum, bool isInfiniteAmmo = false)
    {
        isPlayReloadAni = false;
        transform.Find("GroupReload").GetComponent<Animation>().Stop();
        // Infinite ammo replaces the count with a two-line label in the selected language, while
        // the fill bar still uses the counts.
        string ammoText = "";
        if (isInfiniteAmmo)
        {
            ammoText = (GameDataManager.Instance.LanguageSelect == 0) ? "无限\n弹药" : "Infinite\nAmmo";
        }
        else
        {
            ammoText = curAmmoNum + "/" + allAmmoNum;
        }
        curWeaponAmmo = curAmmoNum;
        // The fill is the loaded share: 12 of 30 gives 40, so the bar fills 0.4.
        float ammoNumPercent = (float)(curAmmoNum * 100) / allAmmoNum;
        transform.Find("GroupReload/Image/Image").GetComponent<Image>().fillAmount = (ammoNumPercent / 100);

        transform.Find("GroupReload/BG").GetComponent<Image>().fillAmount = 1f;
        transform.Find("GroupReload/Text").GetComponent<Text>().text = ammoText;
    }
    /// <summary>
    /// Does nothing while the animation is flagged as playing. The flag is cleared when ammo is
    /// refreshed or a claw mark interrupts.
    /// </summary>
    public void PlayReloadUiAni()
    {
        if (isPlayReloadAni)
        {
            return;
        }
        isPlayReloadAni = true;
        transform.Find("GroupReload").GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Reached through Invoke 5 s after the last enemy. Each win adds one to
    /// PlayerNoWatchVideoCount, which the continue and retry buttons check for the every-third full
    /// ad.
    /// </summary>
    private void InitWinPanel()
    {
        perspectiveIsCanMove = false;
        GameDataManager.Instance.PlayerNoWatchVideoCount += 1;
        Transform winPanel = MainCanvas.transform.Find("WinPanel");
        winPanel.gameObject.SetActive(true);

        winPanel.Find("Next").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1060");//"继续"
        string path = (GameDataManager.Instance.LanguageSelect == 0) ? "uiassets/doubleReward/btn_8_CN" : "uiassets/doubleReward/btn_8";
        winPanel.Find("BtnSpinWheel/ImgBtn").GetComponent<Image>().sprite = Resources.Load(path, typeof(Sprite)) as Sprite;

        // The panel's life bar uses the same life / 5 fill as the HUD.
        winPanel.Find("ImgLife/ImgLife").GetComponent<Image>().fillAmount = (float)life / 5;

        Transform recordShow = winPanel.Find("GroupRecordShow");
        recordShow.Find("DiamondGroup").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1056");//"打怪得钻石"
        recordShow.Find("HeadKillGroup").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1057");//"爆头得金币"
        recordShow.Find("NormalKillGroup").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1058");//"打怪得金币"
        recordShow.Find("TotalGroup").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1059");//"总计"
        recordShow.Find("DiamondGroup/TextDiamondCount").GetComponent<Text>().text = curLevelDropDiamonds.ToString();
        recordShow.Find("HeadKillGroup/TextHeadKillCoinCount").GetComponent<Text>().text = curLevelHeadKillCoins.ToString();
        recordShow.Find("NormalKillGroup/TextNormlKillCoinCount").GetComponent<Text>().text = curLevelNormlKillCoins.ToString();
        // The totals row shows the diamonds as they are and the sum of both coin kinds.
        recordShow.Find("TotalGroup/TextTotalDiamondCount").GetComponent<Text>().text = curLevelDropDiamonds.ToString();
        recordShow.Find("TotalGroup/TextTotalCoinCount").GetComponent<Text>().text = (curLevelHeadKillCoins + curLevelNormlKillCoins).ToString();

        // The labels are filled before Level is increased below, so the panel shows the level just
        // won.
        Transform imgLevelGroup = winPanel.Find("ImgLevelGroup");
        imgLevelGroup.Find("TextCurrentLevel").GetComponent<Text>().text = GameDataManager.Instance.Level.ToString();
        imgLevelGroup.Find("ImgLastLevel/TextLastLevel").GetComponent<Text>().text = (GameDataManager.Instance.Level - 1).ToString();
        imgLevelGroup.Find("ImgNextLevel/TextLastLevel").GetComponent<Text>().text = (GameDataManager.Instance.Level + 1).ToString();
        imgLevelGroup.Find("ImgLastLevel").gameObject.SetActive((GameDataManager.Instance.Level - 1) == 0 ? false : true);

        SAudio.Instance().PlayEffect("win.ogg");

        // The level is advanced, any try weapon is dropped and the data is saved before the loot
        // is credited.
        GameDataManager.Instance.Level++;
        WeaponManager.Instance.TryWeaponId = "";
        WeaponManager.Instance.TryWeaponType = -1;
        WeaponManager.Instance.CanTryWeapon = false;
        WeaponManager.Instance.UseTryWeapon = false;
        GameDataManager.Instance.SaveData();
        // The coins and diamonds collected in this level are credited to the totals with the final
        // flag set to true, the coins flying to the counter. The lose panel credits them too.
        CoinAndDiamondGroup.instance.RefreshCoinData(curLevelHeadKillCoins + curLevelNormlKillCoins, "+", true, true);
        CoinAndDiamondGroup.instance.RefreshDiamondData(curLevelDropDiamonds, "+", true);
        Weapon.CurUseWeapon.OnGameOver();
    }
    private void InitLosePanel()
    {
        Debug.Log(" hud  lose panel ");
        // Counted on every opening, including one after a revive, so the second defeat is the
        // first where the upgrade button can replace revive.
        curReviveNum++;
        perspectiveIsCanMove = false;
        Transform losePanel = MainCanvas.transform.Find("LosePanel");
        losePanel.gameObject.SetActive(true);
        string path = (GameDataManager.Instance.LanguageSelect == 0) ? "uiassets/battle/die_txt_CN" : "uiassets/battle/die_txt";
        losePanel.Find("ImgDie").GetComponent<Image>().sprite = Resources.Load(path, typeof(Sprite)) as Sprite;

        WeaponManager.Instance.GetIsHaveLockWeapon();
        // True when any weapon counted for this level has an LV value below 100. It uses the same
        // level bands as AddTrackEventGunId: pistol only, then main and pistol, then all three.
        bool isHaveLockWeapon = false;
        if (GameDataManager.Instance.Level < 5)
        {
            isHaveLockWeapon = int.Parse(WeaponManager.Instance.allWeaponsDic[GameDataManager.Instance.PistolId]["LV"].ToString()) >= 100 ? false : true;
        }
        else if (GameDataManager.Instance.Level >= 5 && (GameDataManager.Instance.Level < 10 || !GameDataManager.Instance.SecondaryIsUnlock))
        {
            isHaveLockWeapon = (int.Parse(WeaponManager.Instance.allWeaponsDic[GameDataManager.Instance.PistolId]["LV"].ToString()) < 100 || int.Parse(WeaponManager.Instance.allWeaponsDic[GameDataManager.Instance.MainWeaponId]["LV"].ToString()) < 100) ? true : false;
        }
        else
        {
            isHaveLockWeapon = (int.Parse(WeaponManager.Instance.allWeaponsDic[GameDataManager.Instance.PistolId]["LV"].ToString()) < 100 ||
                                int.Parse(WeaponManager.Instance.allWeaponsDic[GameDataManager.Instance.SecondaryWeaponId]["LV"].ToString()) < 100 ||
                                int.Parse(WeaponManager.Instance.allWeaponsDic[GameDataManager.Instance.MainWeaponId]["LV"].ToString()) < 100) ? true : false;
        }

        Debug.Log(" hud  lose panel ");
        // On the first defeat revive is always offered. On later defeats the upgrade button
        // replaces it if some weapon is below LV 100; otherwise revive is offered again.
        if (curReviveNum <= 1)
        {
            losePanel.Find("BtnContinue").gameObject.SetActive(true);
            losePanel.Find("BtnUpLV").gameObject.SetActive(false);
        }
        else
        {
            if (isHaveLockWeapon)
            {
                losePanel.Find("BtnContinue").gameObject.SetActive(false);
                losePanel.Find("BtnUpLV").gameObject.SetActive(true);
            }
            else
            {
                losePanel.Find("BtnContinue").gameObject.SetActive(true);
                losePanel.Find("BtnUpLV").gameObject.SetActive(false);
            }
        }
        Debug.Log(" hud  lose pane2 ");
        losePanel.Find("Image/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1061");//"未完成"
        losePanel.Find("BtnContinue/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1062");//"复活" 
        losePanel.Find("Retry/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1063");//"重试
        losePanel.Find("BtnUpLV/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1043");
        losePanel.Find("ImgLevelGroup/TextCurrentLevel").GetComponent<Text>().text = GameDataManager.Instance.Level.ToString();
        Debug.Log(" hud  lose pane3 ");
        string btnContinueBg = "uiassets/battle/failure1";
        losePanel.Find("BtnContinue").GetComponent<Image>().sprite = Resources.Load(btnContinueBg, typeof(Sprite)) as Sprite;
        Debug.Log(" hud  lose pane4 ");
        // Remaining enemies are computed as in RefreshEnemyUi, but without the clamp at 0 for the
        // label.
        float ratio = (float)curEnemyNum / allEnemyNum;
        int percent = (int)(ratio * 100);
        losePanel.Find("GroupEnemyRemain/ImgRemain").GetComponent<Image>().fillAmount = ratio;
        losePanel.Find("GroupEnemyRemain/TextRemain").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1050") + percent + "%";
        SAudio.Instance().PlayEffect("lose.ogg");

        // Drops the try weapon, the same way the win panel does.
        WeaponManager.Instance.TryWeaponId = "";
        WeaponManager.Instance.TryWeaponType = -1;
        WeaponManager.Instance.CanTryWeapon = false;
        WeaponManager.Instance.UseTryWeapon = false;
        Debug.Log(" hud  lose pane5 ");
        // Freezes gameplay. The animations below are stepped by Play on real time, because normal
        // Animation playback halts at time scale 0.
        Time.timeScale = 0;
        IsPause = true;

        StartCoroutine(Play(losePanel.GetComponent<Animation>(), "LosePanel", false, null));
        StartCoroutine(Play(losePanel.Find("BtnContinue").GetComponent<Animation>(), "BtnScale", false, null));
        StartCoroutine(Play(MainCanvas.transform.Find("HUD/HurtSupLife").GetComponent<Animation>(), "HPLost", false, null));
        StartCoroutine(Play(MainCanvas.transform.Find("HUD/GroupClawMark").GetComponent<Animation>(), "ClawMark", false, null));

        CoinAndDiamondGroup.instance.RefreshCoinData(curLevelHeadKillCoins + curLevelNormlKillCoins, "+", true);
        CoinAndDiamondGroup.instance.RefreshDiamondData(curLevelDropDiamonds, "+", true);
        // Credited now, so a revived battle's win or next defeat credits only what comes after.
        curLevelHeadKillCoins = curLevelNormlKillCoins = curLevelDropDiamonds = 0;
        Weapon.CurUseWeapon.OnGameOver();
    }

    /// <summary>
    /// Plays a legacy Animation clip while Time.timeScale is 0 by adding realtimeSinceStartup
    /// deltas to normalizedTime and sampling every frame. A 0.5 s clip ends after about 0.5 s of
    /// real time; a Loop clip wraps to 0 and never ends, so onComplete never runs for it. With
    /// useTimeScale true it only calls Play and returns.
    /// </summary>
    private static IEnumerator Play(Animation animation, string clipName, bool useTimeScale, System.Action onComplete)
    {
        if (!useTimeScale)
        {
            AnimationState _currState = animation[clipName];
            bool isPlaying = true;
            float _progressTime = 0f;
            float _timeAtLastFrame = 0f;
            float _timeAtCurrentFrame = 0f;
            float deltaTime = 0f;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;
            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();

                if (_progressTime >= _currState.length)
                {
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }
                    else
                    {
                        _progressTime = 0.0f;
                    }
                }
                // WaitForEndOfFrame still resumes at time scale 0, unlike WaitForSeconds.
                yield return new WaitForEndOfFrame();
            }

            yield return null;
            if (onComplete != null)
                onComplete();
        }
        else
        {
            animation.Play(clipName);
        }
    }

    public void ButtonSuperFireClick()
    {
        // Once a gatling video has paid out, the button switches straight to that weapon and shows
        // the temporary slot, with no dialog and no pause.
        if (isCanUseJiaTeLin)
        {
            Weapon.ChangeWeapon("1052", false);
            ChangeMenuState(1);
            return;
        }

        // Pausing happens before branching on ad availability, so both dialogs freeze the game.
        // Cancelling through ButtonMessageBoxCancel with the gatling type resumes it.
        bool isHaveReward = ADControl.Instance.HasRewardAd((int)AD_TYPE.GATLING);

        Time.timeScale = 0;
        IsPause = true;
        perspectiveIsCanMove = false;
        // With a video ready, OK starts it and close cancels. With none, only close is shown,
        // under a different message. Listeners are removed before adding because the same message
        // box is reused by other dialogs, and its handlers would otherwise stack.
        if (isHaveReward)
        {
            MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(true);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1084");//"警告"
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextContent").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1090");//"观看视频 免费体验 加特林 3秒"
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1086");//"确定"
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").gameObject.SetActive(true);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").gameObject.SetActive(true);

            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").GetComponent<Button>().onClick.RemoveAllListeners();
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.RemoveAllListeners();
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ButtonMessageBoxOk((int)AD_TYPE.GATLING);
            });
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ButtonMessageBoxCancel((int)AD_TYPE.GATLING);
            });
        }
        else
        {
            MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(true);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1084");//"警告"
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextContent").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1088");
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1086");//"确定"
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").gameObject.SetActive(false);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").gameObject.SetActive(true);

            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").GetComponent<Button>().onClick.RemoveAllListeners();
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.RemoveAllListeners();
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ButtonMessageBoxCancel((int)AD_TYPE.GATLING);
            });
        }
    }

    /// <summary>
    /// Acts only when a special weapon is held and its count is above 0. Three ids act at once and
    /// are consumed through UsedSpecialWeapon: one heals life to the cap, one calls
    /// PlaneControl.PlaneBoom, and one starts the fence timer and shows the fence. Any other id is
    /// equipped through Weapon.ChangeWeapon.
    /// </summary>
    public void ButtonThrowSlotClick()
    {
        if (GameDataManager.Instance.CurSpecialWeaponId != null && GameDataManager.Instance.CurSpecialWeaponNum > 0)
        {
            if (GameDataManager.Instance.CurSpecialWeaponId == "1098")
            {
                //补给箱
                WeaponManager.Instance.UsedSpecialWeapon(GameDataManager.Instance.CurSpecialWeaponId);
                RefreshLife(5,"+");
            }
            else if (GameDataManager.Instance.CurSpecialWeaponId == "1099")
            {
                PlaneControl.PlaneBoom();
                WeaponManager.Instance.UsedSpecialWeapon(GameDataManager.Instance.CurSpecialWeaponId);
            }
            else if (GameDataManager.Instance.CurSpecialWeaponId == "1095")
            {
                OpenFence();
                GameObject.Find("Prop_Fence_01").GetComponent<FenceItemControl>().Show();
                WeaponManager.Instance.UsedSpecialWeapon(GameDataManager.Instance.CurSpecialWeaponId);
            }
            else
            {
                Weapon.ChangeWeapon(GameDataManager.Instance.CurSpecialWeaponId, false);
            }
        }
    }

    /// <summary>
    /// A manual reload is refused while infinite ammo runs, when the weapon is already full, while
    /// the temporary weapon slot is shown, or when the last reported ammo is 0 or less.
    /// </summary>
    public void ButtonReloadWeaponClick()
    {
        if (IsOpenInfinityAmmo)
        {
            return;
        }
        if (Weapon.CurUseWeapon.IsMaxAmmo())
        {
            return;
        }
        if (curWeaponState == 1)
        {
            return;
        }
        if (curWeaponAmmo <= 0)
        {
            return;
        }
        Weapon.CurUseWeapon.Reload();
    }

    /// <summary>
    /// After updating the weapon's aim control, toggles auto fire, and the inner image mirrors the
    /// new state.
    /// </summary>
    public void ButtonAutoFireClick()
    {
        Weapon.CurUseWeapon.OnUpdateAimControl();
        autoFireState = !autoFireState;
        transform.Find("BtnAUTOFire/BtnAUTOFire").gameObject.SetActive(autoFireState);
    }

    /// <summary>
    /// Returns to the weapon of the selected slot: type 0 main, 1 pistol, any other secondary. An
    /// active try weapon of that same type takes its place.
    /// </summary>
    public void ButtonThrowAway()
    {
        string weaponId = GameDataManager.Instance.CurSelectWeaponType == 0 ? GameDataManager.Instance.MainWeaponId : GameDataManager.Instance.CurSelectWeaponType == 1 ? GameDataManager.Instance.PistolId : GameDataManager.Instance.SecondaryWeaponId;
        if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.UseTryWeapon)
        {
            if (WeaponManager.Instance.TryWeaponType == GameDataManager.Instance.CurSelectWeaponType)
            {
                weaponId = WeaponManager.Instance.TryWeaponId;
            }
        }
        Weapon.ChangeWeapon(weaponId, false);
    }

    public void ButtonBackClick()
    {
        IsPause = true;
        perspectiveIsCanMove = false;
        Time.timeScale = 0;
        System.GC.Collect();
        transform.Find("BackPanel").gameObject.SetActive(true);
        transform.Find("BackPanel/ImageBG/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1075");//"退出游戏？"
        transform.Find("BackPanel/ImageBG/TextDesc").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1076");//"确认要退出本局游戏吗"
        transform.Find("BackPanel/ImageBG/BtnStay/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1077");//"留在本局"
        transform.Find("BackPanel/ImageBG/BtnQuit/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1078");//"退出本局"
    }

    /// <summary>
    /// Resumes only when no message box, win panel or lose panel is also open, so closing the back
    /// panel cannot unpause a defeat or a pending video prompt.
    /// </summary>
    public void ButtonStayClick()
    {
        transform.Find("BackPanel").gameObject.SetActive(false);
        if (!MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.activeSelf &&
            !MainCanvas.transform.Find("WinPanel").gameObject.activeSelf &&
            !MainCanvas.transform.Find("LosePanel").gameObject.activeSelf
            )
        {
            Time.timeScale = 1f;
            IsPause = false;
            PerspectiveIsCanMove = true;
        }
    }

    /// <summary>
    /// Time.timeScale is global and survives scene loads, so it is reset to 1 before the main scene
    /// loads. The try weapon and all weapons are cleared first.
    /// </summary>
    public void ButtonQuitClick()
    {
        Time.timeScale = 1;
        WeaponManager.Instance.TryWeaponId = "";
        WeaponManager.Instance.CanTryWeapon = false;
        WeaponManager.Instance.UseTryWeapon = false;
        WeaponManager.Instance.TryWeaponType = -1;
        Weapon.OnClearAllWeapon();
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// A full-screen ad is allowed when PlayerNoWatchVideoCount is a nonzero multiple of 3 (3, 6,
    /// 9…) and the level is between 5 and 999. InitWinPanel has already increased Level, so this
    /// checks the next level.
    /// </summary>
    public void ButtonWinPanelContinue()
    {
        Debug.Log(" HUD SHOW CONTINUE");
        int isInterstialNum = 1;
        Debug.Log(" HUD SHOW CONTINUE"+isInterstialNum);
        if (GameDataManager.Instance.PlayerNoWatchVideoCount != 0 && GameDataManager.Instance.PlayerNoWatchVideoCount % 3 == 0 && GameDataManager.Instance.Level >= 5 && GameDataManager.Instance.Level <= 999)
        {
            GameDataManager.Instance.isCanShowFullAd = true;
        }
        GameDataManager.Instance.SaveData();
        Weapon.OnClearAllWeapon();
        Debug.Log(" HUD SHOW CONTINUE "+ GameDataManager.Instance.isCanShowFullAd);
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Watching the double-reward video resets the no-video count to 0, which restarts the
    /// every-third ad rule. Without a video only the close button is offered.
    /// </summary>
    public void ButtonWinPanelStartWheel()
    {
        if (ADControl.Instance.HasRewardAd((int)AD_TYPE.REWARD_DOUBLE))
        {
            GameDataManager.Instance.PlayerNoWatchVideoCount = 0;
            showVideo((int)AD_TYPE.REWARD_DOUBLE);
        }
        else
        {
            MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(true);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1084");//"警告"
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextContent").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1088");
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1086");//"确定"
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").gameObject.SetActive(false);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").gameObject.SetActive(true);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").GetComponent<Button>().onClick.RemoveAllListeners();
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.RemoveAllListeners();
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ButtonMessageBoxCancel((int)AD_TYPE.REWARD_DOUBLE);
            });
        }
    }
    /// <summary>
    /// Called by Invoke 5 s after a revive to end invincibility.
    /// </summary>
    void ChangeInvincible()
    {
        isInvincible = false;
    }

    /// <summary>
    /// Sets isBattleUpLV for the main scene, unfreezes time and leaves the battle.
    /// </summary>
    public void ButtonLosePanelUpLv()
    {
        GameDataManager.Instance.isBattleUpLV = true;
        Time.timeScale = 1;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Starts the revive video if one is ready; the revive itself happens in PanelVieoClose once
    /// the video has finished. Closing the no-video box only hides it, so the lose panel stays
    /// paused.
    /// </summary>
    public void ButtonLosePanelRevive()
    {
        if (ADControl.Instance.HasRewardAd((int)AD_TYPE.PLAYER_REVIVE))
        {
            showVideo((int)AD_TYPE.PLAYER_REVIVE);
        }
        else
        {
            MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(true);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextTitle").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1084");//"警告"
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/TextContent").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1088");
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK/Text").GetComponent<Text>().text = LanguageManager.Instance.GetStringForId("1086");//"确定"
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").gameObject.SetActive(false);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").gameObject.SetActive(true);
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnOK").GetComponent<Button>().onClick.RemoveAllListeners();
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.RemoveAllListeners();
            MainCanvas.transform.Find("PanelMessage/MessageBox/ImageBG/BtnClose").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ButtonMessageBoxCancel((int)AD_TYPE.PLAYER_REVIVE);
            });
        }
    }

    /// <summary>
    /// Applies the same every-third full-ad rule as the win panel's continue, but on a loss Level
    /// has not been increased.
    /// </summary>
    public void ButtonLosePanelRetry()
    {
        Debug.Log(" HUD RESTART ");
        Time.timeScale = 1;
        Weapon.OnClearAllWeapon();

        if (GameDataManager.Instance.PlayerNoWatchVideoCount != 0 && GameDataManager.Instance.PlayerNoWatchVideoCount % 3 == 0 && GameDataManager.Instance.Level >= 5 && GameDataManager.Instance.Level <= 999)
        {
            GameDataManager.Instance.isCanShowFullAd = true;
        }
        Debug.Log(" HUD RESTART "+ GameDataManager.Instance.isCanShowFullAd);
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Toggles the stored perspective mode, its icon and the weapon's aim control move mode
    /// together, so all three agree.
    /// </summary>
    public void ButtonGenSuiClick()
    {
        GameDataManager.Instance.IsFixedPerspective = !GameDataManager.Instance.IsFixedPerspective;
        transform.Find("BtnGenSui/Image").gameObject.SetActive(GameDataManager.Instance.IsFixedPerspective);
        Weapon.CurUseWeapon.OnSetAimControlMoveMode();
    }

    /// <summary>
    /// Only the gatling type starts a video; the box closes for every type.
    /// </summary>
    private void ButtonMessageBoxOk(int adType = 0)
    {
        if (adType == (int)AD_TYPE.GATLING)
        {
            showVideo((int)AD_TYPE.GATLING);

        }
        MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the gatling cancel resumes play. The other types just close the box and leave the
    /// current pause state as it is.
    /// </summary>
    void ButtonMessageBoxCancel(int adType = 0)
    {
        MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(false);
        if (adType == (int)AD_TYPE.GATLING)
        {
            Time.timeScale = 1;
            IsPause = false;
            perspectiveIsCanMove = true;
        }
    }

    /// <summary>
    /// Re-checks availability, so a video that became unavailable after the prompt does nothing. It
    /// counts an event per type, records curAdValue and clears both result flags so an earlier
    /// video's reward is not granted again. Gatling also pauses the battle during playback.
    /// </summary>
    void showVideo(int adType)
    {
        if (ADControl.Instance.HasRewardAd(adType))
        {
            if (adType == (int)AD_TYPE.GATLING)
            {
                ADControl.Instance.CountEvent("gatling");
            }
            else if (adType == (int)AD_TYPE.REWARD_DOUBLE)
            {
                ADControl.Instance.CountEvent("reward");
            }
            else if (adType == (int)AD_TYPE.PLAYER_REVIVE)
            {
                ADControl.Instance.CountEvent("resurrection");
            }
            
            ADControl.Instance.ShowVideoAd(adType);
            MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(false);
            curAdValue = adType;
            isVideoReviveFinish = false;
            isVideoDoubleReward = false;
            if (adType == (int)AD_TYPE.GATLING)
            {
                IsPause = true;
                Time.timeScale = 0;
            }
        }
    }

    /// <summary>
    /// Marks the video as earned. Gatling is granted right here; double reward and revive only set
    /// flags that PanelVieoClose acts on when the video closes.
    /// </summary>
    public void PanelVideoResult(int id)
    {
        MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(false);
        switch (id)
        {
            case (int)AD_TYPE.GATLING:
                isCanUseJiaTeLin = true;
                Weapon.ChangeWeapon("1052", false);
                MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(false);
                ChangeMenuState(1);
                break;
            case (int)AD_TYPE.REWARD_DOUBLE:
                isVideoDoubleReward = true;
                break;
            case (int)AD_TYPE.PLAYER_REVIVE:
                isVideoReviveFinish = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing when no video is pending. For gatling it resumes play whether or not the video
    /// paid out.
    /// </summary>
    public void PanelVieoClose()
    {
        if (curAdValue == -1)
        {
            return;
        }
        switch (curAdValue)
        {
            case (int)AD_TYPE.GATLING:
                Time.timeScale = 1;
                IsPause = false;
                perspectiveIsCanMove = true;
                MainCanvas.transform.Find("PanelMessage/MessageBox").gameObject.SetActive(false);
                break;
            case (int)AD_TYPE.REWARD_DOUBLE:
               
                // Shows the double-reward panel with this level's coin sum and diamonds, but only
                // if the video finished.
                if (isVideoDoubleReward)
                {
                    int curLevelSumCoin = curLevelHeadKillCoins + curLevelNormlKillCoins;
                    MainCanvas.transform.Find("WinPanel/doubleReward").GetComponent<DoubleRewardControl>().Show(curLevelSumCoin, curLevelDropDiamonds);
                }
                break;
            case (int)AD_TYPE.PLAYER_REVIVE:
                // Revives only after a finished video: unfreezes time, stops effects, refills life
                // with 5 s of invincibility, calls PlaneBoom and the wave controller, then hides
                // the lose panel.
                if (isVideoReviveFinish)
                {
                    Time.timeScale = 1;
                    IsPause = false;
                    SAudio.Instance().StopEffect();
                    // Must be cleared before the RefreshLife call below, which returns at once
                    // while the latch is set and would leave life at 0.
                    isInitLosePanel = false;
                    isInvincible = true;
                    Invoke("ChangeInvincible", 5f);
                    RefreshLife(5,"+");
                    PlaneControl.PlaneBoom();
                    perspectiveIsCanMove = true;
                    GameObject.Find("zombiePanel").GetComponent<WaveControl>().AllZombieYunXuan();
                    MainCanvas.transform.Find("LosePanel").gameObject.SetActive(false);
                }
                break;
        }
        //重置相关ad逻辑类型状态
        curAdValue = -1;
    }
}
