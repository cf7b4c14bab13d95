/*
 * Holds one zombie's stats and runtime state: HP, head HP, speed, attack, buff lists and a state
 * string. InitZombieDataById reads base values for an id from the Actors JSON resource. It scales
 * HP by the current game level and randomises speed, then records the scaled values as the maxima.
 * After that the rest of the game reads and writes the stats through the properties.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class ZombieData : MonoBehaviour {

    private string prefabName = null;
    private string nameCN = null;
    /// <summary>
    /// This is only compared with 3 in Speed. SetActorType sets it, and nothing here derives it
    /// from the loaded data.
    /// </summary>
    private int actorType = 0;
    private int headHp = 0;
    private int maxHeadHp = 0;
    private int hp = 0;
    private int maxHp = 0;
    private int level = 0;
    private int attack = 0;
    private string zombieId = null;
    private double speed = 0;
    private bool dead = false;
    private List<Debuff> debuff = null;

    private List<Buff> buff = null;

    private string state = null;

    // Use this for initialization
    void Start () {
		
	}

    public string ZombieId
    {
        get
        {
            return zombieId;
        }
    }

    public string Name
    {
        get
        {
            return prefabName;
        }
    }

    public string NameCN
    {
        get
        {
            return nameCN;
        }
    }

    public int Level
    {
        get
        {
            return level;
        }
    }

    public int Attack
    {
        set
        {
            attack = value;
        }
        get
        {
            return attack;
        }
    }

    public double Speed
    {
        set
        {
            speed = value;
        }
        get
        {
            // The stored speed is doubled on read for type 3. For example, a stored 1.5 reads back
            // as 3.0, and setting 2 then reads back as 4.
            if (actorType == 3)
                return speed * 2;
            return speed;
        }
    }

    public List<Debuff> Debuff
    {
        set
        {
            debuff = value;
        }
        get
        {
            return debuff;
        }
    }

    public List<Buff> Buff
    {
        set
        {
            buff = value;
        }
        get
        {
            return buff;
        }
    }

    public string State
    {
        set
        {
            state = value;
        }

        get
        {
            return state;
        }
    }

    public int HeadHp
    {
        set
        {
            // Negative values clamp to 0, so damage can never leave HeadHp below zero.
            headHp = value;
            if (headHp < 0) headHp = 0;
        }

        get
        {
            return headHp;
        }
    }

    public int Hp
    {
        set
        {
            // Hp clamps at 0 the same way as HeadHp.
            hp = value;
            if (hp < 0) hp = 0;
        }
        get
        {
            return hp;
        }
    }

    public int MaxHp
    {
        set
        {
            maxHp = value;
        }

        get
        {
            return maxHp;
        }
    }

    public int MaxHeadHp
    {
        set
        {
            maxHeadHp = value;
        }
        get
        {
            return maxHeadHp;
        }
    }

    public bool Dead
    {
        set
        {
            this.dead = value;
        }
        get
        {
            return dead;
        }
    }

    public void SetActorType(int type)
    {
        actorType = type;
    }

    /// <summary>
    /// The order matters. Loading must fill prefabName before SetNameCN checks it, and the max
    /// values copy the already-scaled HP. The buff and debuff lists are replaced with new empty
    /// lists on each call.
    /// </summary>
    public void InitZombieDataById(string id)
    {
        LoadDataById(id);
        SetNameCN();
        debuff = new List<Debuff>();
        buff = new List<Buff>();
        maxHp = this.hp;
        maxHeadHp = this.headHp;
        zombieId = id;
    }

    private void LoadDataById(string id)
    {
        // The JSON resource is loaded and parsed again on every call. The explicit casts expect
        // each field to hold a value of the matching JSON type.
        TextAsset textAsset = (Resources.Load("datas/Actors") as TextAsset);
        JsonData data=JsonMapper.ToObject(textAsset.text);
        prefabName = (string)data[id]["Prefab"];
        level = (int)data[id]["Level"];
        attack = (int)data[id]["Attack"];
        headHp = (int)data[id]["HeadHP"];
        hp = (int)data[id]["HP"];
        // The "_small" check on the GameObject name comes first. It multiplies before halving in
        // integer math, so HP 100 at Level 3 gives 300 / 2 = 150.
        if (this.gameObject.name.IndexOf("_small") != -1)
        {
            hp = hp * GameDataManager.Instance.Level / 2;
        }
        else if (id.IndexOf("30") != -1)
        {
            hp = hp * GameDataManager.Instance.Level;
            if (GameDataManager.Instance.Level < 5)
                hp = hp / 6;
            else hp = hp / 3;

        }
        else
        {
            hp = hp * GameDataManager.Instance.Level;
        }
        // The base speed is multiplied by a random factor from 1.3 to 2.2, or from 0.9 to 1.3 for
        // "_small" objects. So a base of 1.0 yields between 1.3 and 2.2.
        var speed_time = Random.Range(1.3f, 2.2f);
        if (this.gameObject.name.IndexOf("_small") != -1)
        {
            speed_time = Random.Range(0.9f, 1.3f);
        }
        speed = (double)data[id]["Speed"] * speed_time;
    }

    /// <summary>
    /// Only one prefab gets a name here. Every other zombie keeps nameCN null, and NameCN returns
    /// that null.
    /// </summary>
    private void SetNameCN()
    { 
        if (prefabName == "SA_Zombie_Shopkeeper")
            nameCN = "店员丧尸";

    }

    // Update is called once per frame
    void Update () {
		
	}
}
