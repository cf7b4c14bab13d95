/*
 * Marks enemies as invincible while they are inside this object's trigger volume. On entering, the
 * zombie that owns the touching collider has invincibility switched on, and on leaving it is
 * switched off again.
 */
using UnityEngine;
using Assets;

public class InvincibleControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Enemy")
        {
            // Any collider tagged Enemy must carry an SZombieMuscle, because GetComponent returns
            // null otherwise and reading Parent then throws.
            SZombie zombie = collider.transform.GetComponent<SZombieMuscle>().Parent;
            zombie.Invincible(true);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Enemy")
        {
            SZombieMuscle muscle = collider.transform.GetComponent<SZombieMuscle>();
            muscle.GetCurType();
            SZombie zombie = muscle.Parent;
            zombie.Invincible(false);
        }
    }
}
