using UnityEngine;
using Assets;

/// <summary>
/// The weapon's sight. aimPoint stays on the living running zombie nearest the police tape; unless
/// the perspective is fixed, the GameCamera turns toward it.
/// </summary>
public class AimControl : MonoBehaviour
{
    public Transform aimPoint;
    private SZombie target = null;
    private bool isFixed = false;

    public SZombie Target
    {
        get
        {
            return target;
        }
    }

    void Update()
    {
        UpdateTarget();
        if (target == null || isFixed || !HUD.instance.PerspectiveIsCanMove)
        {
            return;
        }
        GameObject.Find("GameCamera").transform.LookAt(aimPoint);
    }

    public void UpdateTarget()
    {
        target = null;
        // The panel comes with GameControl's InitGame.
        GameObject zombiePanel = GameObject.Find("zombiePanel");
        if (zombiePanel == null)
        {
            return;
        }
        float tapeZ = GameObject.Find("PoliceTape").transform.position.z;
        float nearest = 0;
        foreach (SZombie zombie in zombiePanel.GetComponent<WaveControl>().GetLivingZombies())
        {
            float distance = Vector3.Distance(zombie.transform.position, new Vector3(zombie.transform.position.x, zombie.transform.position.y, tapeZ));
            if (zombie.IsRunning && (target == null || distance < nearest))
            {
                target = zombie;
                nearest = distance;
            }
        }
        if (target != null)
        {
            aimPoint.position = target.transform.position;
        }
    }

    public void SetMoveMode(bool isFixed)
    {
        this.isFixed = isFixed;
    }
}
