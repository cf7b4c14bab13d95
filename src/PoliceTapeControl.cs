using UnityEngine;

/// <summary>
/// The police tape the zombies walk to; it flashes "Danger" at the last life.
/// </summary>
public class PoliceTapeControl : MonoBehaviour
{
    public void PlayDanger()
    {
        GetComponent<Animation>().Play("Danger");
    }

    public void PlayNormal()
    {
        GetComponent<Animation>().Play("Normal");
    }
}
