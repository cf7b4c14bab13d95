using UnityEngine;
using UnityEngine.AI;

namespace Assets
{
    /// <summary>
    /// A flying zombie. It waits up in the air under a holder that carries its NavMeshAgent;
    /// ZombieControl.StartRun drops the holder to the ground and then starts it walking.
    /// </summary>
    public class SZombieFly : SZombie
    {
        protected override void Register()
        {
            GetComponent<ZombieControl>().SetZombieControl(this);
        }

        protected override NavMeshAgent GetAgent()
        {
            return transform.parent.GetComponent<NavMeshAgent>();
        }

        // The holder goes with it, so the wave counts it as gone.
        protected override GameObject GetBody()
        {
            return transform.parent.gameObject;
        }
    }
}
