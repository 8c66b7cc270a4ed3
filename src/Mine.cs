/*
 * Static mine that explodes on its first trigger contact with anything except objects tagged
 * BaseFinish or WallDetect, then destroys itself. If the contact is the player or its rotor and
 * the shield is off, the player loses 50 life through GamePlayController. If that kills the
 * player, a fire effect is attached to the player object.
 */
using UnityEngine;

public class Mine : MonoBehaviour {
	
	public Transform  Explosion;
	public GameObject  fireEffect;


    bool OneTime;

    GameObject playerGO;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "BaseFinish" || other.gameObject.tag == "WallDetect")
        {
            return;
        }

        if (other.gameObject.tag == "Player" || other.gameObject.tag =="rotor")
		{
            // Destroy is deferred to the end of the frame, so OneTime stops a second contact in
            // the same frame from spawning another explosion.
            if (!OneTime)
            {
                Instantiate(Explosion, transform.position, Quaternion.Euler(0, 0, 0));
                if (!GamePlayController.instance.GetShieldStatus)
                {
                    GamePlayController.instance.ReducePlayerLife(50);

                    if (GamePlayController.instance.PlayerDead)
                    {
                        if (playerGO == null)
                        {
                            playerGO = GameObject.FindWithTag("Player");
                        }

                        // The effect is rotated -90 on X and parented to the player so it follows
                        // the player.
                        GameObject clone = (GameObject)Instantiate(fireEffect, playerGO.transform.position, Quaternion.Euler(-90, 0, 0));
                        clone.transform.parent = playerGO.transform;
                    }
                }
            }
		}
		else
        {
            
            if (!OneTime)
            {
                Instantiate(Explosion, transform.position, Quaternion.Euler(0, 0, 0));

            }
		}
		Destroy(gameObject);
        OneTime = true;
	}
	
	
	
}
