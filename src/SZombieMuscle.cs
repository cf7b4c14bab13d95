using UnityEngine;

namespace Assets
{
    /// <summary>
    /// Sits on a zombie's joint; a hit on it goes to the SZombie above it, on the head or the body.
    /// </summary>
    public class SZombieMuscle : MonoBehaviour
    {
        public enum MuscleType
        {
            Body,
            Head
        }

        public SZombie Parent { get; private set; }

        void Awake()
        {
            Parent = GetComponentInParent<SZombie>();
        }

        public MuscleType GetCurType()
        {
            return gameObject.name == "Head_jnt" ? MuscleType.Head : MuscleType.Body;
        }
    }
}
