/*
 * Shows the current special weapon, its icon and remaining count, in one slot and acts on it when
 * clicked. In MainScene a click opens ShopPanel; in other scenes it uses or equips the special
 * weapon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ThrowSlot : MonoBehaviour
{
    GameObject MainCanvas;
    void Start()
    {
        MainCanvas = GameObject.Find("Canvas");
        RefreshView();
    }
    /// <summary>
    /// An empty CurSpecialWeaponId hides the back, icon and count; otherwise the icon loads from
    /// Resources by the id and the count reads like "X3".
    /// </summary>
    public void RefreshView()
    {
        if (GameDataManager.Instance.CurSpecialWeaponId == "")
        {
            transform.Find("ImgBack").gameObject.SetActive(false);
            transform.Find("ImgIcon").gameObject.SetActive(false);
            transform.Find("TextRemain").gameObject.SetActive(false);
            return;
        }
        transform.Find("ImgBack").gameObject.SetActive(true);
        transform.Find("ImgIcon").gameObject.SetActive(true);
        transform.Find("TextRemain").gameObject.SetActive(true);
        string weaponId = GameDataManager.Instance.CurSpecialWeaponId;
        string iconPath = "uiassets/weapons/" + weaponId;
        transform.Find("ImgIcon").GetComponent<Image>().sprite = Resources.Load(iconPath, typeof(Sprite)) as Sprite;
        transform.Find("TextRemain").GetComponent<Text>().text = "X" + GameDataManager.Instance.CurSpecialWeaponNum;
    }

    void Awake()
    {

    }

    void Update()
    {

    }

    public void ButtonThrowSlotClick()
    {
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name == "MainScene")
        {
            MainCanvas.transform.Find("ShopPanel").gameObject.SetActive(true);
            return;
        }

        // Acts only while the count is above zero. Two ids are handled directly: one calls
        // UsedSpecialWeapon and adds 5 through HUD.RefreshLife, the other calls
        // PlaneControl.PlaneBoom before UsedSpecialWeapon. Any other id is equipped with
        // Weapon.ChangeWeapon.
        if (GameDataManager.Instance.CurSpecialWeaponId != null && GameDataManager.Instance.CurSpecialWeaponNum > 0)
        {
            if ("1098".Equals(GameDataManager.Instance.CurSpecialWeaponId))
            {
                WeaponManager.Instance.UsedSpecialWeapon(GameDataManager.Instance.CurSpecialWeaponId);
                HUD.instance.RefreshLife(5, "+");
            }
            else if ("1099".Equals(GameDataManager.Instance.CurSpecialWeaponId))
            {
                PlaneControl.PlaneBoom();
                WeaponManager.Instance.UsedSpecialWeapon(GameDataManager.Instance.CurSpecialWeaponId);
            }
            else
            {
                Weapon.ChangeWeapon(GameDataManager.Instance.CurSpecialWeaponId, false);
            }
        }
    }
}
