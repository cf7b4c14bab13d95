using System.Collections.Generic;
using UnityEngine;
using Assets;

/// <summary>
/// A gun in the player's hands. One Weapon is made per id on first use and kept until
/// OnClearAllWeapon; CurUseWeapon is the one shown, and it fires while the HUD's auto fire is on.
/// </summary>
public class Weapon : MonoBehaviour
{
    // Seconds between two shots by weapon id; an id not listed fires every 0.3 s.
    public static Dictionary<string, float> SHOOT_SPEEDS = new Dictionary<string, float>
    {
        { "1052", 0.1f }
    };

    public static Weapon CurUseWeapon = null;
    private static Dictionary<string, Weapon> allWeapons = new Dictionary<string, Weapon>();

    // The weapon prefab holds its sight (a child, with its aimPoint).
    public AimControl aimControl;
    private string weaponId;
    private int ammo;
    private int curAmmo;
    private int attack;
    private float reloadDuration;
    private float shootSpeed;
    private float nextShootTime = 0;
    private bool isReloading = false;
    private float reloadEndTime = 0;
    private bool isGameOver = false;
    private bool canRevive = false;

    public static T TryFindValueWithDic<T>(Dictionary<string, T> dic, string key, T defaultValue)
    {
        T value;
        if (dic.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    /// <summary>
    /// isInit is the battle's first weapon: the ones of an earlier battle went with its scene.
    /// </summary>
    public static void ChangeWeapon(string id, bool isInit)
    {
        if (isInit)
        {
            OnClearAllWeapon();
        }
        Weapon weapon;
        if (!allWeapons.TryGetValue(id, out weapon))
        {
            weapon = ((GameObject)Instantiate(Resources.Load("weapons/" + id))).GetComponent<Weapon>();
            weapon.Init(id);
            allWeapons.Add(id, weapon);
        }
        if (CurUseWeapon != null && CurUseWeapon != weapon)
        {
            CurUseWeapon.gameObject.SetActive(false);
        }
        CurUseWeapon = weapon;
        weapon.gameObject.SetActive(true);
        HUD.instance.RefreshAmmoText(weapon.curAmmo, weapon.ammo);
        // A slot gun shows the slot bar; the Gatling and the throw items get the drop-now button.
        HUD.instance.ChangeMenuState(GameDataManager.Instance.GetAllWeaponId().Contains(id) ? 0 : 1);
    }

    public static void OnClearAllWeapon()
    {
        foreach (Weapon weapon in allWeapons.Values)
        {
            if (weapon != null)
            {
                Destroy(weapon.gameObject);
            }
        }
        allWeapons.Clear();
        CurUseWeapon = null;
    }

    private void Init(string id)
    {
        weaponId = id;
        Dictionary<string, string> data = WeaponManager.Instance.GetData(id);
        ammo = int.Parse(data["Ammo"]);
        attack = int.Parse(data["Attack"]);
        reloadDuration = float.Parse(data["ReloadDuration"]);
        shootSpeed = TryFindValueWithDic(SHOOT_SPEEDS, id, 0.3f);
        curAmmo = ammo;
        OnSetAimControlMoveMode();
    }

    void Update()
    {
        // A revive gives life back after a lost battle, and the gun fires again.
        if (isGameOver && canRevive && HUD.instance.Life > 0)
        {
            isGameOver = false;
        }
        if (isReloading)
        {
            if (Time.time >= reloadEndTime)
            {
                isReloading = false;
                curAmmo = ammo;
                HUD.instance.RefreshAmmoText(curAmmo, ammo);
            }
            return;
        }
        if (!HUD.instance.AutoFireState || HUD.instance.IsPause || isGameOver || Time.time < nextShootTime)
        {
            return;
        }
        SZombie target = aimControl.Target;
        if (target == null)
        {
            return;
        }
        nextShootTime = Time.time + shootSpeed;
        curAmmo--;
        HUD.instance.RefreshAmmoText(curAmmo, ammo);
        // One shot in three takes the head.
        bool isHead = Random.Range(0, 3) == 0;
        target.GetComponent<ZombieControl>().Hurt(attack, target.GetMuscle(isHead));
        if (curAmmo <= 0)
        {
            Reload();
        }
        // The item held in the throw slot is used up shot by shot; with none left, the slot's gun
        // is back in hand.
        if (weaponId == GameDataManager.Instance.CurSpecialWeaponId)
        {
            WeaponManager.Instance.UsedSpecialWeapon(weaponId);
            if (GameDataManager.Instance.CurSpecialWeaponId == "")
            {
                HUD.instance.ButtonThrowAway();
            }
        }
    }

    public bool IsMaxAmmo()
    {
        return curAmmo >= ammo;
    }

    public void Reload()
    {
        if (isReloading)
        {
            return;
        }
        isReloading = true;
        reloadEndTime = Time.time + reloadDuration;
        HUD.instance.PlayReloadUiAni();
    }

    public void OnUpdateAimControl()
    {
        aimControl.UpdateTarget();
    }

    public void OnSetAimControlMoveMode()
    {
        aimControl.SetMoveMode(GameDataManager.Instance.IsFixedPerspective);
    }

    public void OnInfiniteAmmoEnd()
    {
        HUD.instance.RefreshAmmoText(curAmmo, ammo);
    }

    public void OnFastReloadEnd()
    {
        reloadDuration = float.Parse(WeaponManager.Instance.GetData(weaponId)["ReloadDuration"]);
    }

    /// <summary>
    /// A lost battle (no life left) may go on after the revive video; a won one does not.
    /// </summary>
    public void OnGameOver()
    {
        isGameOver = true;
        canRevive = HUD.instance.Life <= 0;
    }
}
