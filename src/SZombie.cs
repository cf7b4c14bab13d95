using UnityEngine;
using UnityEngine.AI;

namespace Assets
{
    /// <summary>
    /// A walking zombie, beside ZombieControl and ZombieData on the zombie's root. It walks to the
    /// police tape and claws the player there about once a second, and takes the hits that
    /// ZombieControl routes to it until its head or body has no HP left.
    /// </summary>
    public class SZombie : MonoBehaviour
    {
        protected ZombieData zombieData;
        private GameObject head;
        private SZombieMuscle bodyMuscle;
        private Transform policeTape;
        private FenceItemControl fence;
        private bool isDead = false;
        private bool isRunning = false;
        private bool isInvincible = false;
        private bool isSpeedUp = false;
        private float nextAttackTime = 0;
        private float yunXuanEndTime = 0;

        public bool IsDead
        {
            get
            {
                return isDead;
            }
        }

        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
        }

        protected void Awake()
        {
            zombieData = GetComponent<ZombieData>();
            Register();
            // The model's joints, each with its ZombieBody and SZombieMuscle; ZombieBody on the
            // head calls SetHead when it starts.
            bodyMuscle = GetJoint("SA_Character/Hips_jnt/Spine_jnt/Spine_jnt 1");
            GetJoint("SA_Character/Hips_jnt/Spine_jnt/Spine_jnt 1/Chest_jnt/Neck_jnt/Head_jnt");
        }

        /// <summary>
        /// Each kind registers under its own type, so ZombieControl routes to it.
        /// </summary>
        protected virtual void Register()
        {
            GetComponent<ZombieControl>().SetZombieControl(this);
        }

        private SZombieMuscle GetJoint(string path)
        {
            Transform joint = transform.Find(path);
            joint.tag = "Enemy";
            joint.GetComponent<ZombieBody>();
            return joint.GetComponent<SZombieMuscle>();
        }

        protected virtual NavMeshAgent GetAgent()
        {
            return GetComponent<NavMeshAgent>();
        }

        /// <summary>
        /// What is destroyed when it dies.
        /// </summary>
        protected virtual GameObject GetBody()
        {
            return gameObject;
        }

        public void SetHead(GameObject head)
        {
            this.head = head;
        }

        public SZombieMuscle GetMuscle(bool isHead)
        {
            return isHead ? head.GetComponent<SZombieMuscle>() : bodyMuscle;
        }

        public void StartRun()
        {
            policeTape = GameObject.Find("PoliceTape").transform;
            GameObject fenceObj = GameObject.Find("Prop_Fence_01");
            if (fenceObj != null)
            {
                fence = fenceObj.GetComponent<FenceItemControl>();
            }
            isRunning = true;
        }

        protected void Update()
        {
            if (!isRunning || isDead)
            {
                return;
            }
            NavMeshAgent agent = GetAgent();
            // Stunned after the player's revive: no walking, no attacking.
            agent.isStopped = Time.time < yunXuanEndTime;
            if (agent.isStopped)
            {
                return;
            }
            agent.speed = (float)zombieData.Speed * (isSpeedUp ? 2 : 1);
            // A raised fence holds it at the fence instead of the tape.
            bool isFenced = fence != null && fence.IsShow;
            float lineZ = isFenced ? fence.transform.position.z : policeTape.position.z;
            Vector3 pos = agent.transform.position;
            Vector3 goal = new Vector3(pos.x, pos.y, lineZ);
            agent.SetDestination(goal);
            if (isFenced || Vector3.Distance(pos, goal) > 0.1f)
            {
                return;
            }
            if (Time.time >= nextAttackTime)
            {
                nextAttackTime = Time.time + 1;
                AttackTape();
            }
        }

        protected virtual void AttackTape()
        {
            HUD.instance.RefreshLife(zombieData.Attack);
            HUD.instance.ClawMark();
            GameObject.Find("GameControl").GetComponent<GameControl>().Hurt();
        }

        public void Hurt(int atk, SZombieMuscle muscle)
        {
            if (isDead || isInvincible)
            {
                return;
            }
            bool isHead = muscle.GetCurType() == SZombieMuscle.MuscleType.Head;
            if (isHead)
            {
                zombieData.HeadHp -= atk;
            }
            else
            {
                zombieData.Hp -= atk;
            }
            GameObject hurtNum = (GameObject)Instantiate(Resources.Load("effects/rawarts/common/HurtImage"));
            hurtNum.GetComponent<HurtImage>().Show(muscle.transform, atk, isHead, false);
            if (zombieData.HeadHp > 0 && zombieData.Hp > 0)
            {
                return;
            }
            // The coins are its level: a head kill pays them through the headshot banner.
            if (isHead)
            {
                GetComponent<HeadShotControl>().RandBomb();
                HUD.instance.HeadKill(zombieData.Level);
            }
            else
            {
                HUD.instance.RefreshDropGoods(zombieData.Level, "NormlKillCoin");
            }
            Remove();
        }

        /// <summary>
        /// Dead: off the enemy count, and destroyed shortly after.
        /// </summary>
        protected void Remove()
        {
            isDead = true;
            zombieData.Dead = true;
            GetAgent().isStopped = true;
            HUD.instance.SubEnemy(1);
            Destroy(GetBody(), 1f);
        }

        public void Invincible(bool on)
        {
            isInvincible = on;
        }

        public void SpeedUp(bool on)
        {
            isSpeedUp = on;
        }

        public void YunXuan(float time)
        {
            yunXuanEndTime = Time.time + time;
        }
    }
}
