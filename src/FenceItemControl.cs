using UnityEngine;

/// <summary>
/// The fence item (1095) on the scene's Prop_Fence_01. Its child "Fence" is raised and lowered,
/// so GameObject.Find still finds the object while it is down. Zombies stop at a raised fence.
/// </summary>
public class FenceItemControl : MonoBehaviour
{
    private bool isShow = false;

    public bool IsShow
    {
        get
        {
            return isShow;
        }
    }

    void Start()
    {
        transform.Find("Fence").gameObject.SetActive(isShow);
    }

    public void Show()
    {
        isShow = true;
        transform.Find("Fence").gameObject.SetActive(true);
    }

    public void Hide()
    {
        isShow = false;
        transform.Find("Fence").gameObject.SetActive(false);
    }
}
