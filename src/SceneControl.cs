/*
 * Keeps one persistent UI root alive across scenes and shifts HUD, lose-panel and main-menu
 * elements up when a banner can be shown. Start captures each element's starting world position
 * once. Every later scene load re-applies a layout computed from those saved positions plus the
 * banner height that IvySdk reports. Because each layout starts from the saved baseline and not
 * from the current position, repeated loads never stack offsets. Awake also fixes the frame rate
 * and preloads the zombie avatar resources. Update sends the Escape key either to an SDK exit or
 * to the HUD back button, depending on the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneControl : MonoBehaviour
{
    /// <summary>
    /// These are baseline world positions, read once by GetInitHudPos before any banner offset is
    /// applied. Each Update*Pos method adds its shift to them, or restores them.
    /// </summary>
    private Vector3 gensui_pos;
    private Vector3 reloadbtn_pos;
    private Vector3 superfire_pos;
    private Vector3 autofire_pos;
    private Vector3 throwslot_pos;
    private Vector3 tempweaponslot_pos;
    private Vector3 reload_pos;
    private Vector3 life_pos;
    private Vector3 retry_pos;
    private Vector3 btncontinue_pos;
    private Vector3 btnlvup_pos;
    private Vector3 btnearnings_pos;
    /// <summary>
    /// Never assigned or read; throwslot_pos holds the throw-slot button position.
    /// </summary>
    private Vector3 btnthrowslot_pos;
    // Use this for initialization
    void Start()
    {
        // The object persists across SceneManager.LoadScene, so the Canvas children found by
        // transform.Find stay available in every scene.
        Object.DontDestroyOnLoad(gameObject);

        // This must run before any sceneLoaded callback moves the elements, or the saved baselines
        // would already include a banner shift.
        GetInitHudPos();
        ADControl.Instance.InitAd();
        // Each loaded scene lays its controls out around the banner.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "MainScene")
                UpdateMainMenuPos();
            else if (scene.name != "LoadScene")
            {
                UpdateHudButtonsPos();
                UpdateLosePos();
            }
        };
    }


    /// <summary>
    /// Each path must exist under this transform, since a failed Find returns null and reading
    /// position then throws. The positions are world-space, which matches how the Update methods
    /// write them back.
    /// </summary>
    private void GetInitHudPos()
    {
        gensui_pos = transform.Find("Canvas/HUD/BtnGenSui").position;
        reloadbtn_pos = transform.Find("Canvas/HUD/BtnReloadWeapon").position;
        superfire_pos = transform.Find("Canvas/HUD/BtnSuperFire").position;
        autofire_pos = transform.Find("Canvas/HUD/BtnAUTOFire").position;
        throwslot_pos = transform.Find("Canvas/HUD/BtnThrowSlot").position;
        tempweaponslot_pos = transform.Find("Canvas/HUD/BtnTempWeaponSlot").position;
        reload_pos = transform.Find("Canvas/HUD/GroupReload").position;
        life_pos = transform.Find("Canvas/HUD/GroupLife").position;
        retry_pos = transform.Find("Canvas/LosePanel/Retry").position;
        btncontinue_pos = transform.Find("Canvas/LosePanel/BtnContinue").position;
        btnlvup_pos = transform.Find("Canvas/LosePanel/BtnUpLV").position;
        btnearnings_pos = transform.Find("Canvas/MenuPanel/panelMianban").position;
    }

    /// <summary>
    /// The panel's offset is height - 50. For example, a banner 90 high lifts the panel 40 units
    /// above its baseline, and a banner lower than 50 moves it down.
    /// </summary>
    public void UpdateMainMenuPos()
    {
        if (IvySdk.Instance.GetCanShowBanner())
        {
            int height = IvySdk.Instance.GetBannerHeight();
            Vector3 move = btnearnings_pos;
            move.y = move.y + height - 50;
            transform.Find("Canvas/MenuPanel/panelMianban").position = move;
        }
        else
        {
            transform.Find("Canvas/MenuPanel/panelMianban").position = btnearnings_pos;
        }

    }
    /// <summary>
    /// Setting offsetMin to (0, height) raises the bottom edge of the two stretched images so they
    /// end above the banner. Every button and group is then lifted by the full banner height from
    /// its baseline.
    /// </summary>
    public void UpdateHudButtonsPos()
    {
        if (IvySdk.Instance.GetCanShowBanner())
        {
            int height = IvySdk.Instance.GetBannerHeight();
            transform.Find("Canvas/HUD/Image").GetComponent<RectTransform>().offsetMin = new Vector2(0, height);
            transform.Find("Canvas/HUD/ImgHurt").GetComponent<RectTransform>().offsetMin = new Vector2(0, height);
            Vector3 move = gensui_pos;
            move.y = move.y + height;
            transform.Find("Canvas/HUD/BtnGenSui").position = move;
            move = reloadbtn_pos;
            move.y = move.y + height;
            transform.Find("Canvas/HUD/BtnReloadWeapon").position = move;
            move = superfire_pos;
            move.y = move.y + height;
            transform.Find("Canvas/HUD/BtnSuperFire").position = move;
            move = autofire_pos;
            move.y = move.y + height;
            transform.Find("Canvas/HUD/BtnAUTOFire").position = move;
            move = throwslot_pos;
            move.y = move.y + height;
            transform.Find("Canvas/HUD/BtnThrowSlot").position = move;
            move = tempweaponslot_pos;
            move.y = move.y + height;
            transform.Find("Canvas/HUD/BtnTempWeaponSlot").position = move;
            move = reload_pos;
            move.y = move.y + height;
            transform.Find("Canvas/HUD/GroupReload").position = move;
            move = life_pos;
            move.y = move.y + height;
            transform.Find("Canvas/HUD/GroupLife").position = move;
        }
        else
        {
            // Without a banner, every element goes back exactly to its saved baseline, so toggling
            // banners never leaves a drift.
            transform.Find("Canvas/HUD/Image").GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            transform.Find("Canvas/HUD/ImgHurt").GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            Vector3 move = gensui_pos;
            transform.Find("Canvas/HUD/BtnGenSui").position = move;
            move = reloadbtn_pos;
            transform.Find("Canvas/HUD/BtnReloadWeapon").position = move;
            move = superfire_pos;
            transform.Find("Canvas/HUD/BtnSuperFire").position = move;
            move = autofire_pos;
            transform.Find("Canvas/HUD/BtnAUTOFire").position = move;
            move = throwslot_pos;
            transform.Find("Canvas/HUD/BtnThrowSlot").position = move;
            move = tempweaponslot_pos;
            transform.Find("Canvas/HUD/BtnTempWeaponSlot").position = move;
            move = reload_pos;
            transform.Find("Canvas/HUD/GroupReload").position = move;
            move = life_pos;
            transform.Find("Canvas/HUD/GroupLife").position = move;
        }
    }

    /// <summary>
    /// Here the buttons move by only half the banner height, using integer division. A height of
    /// 101 gives a lift of 50. The panel image is also shrunk to 0.8 while a banner shows and reset
    /// to full scale otherwise.
    /// </summary>
    public void UpdateLosePos()
    {
        if (IvySdk.Instance.GetCanShowBanner())
        {
            transform.Find("Canvas/LosePanel/Image").localScale = new Vector3(0.8f, 0.8f, 0.8f);

            int height = IvySdk.Instance.GetBannerHeight();
            transform.Find("Canvas/LosePanel/Bg").GetComponent<RectTransform>().offsetMin = new Vector2(0, height);
            Vector3 move = retry_pos;
            move.y = move.y + height / 2;
            transform.Find("Canvas/LosePanel/Retry").position = move;
            move = btncontinue_pos;
            move.y = move.y + height / 2;
            transform.Find("Canvas/LosePanel/BtnContinue").position = move;
            move = btnlvup_pos;
            move.y = move.y + height / 2;
            transform.Find("Canvas/LosePanel/BtnUpLV").position = move;
        }
        else
        {
            transform.Find("Canvas/LosePanel/Image").localScale = Vector3.one;
            transform.Find("Canvas/LosePanel/Bg").GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            Vector3 move = retry_pos;
            transform.Find("Canvas/LosePanel/Retry").position = move;
            move = btncontinue_pos;
            transform.Find("Canvas/LosePanel/BtnContinue").position = move;
            move = btnlvup_pos;
            transform.Find("Canvas/LosePanel/BtnUpLV").position = move;
        }

    }

    /// <summary>
    /// Awake runs before Start, so the frame cap and the avatar preload take effect before the ad
    /// and layout setup.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 45;
        LoadAllZombies();
    }

    /// <summary>
    /// This replaces the current scenes. The persistent object survives, and its sceneLoaded
    /// handler then lays out the new scene.
    /// </summary>
    public void LoadGameScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// The return values are discarded, so these calls only load each avatar asset early. The list
    /// pairs most prefabs with an _s variant, but a few prefabs appear without one.
    /// </summary>
    public void LoadAllZombies()
    {
        Resources.Load("avatars/SA_Zombie_AirportSecurity");
        Resources.Load("avatars/SA_Zombie_AirportSecurity_s");
        Resources.Load("avatars/SA_Zombie_AirportWorker");
        Resources.Load("avatars/SA_Zombie_AirportWorker_s");
        Resources.Load("avatars/SA_Zombie_Bellhop");
        Resources.Load("avatars/SA_Zombie_Bellhop_s");
        Resources.Load("avatars/SA_Zombie_Businessman");
        Resources.Load("avatars/SA_Zombie_Cheerleader");
        Resources.Load("avatars/SA_Zombie_Cheerleader_s");
        Resources.Load("avatars/SA_Zombie_Clown");
        Resources.Load("avatars/SA_Zombie_Clown_s");
        Resources.Load("avatars/SA_Zombie_Farmer");
        Resources.Load("avatars/SA_Zombie_Farmer_s");
        Resources.Load("avatars/SA_Zombie_FarmersDaughter");
        Resources.Load("avatars/SA_Zombie_FarmersDaughter_s");
        Resources.Load("avatars/SA_Zombie_Firefighter");
        Resources.Load("avatars/SA_Zombie_Firefighter_s");
        Resources.Load("avatars/SA_Zombie_FootballPlayer");
        Resources.Load("avatars/SA_Zombie_Grandma");
        Resources.Load("avatars/SA_Zombie_Hobo");
        Resources.Load("avatars/SA_Zombie_Hobo_s");
        Resources.Load("avatars/SA_Zombie_Industrial");
        Resources.Load("avatars/SA_Zombie_Industrial_s");
        Resources.Load("avatars/SA_Zombie_Mechanic");
        Resources.Load("avatars/SA_Zombie_Mechanic_s");
        Resources.Load("avatars/SA_Zombie_Mountie");
        Resources.Load("avatars/SA_Zombie_Mountie_s");
        Resources.Load("avatars/SA_Zombie_Pilot");
        Resources.Load("avatars/SA_Zombie_Pimp");
        Resources.Load("avatars/SA_Zombie_Prisoner");
        Resources.Load("avatars/SA_Zombie_Prisoner_s");
        Resources.Load("avatars/SA_Zombie_Prostitute");
        Resources.Load("avatars/SA_Zombie_Prostitute_s");
        Resources.Load("avatars/SA_Zombie_RoadWorker");
        Resources.Load("avatars/SA_Zombie_RoadWorker_s");
        Resources.Load("avatars/SA_Zombie_Robber");
        Resources.Load("avatars/SA_Zombie_Robber_s");
        Resources.Load("avatars/SA_Zombie_Runner");
        Resources.Load("avatars/SA_Zombie_Runner_s");
        Resources.Load("avatars/SA_Zombie_Santa");
        Resources.Load("avatars/SA_Zombie_Shopkeeper");
        Resources.Load("avatars/SA_Zombie_Shopkeeper_s");
        Resources.Load("avatars/SA_Zombie_Soldier");
        Resources.Load("avatars/SA_Zombie_Streetman");
        Resources.Load("avatars/SA_Zombie_Tourist");
        Resources.Load("avatars/SA_Zombie_Tourist_s");
        Resources.Load("avatars/SA_Zombie_Trucker");
        Resources.Load("avatars/SA_Zombie_Trucker_s");
    }
    // Update is called once per frame
    void Update()
    {
        // Scenes in the menu flow (MainScene and LoadScene) hand Escape to RiseSdk's exit. In
        // every other scene it acts as the in-game back button through the HUD singleton.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Scene activescene = SceneManager.GetActiveScene();
            if (activescene.name == "MainScene" || activescene.name == "LoadScene")
                RiseSdk.Instance.OnExit();
            else
                HUD.instance.ButtonBackClick();
        }
    }
}
