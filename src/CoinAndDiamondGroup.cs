/*
 * Keeps the coin and diamond labels in line with GameDataManager and animates each change. Awake
 * publishes the component through the static instance. Start reads the stored totals and caches
 * the canvas, both icon positions and the game camera, so the refresh methods rely on Start having
 * run. Each refresh applies a signed amount, saves, then updates the label with an effect and an
 * animation. Coin changes can instead fly ten coin sprites before the label settles, and in
 * MainScene they also refresh the three weapon slot buttons.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CoinAndDiamondGroup : MonoBehaviour
{
    [SerializeField] public Text Coin;
    [SerializeField] public Text Diamond;
    public static CoinAndDiamondGroup instance;
    private GameObject MainCanvas;
    private Vector3 targetCoinPos;
    private Vector3 targetGemPos;
    /// <summary>
    /// Shared output of the screen-to-world conversions; each effect placement overwrites it before
    /// reading it.
    /// </summary>
    private Vector3 retPos;
    private Camera targetCamera;
    // Start is called before the first frame update
    void Start()
    {
        
        Coin.text = GameDataManager.Instance.Coins.ToString();
        Diamond.text = GameDataManager.Instance.Diamond.ToString();
        MainCanvas = GameObject.Find("Canvas");
        targetCoinPos = transform.Find("CoinGroup/ImgIcon").position;
        targetGemPos = transform.Find("DiamondGroup/ImgIcon").position;
        targetCamera = GameObject.Find("GameCamera").GetComponent<Camera>();
    }

    private void Awake()
    {
        instance = this;
    }
    

    /// <summary>
    /// sign must be exactly "+" or "-"; needCount only matters for "+", and flyCoin picks the
    /// delayed ten-coin animation over an instant label update.
    /// </summary>
    public void RefreshCoinData(int num, string sign, bool needCount = true,bool flyCoin = false)
    {
        if (sign.Equals("+"))
        {
            SAudio.Instance().PlayEffect("OGG/gem.ogg");
            // A battle drop (needCount false) is only shown; the battle's end credits the total.
            if (needCount)
                GameDataManager.Instance.Coins += num;
        }else if (sign.Equals("-"))
        {
            GameDataManager.Instance.Coins -= num;
            
        }
        else
        {
            // Any other sign returns before anything is saved, shown or animated.
            Debug.Log("sign err");
            return;
        }
        GameDataManager.Instance.SaveData();
        if (flyCoin)
        {
            // The gap between the saved total and the label is split across ten coins; a gain of
            // 25 gives 2 per coin under integer division, so the label shows only +20 until the
            // last coin lands.
            int diffNum = GameDataManager.Instance.Coins - int.Parse(Coin.text);
            // All ten completion callbacks capture this one variable, so it counts finished coins
            // whatever order they land in.
            int count = 0;
            
            for (int i = 0; i < 10; i++)
            {
                GameObject coin=(GameObject)Instantiate(Resources.Load("uiprefab/coinPrefab"));
                coin.transform.SetParent(transform);
                coin.transform.localPosition = Vector3.zero;
                Vector3[] wayPath = new Vector3[3];
                wayPath[0] = coin.transform.localPosition;
                wayPath[1]=transform.Find("CoinGroup").localPosition;
                // The middle waypoint is moved up to 300 units right of CoinGroup and 300 to 500
                // units below it, so each Catmull-Rom path dips before rising to the counter.
                wayPath[1].x = Random.Range(wayPath[1].x, wayPath[1].x + 300);
                wayPath[1].y = Random.Range(wayPath[1].y - 500, wayPath[1].y - 300);
                wayPath[2]=transform.Find("CoinGroup").localPosition;
                float sec = Random.Range(1.2f, 1.5f);
                Tweener t = coin.transform.DOLocalPath(wayPath,sec, PathType.CatmullRom,
                    PathMode.Full3D,10).SetEase(Ease.InCubic).SetDelay(0.05f);
                t.onComplete  = delegate 
                {
                    Coin.text = (int.Parse(Coin.text) + diffNum / 10) + "";
                    transform.Find("CoinGroup").GetComponent<Animation>().Play();
                    GameObject flyObj=(GameObject)Instantiate(Resources.Load("effects/rawarts/common/effects_reward_01_03"));
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(flyObj.GetComponent<RectTransform>(), targetCoinPos, targetCamera, out retPos);
                    flyObj.transform.position = retPos;
                    count++;
                    if (count == 10)
                    {
                        // The tenth arrival writes the exact total, which restores the remainder
                        // lost to integer division.
                        Coin.text = GameDataManager.Instance.Coins.ToString();
                    }
                    Destroy(coin);
                };
            }
        }
        else
        {
            Coin.text = GameDataManager.Instance.Coins.ToString();
            GameObject flyObj=(GameObject)Instantiate(Resources.Load("effects/rawarts/common/effects_reward_01_03"));
            RectTransformUtility.ScreenPointToWorldPointInRectangle(flyObj.GetComponent<RectTransform>(), targetCoinPos, targetCamera, out retPos);
            flyObj.transform.position = retPos;
            transform.Find("CoinGroup").GetComponent<Animation>().Play();
        }
        // Runs after every accepted coin change, with or without flying coins, and refreshes slots
        // 0, 1 and 2 with the main, pistol and secondary weapon ids.
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name == "MainScene")
        {
            MainCanvas.transform.Find("SlotButtons").GetComponent<SlotButtons>().RefreshSlotButtonGun(GameDataManager.Instance.MainWeaponId,0);

            MainCanvas.transform.Find("SlotButtons").GetComponent<SlotButtons>().RefreshSlotButtonGun(GameDataManager.Instance.PistolId,1);

            MainCanvas.transform.Find("SlotButtons").GetComponent<SlotButtons>().RefreshSlotButtonGun(GameDataManager.Instance.SecondaryWeaponId,2);
        }

        
    }  
    
    /// <summary>
    /// Uses the same sign rules as RefreshCoinData, but the label always updates at once and the
    /// effect is placed at the diamond icon.
    /// </summary>
    public void RefreshDiamondData(int num, string sign, bool needCount=true)
    {
        if (sign.Equals("+"))
        {
            SAudio.Instance().PlayEffect("coin.ogg");
            // A battle drop (needCount false) is only shown; the battle's end credits the total.
            if (needCount)
                GameDataManager.Instance.Diamond += num;
        }else if (sign.Equals("-"))
        {
            GameDataManager.Instance.Diamond -= num;
            
        }
        else
        {
            Debug.Log("sign err");
            return;
        }
        GameDataManager.Instance.SaveData();
        

        Diamond.text = GameDataManager.Instance.Diamond.ToString();
        transform.Find("DiamondGroup").GetComponent<Animation>().Play();
        GameObject flyObj=(GameObject)Instantiate(Resources.Load("effects/rawarts/common/effects_reward_02_03"));
        RectTransformUtility.ScreenPointToWorldPointInRectangle(flyObj.GetComponent<RectTransform>(), targetGemPos, targetCamera, out retPos);
        flyObj.transform.position = retPos;
      
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
    
    
}
