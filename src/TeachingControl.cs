/*
 * Drives a numbered, step-by-step on-screen tutorial made of child panels named "Teaching1" to
 * "Teaching10". Show activates one panel, refreshes its text for the selected language and moves
 * its highlight images onto live UI elements. ClickContinue then either advances to the next panel
 * or presses the real game button the hint points at. Steps 3 and 6 freeze the game
 * (Time.timeScale 0 plus HUD flags) and continuing steps 4 or 6 unfreezes it, so the
 * continue-button animation is driven by real time rather than scaled time. Layout and text
 * lookups use child paths found at call time, so they depend on the hierarchy names matching
 * exactly.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

/// <summary>
/// (小) 教学控制
/// </summary>
public class TeachingControl : MonoBehaviour
{

    float durTime;
    /// <summary>
    /// Current tutorial step. Show sets it, ClickContinue increments it for the plain "hide this
    /// panel" steps, and GetStep reports it to other code.
    /// </summary>
    int step_;
    // Use this for initialization
    void Start()
    {
        durTime = 0;

        // Start runs after Awake, so if another object calls Show before this object's Start, this
        // line resets step_ back to 1.
        step_ = 1; // 默认第一个教程状态


    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 显示教学提示
    /// </summary>
    /// <param name="step"></param>
    public void Show(int step)
    {
        // Stored before any lookups, so GetStep reflects the requested step even if a later Find
        // fails.
        step_ = step;
        // The begin event is reported only for step 1, so re-showing any later step never reports
        // a second start.
        if (step == 1)
        {
            RiseSdk.Instance.TrackEvent("tutorial_begin", "tutorial_begin", "tutorial_begin", 1);
        }

        // Text and positions are rebuilt on every Show, so a language change or a moved UI element
        // between steps is picked up without any caching.
        ChangeLanguage();
        // ChangePos lays out both the menu-scene and battle-scene panels in one pass, whichever
        // branch applies, not just the panel for this step.
        ChangePos();
        // Step 8 gets a second pass. ChangePosAfter first snaps its hint to the list's midPoint,
        // then after 0.5 s of scaled time calls ChangePos again, which places it on the first item
        // in the scroll content.
        if (step == 8)
        {
            StartCoroutine(ChangePosAfter(0.5f));
        }

        // 关闭其他提示
        for (int i = 1; i <= 9; i++)
        {
            // Only the panel whose number equals step ends up active. For example, Show(3) turns
            // on Teaching3 and turns off Teaching1, 2 and 4 to 9. Steps outside 1 to 9 hide all
            // nine panels.
            if (i == step)
            {
                // 打开提示

                transform.Find("Teaching" + i).gameObject.SetActive(true);

                // useTimeScale is false, so the continue button's "BtnScale" clip is advanced by
                // real time and keeps animating while steps 3 and 6 hold Time.timeScale at 0.
                StartCoroutine(Play(transform.Find("Teaching" + i + "/img_continue").GetComponent<Animation>(), "BtnScale", false));
            }
            else
            {
                // 关闭
                transform.Find("Teaching" + i).gameObject.SetActive(false);
            }
        }

        // 如果是战斗结束提示，顺便开启战斗暂停
        if (step == 3 || step == 6)
        {
            // This freezes scaled time for the whole game. It is undone only by ClickContinue on
            // step 4 or 6, so after step 3 the game stays paused through Show(4) until step 4 is
            // continued.
            Time.timeScale = 0;

            // Unity's bool conversion is false for a missing or destroyed HUD, so the pause is
            // then applied through timeScale alone.
            if (HUD.instance)
            {
                // Camera movement and the HUD pause flag are set together and restored together in
                // ClickContinue.
                HUD.instance.PerspectiveIsCanMove = false;
                HUD.instance.IsPause = true;
            }
        }

    }

    /// <summary>
    /// 改变位置，(awake和start会被覆盖)
    /// </summary>
    /// <returns></returns>
    IEnumerator ChangePosAfter(float time)
    {
        // Pre-positions the step 8 hint on the list's midPoint so it has a sensible place before
        // the delayed ChangePos runs.
        transform.Find("Teaching8/img_shadow").localScale = new Vector3(2, 2, 2);
        transform.Find("Teaching8/img_level").position = transform.parent.Find("GroupWeaponListNew/GameObject/midPoint").position;
        // The "_out" image always copies img_level's final position, so the two stay stacked.
        transform.Find("Teaching8/img_level_out").position = transform.Find("Teaching8/img_level").position;

        // WaitForSeconds counts scaled time, so this delay only elapses while Time.timeScale is
        // above 0.
        yield return new WaitForSeconds(time);

        // The second pass reads the first child of the weapon list content, which replaces the
        // midPoint placement above.
        ChangePos();

    }

    /// <summary>
    /// 如果不使用时间缩放，动画播放需要手动处理
    /// </summary>
    /// <returns></returns>
    static IEnumerator Play(Animation animation, string clipName, bool useTimeScale, Action onComplete = null)
    {
        // With useTimeScale false, the clip is advanced by hand each frame from
        // Time.realtimeSinceStartup, so it runs regardless of Time.timeScale. Otherwise it falls
        // through to a plain Play.
        if (!useTimeScale)
        {
            // The AnimationState is looked up by name before playing. Its length and wrapMode
            // drive the manual loop below.
            AnimationState _currState = animation[clipName];
            bool isPlaying = true;
            float _progressTime = 0F;
            float _timeAtLastFrame = 0F;
            float _timeAtCurrentFrame = 0F;
            float deltaTime = 0f;

            // Play is still called so the state is enabled and weighted. The normalizedTime writes
            // below then override the time Unity would have advanced.
            animation.Play(clipName);
            // Baseline for the first delta, so the first iteration measures only the time since
            // Play.
            _timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                // Real elapsed seconds since the previous iteration, unaffected by timeScale. With
                // timeScale 0, a 16 ms frame still yields a delta of about 0.016.
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // Maps elapsed seconds onto the clip's 0..1 range. For a 0.5 s clip with 0.2 s
                // elapsed, normalizedTime is 0.4.
                _currState.normalizedTime = _progressTime / _currState.length;
                // Sample applies the pose for the new normalizedTime immediately instead of
                // waiting for Unity's own animation update.
                animation.Sample();

                // Once elapsed time reaches the clip length, a non-looping clip ends the loop, and
                // a Loop clip restarts from 0.
                if (_progressTime >= _currState.length)
                {
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }
                    else
                    {
                        // Resetting to exactly 0 drops any overshoot. A 0.5 s loop reaching 0.52 s
                        // restarts at 0 rather than 0.02.
                        _progressTime = 0.0f;
                    }
                }

                // WaitForEndOfFrame resumes every rendered frame even at timeScale 0, which keeps
                // the manual loop ticking during a pause.
                yield return new WaitForEndOfFrame();
            }
            // One extra frame passes after the last sample before onComplete runs.
            yield return null;

            // onComplete is optional. Show passes none, so on this path nothing runs after the
            // clip ends.
            if (onComplete != null)
                onComplete();
        }
        else
        {
            // In scaled mode the clip plays through Unity's normal update and stops advancing
            // whenever Time.timeScale is 0. onComplete is not called on this path.
            animation.Play(clipName);
        }
    }


    /// <summary>
    /// 当前教程步骤
    /// </summary>
    /// <returns></returns>
    public int GetStep()
    {
        // Reads the value set by Show or advanced by ClickContinue.
        return step_;
    }

    /// <summary>
    /// 点击继续
    /// </summary>
    /// <param name="step"></param>
    public void ClickContinue(int step)
    {
        string eventName = "tutorial_step_1";
        // Steps 1 and 3 chain directly into the next panel via Show, which hides the current one
        // and sets step_ to the new step.
        if (step == 1)
        {
            Show(2);
            eventName = "tutorial_step_1";
        }
        else if (step == 3)
        {
            // Show(4) does not lift the pause set at step 3. Time resumes only when step 4 is
            // continued.
            Show(4);
            eventName = "tutorial_step_3";
        }
        // 触发打开武器面板
        else if (step == 7)
        {
            GameObject.Find("SlotButtons").GetComponent<SlotButtons>().ButtonSlotClick(1);

        }
        // 模拟点击一次武器条目
        else if (step == 8)
        {
            // Index 0 and the pistol id stand in for the player tapping the first weapon entry
            // that step 8's hint is placed on.
            GameObject.Find("Canvas/GroupWeaponListNew").GetComponent<GroupWeaponList>().ButtonItemClick(0, GameDataManager.Instance.PistolId);
        }
        // 点击升级按钮
        else if (step == 9)
        {
            GameObject.Find("Canvas/GroupWeaponListNew").GetComponent<GroupWeaponList>().ButtonGroupTwoUpgradeClick();
        }
        // 关闭升级界面
        else if (step == 10)
        {
            GameObject.Find("Canvas/GroupWeaponListNew").GetComponent<GroupWeaponList>().ButtonGroupTwoCloseClick();
        }
        else
        {
            if (step == 2)
            {
                eventName = "tutorial_step_2";
            }
            else if (step == 4 || step == 6)
            {
                // Steps 4 and 6 close the two paused hints, so scaled time and the HUD flags are
                // restored here.
                eventName = "tutorial_complete";

                Time.timeScale = 1;

                if (HUD.instance)
                {
                    HUD.instance.PerspectiveIsCanMove = true;
                    HUD.instance.IsPause = false;
                }
            }

            // If no child is named "Teaching" + step (for example step 0), Find returns null and
            // reading gameObject throws, so step_ is not incremented.
            transform.Find("Teaching" + step).gameObject.SetActive(false);
            // Increments the stored step rather than assigning step + 1. After Show(5) and
            // continuing 5, step_ becomes 6.
            step_++;
           
        }

        // The reported name is decided here from step alone. Step 6 gives "tutorial_complete",
        // step 4 gives "tutorial_step_4", and step 8 gives "tutorial_step_8".
        eventName = step == 6 ? "tutorial_complete" : "tutorial_step_" + step;
        // Every ClickContinue call reports exactly one event, including steps 7 to 10, which only
        // forward clicks.
        RiseSdk.Instance.TrackEvent(eventName, eventName, eventName, 1);
    }

    /// <summary>
    /// 改变位置，(awake和start会被覆盖)
    /// </summary>
    /// <returns></returns>
    void ChangePos()
    {
        // A sibling named MenuPanel selects the menu-scene layout (panels 1, 2, 5, 7, 8, 9, 10).
        // Otherwise the battle HUD layout (panels 3, 4, 6) is used.
        if (transform.parent.Find("MenuPanel") != null)
        {
            // 1
            transform.Find("Teaching1/img_shadow").localScale = new Vector3(2, 2, 2);

            // Each hint image and its "_out" twin are placed on the target's world position, so
            // the pair sits over the element it describes.
            transform.Find("Teaching1/img_level").position = transform.parent.Find("MenuPanel/panelMianban/ImgLevelGroup").position;
            transform.Find("Teaching1/img_level_out").position = transform.parent.Find("MenuPanel/panelMianban/ImgLevelGroup").position;

            transform.Find("Teaching1/img_rewardCoin").position = transform.parent.Find("MenuPanel/panelMianban/BtnEarnings").position;
            transform.Find("Teaching1/img_rewardCoin_out").position = transform.parent.Find("MenuPanel/panelMianban/BtnEarnings").position;

            transform.Find("Teaching1/img_setting").position = transform.parent.Find("MenuPanel/BtnSetting").position;
            transform.Find("Teaching1/img_setting_out").position = transform.parent.Find("MenuPanel/BtnSetting").position;

            // The coin and diamond hints target child midPoint objects instead of the group roots.
            transform.Find("Teaching1/img_coin").position = transform.parent.Find("CoinAndDiamondGroup/CoinGroup/midPoint").position;
            transform.Find("Teaching1/img_coin_out").position = transform.parent.Find("CoinAndDiamondGroup/CoinGroup/midPoint").position;

            transform.Find("Teaching1/img_diamond").position = transform.parent.Find("CoinAndDiamondGroup/DiamondGroup/midPoint").position;
            transform.Find("Teaching1/img_diamond_out").position = transform.parent.Find("CoinAndDiamondGroup/DiamondGroup/midPoint").position;
            // 2
            transform.Find("Teaching2/img_shadow").localScale = new Vector3(2, 2, 2);

            transform.Find("Teaching2/img_preLevel").position = transform.parent.Find("MenuPanel/panelMianban/BtnLeft").position;
            transform.Find("Teaching2/img_preLevel_out").position = transform.parent.Find("MenuPanel/panelMianban/BtnLeft").position;

            transform.Find("Teaching2/img_nextLevel").position = transform.parent.Find("MenuPanel/panelMianban/BtnRight").position;
            transform.Find("Teaching2/img_nextLevel_out").position = transform.parent.Find("MenuPanel/panelMianban/BtnRight").position;

            transform.Find("Teaching2/img_specialWeapon").position = transform.parent.Find("MenuPanel/panelMianban/BtnThrowSlot").position;
            transform.Find("Teaching2/img_specialWeapon_out").position = transform.parent.Find("MenuPanel/panelMianban/BtnThrowSlot").position;

            // Panels 2, 5 and 7 all point at the same SlotButtons object.
            transform.Find("Teaching2/img_weapon").position = transform.parent.Find("SlotButtons").position;
            transform.Find("Teaching2/img_weapon_out").position = transform.parent.Find("SlotButtons").position;

            // 5
            transform.Find("Teaching5/img_shadow").localScale = new Vector3(2, 2, 2);

            transform.Find("Teaching5/img_weapon").position = transform.parent.Find("SlotButtons").position;
            transform.Find("Teaching5/img_weapon_out").position = transform.parent.Find("SlotButtons").position;

            // 7
            transform.Find("Teaching7/img_shadow").localScale = new Vector3(2, 2, 2);

            transform.Find("Teaching7/img_weapon").position = transform.parent.Find("SlotButtons").position;
            transform.Find("Teaching7/img_weapon_out").position = transform.parent.Find("SlotButtons").position;

            // 8
            transform.Find("Teaching8/img_shadow").localScale = new Vector3(2, 2, 2);
            // GetChild(0) throws if the weapon list content has no children, so step 8 needs the
            // list already populated.
            Transform firstItem = transform.parent.Find("GroupWeaponListNew/GroupOne1/Scroll View/Viewport/Content").GetChild(0);
            transform.Find("Teaching8/img_level").position = firstItem.Find("midPoint").position;
            // The twin copies img_level after it moves, so the two always match.
            transform.Find("Teaching8/img_level_out").position = transform.Find("Teaching8/img_level").position;

            // 9
            transform.Find("Teaching9/img_shadow").localScale = new Vector3(2, 2, 2);
            // Steps 9 and 10 target the upgrade and close buttons that ClickContinue presses for
            // those steps.
            transform.Find("Teaching9/img_level").position = transform.parent.Find("GroupWeaponListNew/GroupTwo/BtnUpgrade").position;
            transform.Find("Teaching9/img_level_out").position = transform.Find("Teaching9/img_level").position;
            // 10
            transform.Find("Teaching10/img_shadow").localScale = new Vector3(2, 2, 2);
            transform.Find("Teaching10/img_level").position = transform.parent.Find("GroupWeaponListNew/GroupTwo/BtnClose").position;
            transform.Find("Teaching10/img_level_out").position = transform.Find("Teaching10/img_level").position;

            // adjust banner, 调整武器按钮的高度，使它在banner上面，不挡住
            if (IvySdk.Instance.GetCanShowBanner())
            {
                int bannerHeight = IvySdk.Instance.GetBannerHeight();
                Vector3 tmpPos = transform.parent.Find("SlotButtons").position;
                tmpPos.y = tmpPos.y + bannerHeight;

                // This overwrites the positions set above for panels 5 and 7, so the banner shift
                // has to run after the base placement. Panel 2 keeps the unshifted position.
                transform.Find("Teaching5/img_weapon").position = tmpPos;
                transform.Find("Teaching5/img_weapon_out").position = tmpPos;

                transform.Find("Teaching7/img_weapon").position = tmpPos;
                transform.Find("Teaching7/img_weapon_out").position = tmpPos;
            }
        }
        else
        {
            // 3
            transform.Find("Teaching3/img_shadow").localScale = new Vector3(2, 2, 2);

            // The grandparent must carry a Camera. The current weapon's aim point is projected
            // into viewport space, with 0..1 across the visible screen.
            Vector3 viewPos = transform.parent.parent.GetComponent<Camera>().WorldToViewportPoint(Weapon.CurUseWeapon.aimControl.aimPoint.position);

            // Converts viewport coordinates to pixels. For example, (0.5, 0.25) on a 1920x1080
            // screen becomes (960, 270), and assigning the Vector2 to position sets z to 0.
            Vector2 tmpTargetPoint = new Vector2(viewPos.x * Screen.width, viewPos.y * Screen.height);
            transform.Find("Teaching3/img_aim").position = tmpTargetPoint;
            transform.Find("Teaching3/img_aim_out").position = tmpTargetPoint;

            // The remaining battle hints copy positions from the named HUD children, with each
            // image and its "_out" twin on the same point.
            transform.Find("Teaching3/img_bullet").position = transform.parent.Find("HUD/GroupReload/Image").position;
            transform.Find("Teaching3/img_bullet_out").position = transform.parent.Find("HUD/GroupReload/Image").position;

            transform.Find("Teaching3/img_specialWeapon").position = transform.parent.Find("HUD/BtnSuperFire").position;
            transform.Find("Teaching3/img_specialWeapon_out").position = transform.parent.Find("HUD/BtnSuperFire").position;

            transform.Find("Teaching3/img_specialWeapon2").position = transform.parent.Find("HUD/BtnThrowSlot").position;
            transform.Find("Teaching3/img_specialWeapon2_out").position = transform.parent.Find("HUD/BtnThrowSlot").position;

            transform.Find("Teaching3/img_shoot").position = transform.parent.Find("HUD/BtnAUTOFire").position;
            transform.Find("Teaching3/img_shoot_out").position = transform.parent.Find("HUD/BtnAUTOFire").position;

            transform.Find("Teaching3/img_reload").position = transform.parent.Find("HUD/BtnReloadWeapon").position;
            transform.Find("Teaching3/img_reload_out").position = transform.parent.Find("HUD/BtnReloadWeapon").position;
            // 4
            transform.Find("Teaching4/img_shadow").localScale = new Vector3(2, 2, 2);

            // Panel 4 labels the enemy-remaining group, level title, back button, aim button and
            // life group.
            transform.Find("Teaching4/img_zombieCount").position = transform.parent.Find("HUD/GroupEnemyRemain").position;
            transform.Find("Teaching4/img_zombieCount_out").position = transform.parent.Find("HUD/GroupEnemyRemain").position;

            transform.Find("Teaching4/img_level").position = transform.parent.Find("HUD/HUDTitle/ImgLevelGroup").position;
            transform.Find("Teaching4/img_level_out").position = transform.parent.Find("HUD/HUDTitle/ImgLevelGroup").position;

            transform.Find("Teaching4/img_pause").position = transform.parent.Find("HUD/BtnBack").position;
            transform.Find("Teaching4/img_pause_out").position = transform.parent.Find("HUD/BtnBack").position;

            transform.Find("Teaching4/img_aimFunc").position = transform.parent.Find("HUD/BtnGenSui").position;
            transform.Find("Teaching4/img_aimFunc_out").position = transform.parent.Find("HUD/BtnGenSui").position;

            // The life hint targets GroupLife's midPoint child instead of the group itself.
            transform.Find("Teaching4/img_life").position = transform.parent.Find("HUD/GroupLife/midPoint").position;
            transform.Find("Teaching4/img_life_out").position = transform.parent.Find("HUD/GroupLife/midPoint").position;

            // 6
            transform.Find("Teaching6/img_shadow").localScale = new Vector3(2, 2, 2);

            // Panel 6 targets SlotButtons, the same element as the menu panels, but within this
            // battle layout.
            transform.Find("Teaching6/img_weapon").position = transform.parent.Find("SlotButtons").position;
            transform.Find("Teaching6/img_weapon_out").position = transform.parent.Find("SlotButtons").position;

            // adjust banner
            if (IvySdk.Instance.GetCanShowBanner())
            {
                int bannerHeight = IvySdk.Instance.GetBannerHeight();
                Vector3 tmpPos = transform.parent.Find("SlotButtons").position;
                tmpPos.y = tmpPos.y + bannerHeight;

                transform.Find("Teaching6/img_weapon").position = tmpPos;
                transform.Find("Teaching6/img_weapon_out").position = tmpPos;
            }
        }


    }

    /// <summary>
    /// 修改多语言
    /// </summary>
    void ChangeLanguage()
    {
        // Only ENGLISH selects the English strings. Every other language value falls to the
        // Chinese strings below.
        if (GameDataManager.Instance.LanguageSelect == GameDataManager.SystemLanguage.ENGLISH)
        {
            // Each label is found by path under a panel's "_out" or "img_continue" child and set
            // directly, so a renamed child throws here.
            transform.Find("Teaching1/img_level_out/curLevel").GetComponent<Text>().text = "Current Level";

            transform.Find("Teaching1/img_rewardCoin_out/coin").GetComponent<Text>().text = "Get Coin";
            transform.Find("Teaching1/img_rewardCoin_out/clickGet").GetComponent<Text>().text = "Click Get";

            transform.Find("Teaching1/img_setting_out/setting").GetComponent<Text>().text = "Setting";

            transform.Find("Teaching1/img_coin_out/curCoin").GetComponent<Text>().text = "Current Coins";
            transform.Find("Teaching1/img_coin_out/getDesc").GetComponent<Text>().text = "Get In Battle";

            transform.Find("Teaching1/img_diamond_out/curDiamond").GetComponent<Text>().text = "Current Gems";
            transform.Find("Teaching1/img_diamond_out/getDesc2").GetComponent<Text>().text = "Get In Battle";

            transform.Find("Teaching1/img_continue/clickContinue").GetComponent<Text>().text = "Continue";

            transform.Find("Teaching2/img_preLevel_out/preLevel").GetComponent<Text>().text = "Pre Level";

            transform.Find("Teaching2/img_nextLevel_out/nextLevel").GetComponent<Text>().text = "Next Level";

            transform.Find("Teaching2/img_specialWeapon_out/buy").GetComponent<Text>().text = "Buy";
            transform.Find("Teaching2/img_specialWeapon_out/specialWeapon").GetComponent<Text>().text = "Special Items";

            transform.Find("Teaching2/img_startGame_out/startGame").GetComponent<Text>().text = "Start Battle";

            transform.Find("Teaching2/img_weapon_out/click").GetComponent<Text>().text = "Click Change";
            transform.Find("Teaching2/img_weapon_out/changeWeapon").GetComponent<Text>().text = "Weapon";
            transform.Find("Teaching2/img_weapon_out/click2").GetComponent<Text>().text = "Click Change";
            transform.Find("Teaching2/img_weapon_out/changeWeaponType").GetComponent<Text>().text = "Weapon Type";

            transform.Find("Teaching2/img_continue/clickContinue").GetComponent<Text>().text = "Continue";

            transform.Find("Teaching3/img_aim_out/move").GetComponent<Text>().text = "Touch Move";
            transform.Find("Teaching3/img_aim_out/aim").GetComponent<Text>().text = "Aim";

            transform.Find("Teaching3/img_bullet_out/bullets").GetComponent<Text>().text = "Bullets";

            transform.Find("Teaching3/img_specialWeapon_out/specialWeapon").GetComponent<Text>().text = "Gatlin";
            transform.Find("Teaching3/img_specialWeapon_out/click").GetComponent<Text>().text = "Click Use";
            transform.Find("Teaching3/img_specialWeapon2_out/specialWeapon2").GetComponent<Text>().text = "Special Item";
            transform.Find("Teaching3/img_specialWeapon2_out/click2").GetComponent<Text>().text = "Click Use";

            transform.Find("Teaching3/img_shoot_out/shoot").GetComponent<Text>().text = "Auto Fire";
            transform.Find("Teaching3/img_shoot_out/click3").GetComponent<Text>().text = "Click Use";

            transform.Find("Teaching3/img_reload_out/reload").GetComponent<Text>().text = "Reload";

            transform.Find("Teaching3/img_continue/clickContinue").GetComponent<Text>().text = "Continue";

            transform.Find("Teaching4/img_zombieCount_out/zombieCount").GetComponent<Text>().text = "Zombie Count";

            transform.Find("Teaching4/img_level_out/curLevel").GetComponent<Text>().text = "Current Level";

            transform.Find("Teaching4/img_pause_out/pauseLevel").GetComponent<Text>().text = "Pause";

            transform.Find("Teaching4/img_aimFunc_out/aimFunc").GetComponent<Text>().text = "Adjust The Aim";
            transform.Find("Teaching4/img_aimFunc_out/aimFunc2").GetComponent<Text>().text = "Movement Mode";

            transform.Find("Teaching4/img_life_out/hp").GetComponent<Text>().text = "Life";

            transform.Find("Teaching4/img_continue/clickContinue").GetComponent<Text>().text = "Continue";

            transform.Find("Teaching5/img_weapon_out/click").GetComponent<Text>().text = "Click Change";
            transform.Find("Teaching5/img_weapon_out/changeWeapon").GetComponent<Text>().text = "Weapon";
            transform.Find("Teaching5/img_weapon_out/click2").GetComponent<Text>().text = "Click Change";
            transform.Find("Teaching5/img_weapon_out/changeWeaponType").GetComponent<Text>().text = "Weapon Type";

            transform.Find("Teaching5/img_continue/clickContinue").GetComponent<Text>().text = "Continue";

            // Panels 6 and 7 hold a single longer sentence in the changeWeaponType label instead
            // of short tags.
            transform.Find("Teaching6/img_weapon_out/changeWeaponType").GetComponent<Text>().text = "The current level of difficulty has increased, and the weapon has been switched to the main weapon.";

            transform.Find("Teaching6/img_continue/clickContinue").GetComponent<Text>().text = "Continue";

            transform.Find("Teaching7/img_weapon_out/changeWeaponType").GetComponent<Text>().text = "You have enough Money to Upgrade Weapon,Click Weapon";

            // Panels 8 and 9 reuse the curLevel label name for their instruction text.
            transform.Find("Teaching8/img_level_out/curLevel").GetComponent<Text>().text = "Click Weapon Item";

            transform.Find("Teaching9/img_level_out/curLevel").GetComponent<Text>().text = "Click Upgrade Button";
        }
        else
        {
            // Mirrors the English branch path for path, so both branches write the same set of
            // labels.
            transform.Find("Teaching1/img_level_out/curLevel").GetComponent<Text>().text = "当前关卡";

            transform.Find("Teaching1/img_rewardCoin_out/coin").GetComponent<Text>().text = "金币补给";
            transform.Find("Teaching1/img_rewardCoin_out/clickGet").GetComponent<Text>().text = "点击领取";

            transform.Find("Teaching1/img_setting_out/setting").GetComponent<Text>().text = "设置";

            transform.Find("Teaching1/img_coin_out/curCoin").GetComponent<Text>().text = "已获金币";
            transform.Find("Teaching1/img_coin_out/getDesc").GetComponent<Text>().text = "战斗可获";

            transform.Find("Teaching1/img_diamond_out/curDiamond").GetComponent<Text>().text = "已获钻石";
            transform.Find("Teaching1/img_diamond_out/getDesc2").GetComponent<Text>().text = "战斗可获";

            transform.Find("Teaching1/img_continue/clickContinue").GetComponent<Text>().text = "点击继续";

            transform.Find("Teaching2/img_preLevel_out/preLevel").GetComponent<Text>().text = "上一关";

            transform.Find("Teaching2/img_nextLevel_out/nextLevel").GetComponent<Text>().text = "下一关";

            transform.Find("Teaching2/img_specialWeapon_out/buy").GetComponent<Text>().text = "购买使用";
            transform.Find("Teaching2/img_specialWeapon_out/specialWeapon").GetComponent<Text>().text = "特殊武器";

            transform.Find("Teaching2/img_startGame_out/startGame").GetComponent<Text>().text = "开始战斗";

            transform.Find("Teaching2/img_weapon_out/click").GetComponent<Text>().text = "点击";
            transform.Find("Teaching2/img_weapon_out/changeWeapon").GetComponent<Text>().text = "切换武器";
            transform.Find("Teaching2/img_weapon_out/click2").GetComponent<Text>().text = "点击";
            transform.Find("Teaching2/img_weapon_out/changeWeaponType").GetComponent<Text>().text = "切换武器类型";

            transform.Find("Teaching2/img_continue/clickContinue").GetComponent<Text>().text = "点击继续";

            transform.Find("Teaching3/img_aim_out/move").GetComponent<Text>().text = "上下滑动";
            transform.Find("Teaching3/img_aim_out/aim").GetComponent<Text>().text = "瞄准僵尸";

            transform.Find("Teaching3/img_bullet_out/bullets").GetComponent<Text>().text = "子弹剩余";

            transform.Find("Teaching3/img_specialWeapon_out/specialWeapon").GetComponent<Text>().text = "加特林";
            transform.Find("Teaching3/img_specialWeapon_out/click").GetComponent<Text>().text = "点击使用";
            transform.Find("Teaching3/img_specialWeapon2_out/specialWeapon2").GetComponent<Text>().text = "特殊武器";
            transform.Find("Teaching3/img_specialWeapon2_out/click2").GetComponent<Text>().text = "点击使用";

            transform.Find("Teaching3/img_shoot_out/shoot").GetComponent<Text>().text = "连续射击";
            transform.Find("Teaching3/img_shoot_out/click3").GetComponent<Text>().text = "点击使用";

            transform.Find("Teaching3/img_reload_out/reload").GetComponent<Text>().text = "补充弹药";

            transform.Find("Teaching3/img_continue/clickContinue").GetComponent<Text>().text = "点击继续";

            transform.Find("Teaching4/img_zombieCount_out/zombieCount").GetComponent<Text>().text = "僵尸剩余";

            transform.Find("Teaching4/img_level_out/curLevel").GetComponent<Text>().text = "当前关卡";

            transform.Find("Teaching4/img_pause_out/pauseLevel").GetComponent<Text>().text = "暂停";

            transform.Find("Teaching4/img_aimFunc_out/aimFunc").GetComponent<Text>().text = "调整准心";
            transform.Find("Teaching4/img_aimFunc_out/aimFunc2").GetComponent<Text>().text = "移动模式";

            transform.Find("Teaching4/img_life_out/hp").GetComponent<Text>().text = "生命值";

            transform.Find("Teaching4/img_continue/clickContinue").GetComponent<Text>().text = "点击继续";

            transform.Find("Teaching5/img_weapon_out/click").GetComponent<Text>().text = "点击";
            transform.Find("Teaching5/img_weapon_out/changeWeapon").GetComponent<Text>().text = "切换武器";
            transform.Find("Teaching5/img_weapon_out/click2").GetComponent<Text>().text = "点击";
            transform.Find("Teaching5/img_weapon_out/changeWeaponType").GetComponent<Text>().text = "切换武器类型";

            transform.Find("Teaching5/img_continue/clickContinue").GetComponent<Text>().text = "点击继续";

            transform.Find("Teaching6/img_weapon_out/changeWeaponType").GetComponent<Text>().text = "当前关卡难度增加，已将武器切换为主武器";

            transform.Find("Teaching6/img_continue/clickContinue").GetComponent<Text>().text = "点击继续";

            // Same label paths as the English step 7 text. Only the string differs.
            transform.Find("Teaching7/img_weapon_out/changeWeaponType").GetComponent<Text>().text = "你拥有足够的钱升级武器了,点击武器选项卡";

            transform.Find("Teaching8/img_level_out/curLevel").GetComponent<Text>().text = "选择该把武器";

            transform.Find("Teaching9/img_level_out/curLevel").GetComponent<Text>().text = "点击升级";
        }

    }


    /// <summary>
    /// 检查是否已经显示当前步骤
    /// </summary>
    /// <param name="step"></param>
    /// <returns></returns>
    public bool CheckShow(int step)
    {
        // Logs every query, which makes polling from Update-driven callers visible in the console.
        Debug.Log("step:" + step);
        // activeSelf reports only the panel's own flag. It stays true even while the tutorial root
        // itself is inactive.
        return transform.Find("Teaching" + step).gameObject.activeSelf;
    }

    /// <summary>
    /// 关闭教程
    /// </summary>
    /// <param name="step"></param>
    public void Hide(int step)
    {
        // Only hides the panel. step_, Time.timeScale and the HUD flags are left as they are,
        // unlike ClickContinue on steps 4 and 6.
        transform.Find("Teaching" + step).gameObject.SetActive(false);
    }
}
