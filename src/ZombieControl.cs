/*
 * Forwards run, head-registration and damage calls to whichever zombie behaviour was attached
 * last: SZombie, SZombieFly or SZombieBomb. Each SetZombieControl overload stores its component
 * and sets actorType. Every later call is routed by that type.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Assets;

public class ZombieControl : MonoBehaviour
{
    private SZombie zombieControl_ = null;
    private SZombieFly zombieControlFly_ = null;
    private SZombieBomb zombieControlBomb_ = null;

    /// <summary>
    /// This defaults to Normal. Calling StartRun, SetHead or Hurt before the matching
    /// SetZombieControl leaves the field null, so the call throws.
    /// </summary>
    ActorType actorType = ActorType.Normal;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetZombieControl(SZombie control)
    {
        zombieControl_ = control;
        actorType = ActorType.Normal;
    }
    public void SetZombieControl(SZombieFly control)
    {
        zombieControlFly_ = control;
        actorType = ActorType.Fly;
    }

    public void SetZombieControl(SZombieBomb control)
    {
        zombieControlBomb_ = control;
        actorType = ActorType.Bomb;
    }


    public void StartRun()
    {
        if (actorType == ActorType.Normal)
        {
            zombieControl_.StartRun();

        }
        else if (actorType == ActorType.Fly)
        {
            // The fly behaviour and the parent's NavMeshAgent are turned off during the drop, so
            // the agent does not drive the parent while DOTween moves it.
            zombieControlFly_.enabled = false;
            zombieControlFly_.transform.parent.GetComponent<NavMeshAgent>().enabled = false;
            // The parent drops 20 units over a random 0.5 to 1.5 seconds. For example, from y = 25
            // it ends at y = 5.
            var time = Random.Range(0.5f, 1.5f);
            var dropDeep = zombieControlFly_.transform.parent.position.y - 20;
            zombieControlFly_.transform.parent.DOMoveY(dropDeep, time).OnComplete(() =>
            {

                // The zombie might die during the drop, so it is re-enabled and started only if it
                // is still alive when the tween completes.
                if (!zombieControlFly_.IsDead)
                {
                    zombieControlFly_.enabled = true;
                    zombieControlFly_.transform.parent.GetComponent<NavMeshAgent>().enabled = true;
                    zombieControlFly_.StartRun();
                }
            });
        }
        else if (actorType == ActorType.Bomb)
        {
            zombieControlBomb_.StartRun();

        }
    }

    public void SetHead(GameObject obj)
    {
        if (actorType == ActorType.Normal)
        {
            zombieControl_.SetHead(obj);
        }
        else if (actorType == ActorType.Fly)
        {
            zombieControlFly_.SetHead(obj);
        }
        else if (actorType == ActorType.Bomb)
        {
            zombieControlBomb_.SetHead(obj);
        }
    }

    public void Hurt(int atk, SZombieMuscle zm)
    {
        if (actorType == ActorType.Normal)
        {
            zombieControl_.Hurt(atk, zm);
        }
        else if (actorType == ActorType.Fly)
        {
            zombieControlFly_.Hurt(atk, zm);
        }
        else if (actorType == ActorType.Bomb)
        {
            zombieControlBomb_.Hurt(atk, zm);
        }
    }
}
