/*
 * Sets up a level scene and runs a debug weapon cycle. Start moves the scene's GameCamera under
 * this object, then a coroutine runs InitGame and, two seconds later, asks the zombiePanel's
 * WaveControl to start the next wave. InitGame reads the level number from the scene name, spawns
 * the level's anchor info prefab, the police tape and the zombie panel when they are absent, and
 * resets player HP. GetZombieCount reads the panel that InitGame creates, so it only works after
 * InitGame has run.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameControl : MonoBehaviour
{

    /// <summary>
    /// Chosen weapon slot; InitGame sets it to SecWeapon before CreateWeapon reads it.
    /// </summary>
    enum CurWeaponType
    {
        MainWeapon,
        SecWeapon,
        SpecialWeapon
    }

    private int level = 0;
    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
        }
    }

    /// <summary>
    /// Ids cycled by holding B in Update; the index wraps with modulo, so after the fifth id the
    /// cycle starts again at "1052".
    /// </summary>
    private List<string> allWeaponIds = new List<string> { "1052", "1011", "1101", "11011", "11012" };
    private CurWeaponType curWeaponType;
    private int nextWeaponIndex;
    /// <summary>
    /// Real-time stamp of the last B switch, which limits switches to one per half second even when
    /// Time.timeScale changes.
    /// </summary>
    private float lastWeaponChangeTime;

    void Start()
    {
        // The camera must become a child here before InitGame runs, because transform.Find only
        // searches children; InitGame then zeroes its local position and rotation so it sits
        // exactly on this object.
        GameObject.Find("GameCamera").transform.parent = this.transform;
        StartCoroutine(InitWhenLoadSceneEnd());
    }
    void Update()
    {
        //open the show all weapon mode
        if (Input.GetKey(KeyCode.B) && (Time.realtimeSinceStartup - lastWeaponChangeTime > 0.5f))
        {
            lastWeaponChangeTime = Time.realtimeSinceStartup;
            Weapon.ChangeWeapon(allWeaponIds[nextWeaponIndex++ % allWeaponIds.Count], false);
        }
    }
    IEnumerator InitWhenLoadSceneEnd()
    {
        InitGame();
        // ShowZombies runs two seconds after setup and finds the zombie panel by the name
        // AddZombieList gave it.
        yield return new WaitForSeconds(2);
        ShowZombies();
    }

    public void InitGame()
    {
        curWeaponType = CurWeaponType.SecWeapon;

        // InitLevel must come first because AddZombieAppearInfo builds its prefab path from level.
        InitLevel();
        CreateWeapon();
        AddZombieAppearInfo();
        AddOverLine();
        AddZombieList();
        PlayerData.Instance.ResetHp();

        transform.Find("GameCamera").localPosition = Vector3.zero;
        transform.Find("GameCamera").localEulerAngles = Vector3.zero;
    }
    void ShowZombies()
    {
        // If no object named zombiePanel exists, GetComponent is called on null and throws.
        StartCoroutine(GameObject.Find("zombiePanel").GetComponent<WaveControl>().StartNextWave());
    }
    void InitLevel()
    {
        // The level is the second underscore-separated part of the scene name, so a name like
        // "X_12" gives 12; a name without an underscore throws IndexOutOfRangeException and a
        // non-numeric part throws FormatException.
        string sceneName = SceneManager.GetActiveScene().name;
        string[] levelInfo = sceneName.Split('_');
        level = int.Parse(levelInfo[1]);
    }
    void ShowLoading()
    {
    }
    void AddZombieList()
    {
        // Renaming the clone to "zombiePanel" is what lets ShowZombies and GetZombieCount find it
        // by name.
        GameObject zombieList = (GameObject)Instantiate(Resources.Load("effects/rawarts/common/zombiePanel"));
        zombieList.name = "zombiePanel";
    }
    void AddZombieAppearInfo()
    {
        // Pads level to two digits: level 7 gives "07", level 12 gives "12".
        string paddedLevel = "";
        if (level < 10)
        {
            paddedLevel += "0";
        }
        paddedLevel += level;
        if (GameObject.Find("Infos_" + paddedLevel) == null)
        {
            GameObject infosGo = (GameObject)Instantiate(Resources.Load("sceneprefabs/anchorinfos/Infos_" + paddedLevel));
            infosGo.name = "zombieInfos";
            infosGo.transform.Find("AnchorPoints").gameObject.SetActive(false);
        }
    }
    void AddOverLine()
    {
        // The tape is spawned only when no object named PoliceTape exists, so a scene that already
        // holds one keeps it.
        if (GameObject.Find("PoliceTape") == null)
        {
            GameObject line = (GameObject)Instantiate(Resources.Load("effects/rawarts/common/SA_Prop_PoliceTape_04"));
            line.name = "PoliceTape";
        }
    }
    void CreateWeapon()
    {
        // The slot from curWeaponType and the slot from GameDataManager.CurSelectWeaponType (0
        // main, 1 secondary, 2 special) are looked up separately; in each saved-slot branch
        // WeaponManager's try id is read only when CanTryWeapon is set, TryWeaponType equals that
        // slot and UseTryWeapon is true.
        if (curWeaponType == CurWeaponType.MainWeapon)
        {
            int id = PlayerData.Instance.MainWeapon;
        }
        else if (curWeaponType == CurWeaponType.SecWeapon)
        {
            int id = PlayerData.Instance.SecWeapon;
        }
        else if (curWeaponType == CurWeaponType.SpecialWeapon)
        {
            int id = PlayerData.Instance.SpecialWeapon;
        }

        //新加功能：进关卡时仍可试用未解锁的枪模，如果试用主武器
        if (GameDataManager.Instance.CurSelectWeaponType == 0)
        {
            int id = PlayerData.Instance.MainWeapon;
            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 0)
            {
                if (WeaponManager.Instance.UseTryWeapon)
                {
                    string tryId = WeaponManager.Instance.TryWeaponId;
                }
            }
        }
        //新加功能：进关卡时仍可试用未解锁的枪模，如果试用副武器
        else if (GameDataManager.Instance.CurSelectWeaponType == 1)
        {
            int id = PlayerData.Instance.SecWeapon;
            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 1)
            {
                if (WeaponManager.Instance.UseTryWeapon)
                {
                    string tryId = WeaponManager.Instance.TryWeaponId;
                }
            }
        }
        //新加功能：进关卡时仍可试用未解锁的枪模，如果试用特殊武器
        else if (GameDataManager.Instance.CurSelectWeaponType == 2)
        {
            int id = PlayerData.Instance.SpecialWeapon;
            if (WeaponManager.Instance.CanTryWeapon && WeaponManager.Instance.TryWeaponType == 2)
            {
                if (WeaponManager.Instance.UseTryWeapon)
                {
                    string tryId = WeaponManager.Instance.TryWeaponId;
                }
            }
        }
    }
    public void Hurt()
    {
        // Each hit takes exactly one HP; at zero or below, only a log line is written here.
        PlayerData.Instance.Hp--;
        Debug.Log("玩家剩余血量：" + PlayerData.Instance.Hp);
        if (PlayerData.Instance.Hp <= 0)
        {
            Debug.Log("game over");
        }
    }
    public int GetZombieCount(int wave)
    {
        // Wave containers are looked up as zombiePanel/Wave{n}, so wave 2 reads zombiePanel/Wave2;
        // only direct children are counted, and a missing wave throws NullReferenceException.
        return GameObject.Find("zombiePanel/Wave" + wave).transform.childCount;
    }


}
