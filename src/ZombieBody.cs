/*
 * Labels a skeleton joint with a fixed per-joint display name, chosen by matching the GameObject's
 * exact name. It also finds the enclosing zombie root by walking up the hierarchy. The head joint
 * then registers itself with that root's SZombie and ZombieControl components.
 */
using UnityEngine;

public class ZombieBody : MonoBehaviour
{
    private string nameCN_ = null;
    private string name_ = null;
    private GameObject enemyObject = null;
    // Use this for initialization
    void Start()
    {
        name_ = gameObject.name;
        // Matching is exact and case-sensitive. Any joint name not listed leaves nameCN_ null,
        // which partNameCN then returns.
        if (name_ == "Hips_jnt")
        {
            nameCN_ = "腰";
        }
        else if (name_ == "Spine_jnt 1")
        {
            nameCN_ = "胸";

        }
        else if (name_ == "Head_jnt")
        {
            nameCN_ = "头";
        }
        else if (name_ == "Arm_Left_jnt")
        {
            nameCN_ = "左胳膊";
        }
        else if (name_ == "Forearm_Left_jnt")
        {
            nameCN_ = "左前臂";
        }
        else if (name_ == "Hand_Left_jnt")
        {
            nameCN_ = "左手";
        }
        else if (name_ == "Arm_Right_jnt")
        {
            nameCN_ = "右胳膊";
        }
        else if (name_ == "Forearm_Right_jnt")
        {
            nameCN_ = "右前臂";
        }
        else if (name_ == "Hand_Right_jnt")
        {
            nameCN_ = "右手";
        }
        else if (name_ == "UpperLeg_Left_jnt")
        {
            nameCN_ = "左大腿";
        }
        else if (name_ == "LowerLeg_Left_jnt")
        {
            nameCN_ = "左小腿";
        }
        else if (name_ == "Foot_Left_jnt")
        {
            nameCN_ = "左脚";
        }
        else if (name_ == "UpperLeg_Right_jnt")
        {
            nameCN_ = "右大腿";
        }
        else if (name_ == "LowerLeg_Right_jnt")
        {
            nameCN_ = "右小腿";
        }
        else if (name_ == "Foot_Right_jnt")
        {
            nameCN_ = "右脚";
        }

        // The root has to be resolved before the head registration below, which uses enemyObject.
        findEnemyObject();

        if (name_ == "Head_jnt")
        {
            // Both the SZombie and the ZombieControl components must exist on the root, or
            // GetComponent returns null and the call throws.
            enemyObject.GetComponent<Assets.SZombie>().SetHead(this.gameObject);
            enemyObject.GetComponent<ZombieControl>().SetHead(this.gameObject);
        }
    }

    /// <summary>
    /// The search starts from an empty name, so the loop always moves up at least once and never
    /// matches this joint itself. It stops at the first ancestor whose name contains "SA_Zombie_".
    /// If no ancestor matches, transform.parent eventually becomes null and the loop throws.
    /// </summary>
    private void findEnemyObject()
    {
        string objName = "";
        GameObject obj = this.gameObject;
        while (objName.IndexOf("SA_Zombie_") == -1)
        {
            obj = obj.transform.parent.gameObject;
            objName = obj.name;
        }
        enemyObject = obj;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public string partNameCN()
    {
        return nameCN_;
    }

    public void Hurt(Weapon weapon)
    {
    }
}
