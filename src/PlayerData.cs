/// <summary>
/// The player in battle: the equipped weapons as ints, read from GameDataManager, and the life
/// left.
/// </summary>
public class PlayerData
{
    private static PlayerData instance;
    public static PlayerData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerData();
            }
            return instance;
        }
    }

    public int Hp;

    //主武器
    public int MainWeapon
    {
        get
        {
            return int.Parse(GameDataManager.Instance.MainWeaponId);
        }
    }

    //副武器(手枪)，与武器类型1对应
    public int SecWeapon
    {
        get
        {
            return int.Parse(GameDataManager.Instance.PistolId);
        }
    }

    //特殊武器，与武器类型2对应
    public int SpecialWeapon
    {
        get
        {
            return int.Parse(GameDataManager.Instance.SecondaryWeaponId);
        }
    }

    /// <summary>
    /// Full life is 5, as the HUD counts it.
    /// </summary>
    public void ResetHp()
    {
        Hp = 5;
    }
}
