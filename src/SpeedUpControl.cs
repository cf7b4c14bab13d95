/*
 * Speeds up enemies while they are inside this trigger volume and reverts them on exit. The owning
 * zombie is reached through the SZombieMuscle on the touching collider.
 */
using UnityEngine;

public class SpeedUpControl : MonoBehaviour {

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
            // Enemy-tagged colliders without an SZombieMuscle would make Parent throw a null
            // reference.
            var zombie = collider.transform.GetComponent<Assets.SZombieMuscle>().Parent;
            zombie.SpeedUp(true);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
       
        if (collider.tag == "Enemy")
        {
            var zombie = collider.transform.GetComponent<Assets.SZombieMuscle>().Parent;
            zombie.SpeedUp(false);
        }
    }
}
