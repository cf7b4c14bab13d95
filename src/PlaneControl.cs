using UnityEngine;
using Assets;

/// <summary>
/// The air strike (item 1099, and the revive): the screen flashes and every living zombie takes
/// the strike's Attack on the body.
/// </summary>
public static class PlaneControl
{
    public static void PlaneBoom()
    {
        HUD.instance.SplashScreen();
        int attack = int.Parse(WeaponManager.Instance.GetData("1099")["Attack"]);
        foreach (SZombie zombie in GameObject.Find("zombiePanel").GetComponent<WaveControl>().GetLivingZombies())
        {
            zombie.GetComponent<ZombieControl>().Hurt(attack, zombie.GetMuscle(false));
        }
    }
}
