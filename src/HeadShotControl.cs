/*
 * Plays a head-shot effect on a zombie model. RandBomb attaches a blood burst to the neck bone,
 * spawns a fragment effect at head height beside the zombie, and turns on two neck-bone effects.
 * It then throws a random number of head fragments to random spots with DOTween jumps. The
 * fragment effect is destroyed three seconds later by a coroutine, or earlier when this object is
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HeadShotControl : MonoBehaviour
{
    GameObject headEffect;
    GameObject headBloodEffect;
    string extraPath;
    // Use this for initialization
    void Start()
    {

    }
    public void RandBomb()
    {
        //判断僵尸的子骨骼，确定添加特效的骨骼
        if (transform.Find("SA_Character/ragdollRoot") != null)
        {
            extraPath = "/ragdollRoot";
        }
        else
        {
            extraPath = "";
        }
        //该语句为僵尸头部中心位置创建一个爆炸血色特效
        headBloodEffect = (GameObject)Instantiate(Resources.Load("effects/rawarts/common/effects_HeadShot_02"));
        // SetParent keeps the world position, so the zero local position on the next line is what
        // snaps the effect onto the neck bone.
        headBloodEffect.transform.SetParent(transform.Find("SA_Character" + extraPath + "/Hips_jnt/Spine_jnt/Spine_jnt 1/Chest_jnt/Neck_jnt"));
        headBloodEffect.transform.localPosition = Vector3.zero;

        headEffect = (GameObject)Instantiate(Resources.Load("effects/rawarts/common/effects_HeadShot_03"));
        // For a zombie under a Wave container, the fragments go under the container's parent
        // instead, so they are not among the wave's children that GetZombieCount counts.
        if (transform.parent.name.IndexOf("Wave") != -1)
        {
            headEffect.transform.SetParent(transform.parent.parent);
        }
        else
        {
            headEffect.transform.SetParent(transform.parent);
        }
        //引导父物体移动到僵尸脑袋位置
        Vector3 pos = new Vector3(transform.localPosition.x, transform.localPosition.y + 2.3f, transform.localPosition.z);
        headEffect.transform.position = transform.parent.TransformPoint(pos);
        //计算相应的位置，制作飞溅血色特效
        transform.Find("SA_Character" + extraPath + "/Hips_jnt/Spine_jnt/Spine_jnt 1/Chest_jnt/Neck_jnt/effect1/effect").gameObject.SetActive(true);
        transform.Find("SA_Character" + extraPath + "/Hips_jnt/Spine_jnt/Spine_jnt 1/Chest_jnt/Neck_jnt/effect2/effect").gameObject.SetActive(true);
        //随机显示若干个血色头部碎片，为创建头部爆炸特效
        int count = UnityEngine.Random.Range(2, 5);
        for (int i = 1; i < 5; i++)
        {
            if (i > count)
            {
                headEffect.transform.Find("effect/Head_0" + i).gameObject.SetActive(false);
            }
            else
            {
                //引导碎片飞出至一个随机位置并掉落地面
                float x = UnityEngine.Random.Range(-5, 6);
                float z = UnityEngine.Random.Range(-5, 6);
                float jumpPower = UnityEngine.Random.Range(1, 5);
                // Lands each fragment 2.25 below the effect, just under the 2.3 head offset, so
                // pieces end near the zombie's base. The jump is in the effect's own space.
                Vector3 endValue = new Vector3(x, -2.25f, z);
                headEffect.transform.Find("effect/Head_0" + i).DOLocalJump(endValue, jumpPower, 1, 1.5f).SetEase(Ease.Linear);

                headEffect.transform.Find("effect/Head_0" + i).GetComponent<BoxCollider>().enabled = false;
            }
        }

        StartCoroutine(DestroyEffect());
    }
    IEnumerator DestroyEffect()
    {
        // Three seconds outlasts the 1.5-second fragment jumps.
        yield return new WaitForSeconds(3);
        Destroy(headEffect);
    }
    void Create()
    {

    }
    void OnDestroy()
    {
        // Removes the fragments if the zombie is destroyed before the three-second timer ends.
        Destroy(headEffect);
    }
    void Update()
    {

    }
}
