using UnityEngine;

namespace Assets
{
    /// <summary>
    /// A zombie that blows up once at the police tape: the screen cracks where it stood, the player
    /// loses its Attack in life, and it is gone.
    /// </summary>
    public class SZombieBomb : SZombie
    {
        protected override void Register()
        {
            GetComponent<ZombieControl>().SetZombieControl(this);
        }

        protected override void AttackTape()
        {
            HUD.instance.BrokenScreen(Camera.main.WorldToScreenPoint(transform.position));
            HUD.instance.RefreshLife(zombieData.Attack);
            Remove();
        }
    }
}
