/*
 * Homing rocket that turns toward the player every frame and flies forward at 100 units per
 * second. Its first trigger contact with anything except Jet, WallDetect or BaseFinish explodes
 * it. When that contact is the player or rotor during a live level, the player dies and a fire
 * effect is attached. A jet rocket ignores the shield.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
	
	public Transform  Explosion;
    public GameObject fireEffect;
	
	private GameObject playerGO;

	public bool isJetRocket;

    bool OneTime;
	// Use this for initialization
	void Start () 
	{
		playerGO = GameObject.FindWithTag ("Player");
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		this.transform.LookAt (playerGO.transform);
		this.transform.Translate(0f,0f, 100 * Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider other)
	{
        if (other.tag == "Jet" || other.tag == "WallDetect" || other.tag == "BaseFinish")
        {
            return;
        }

        

		// Both branches need a live level and a living player; only the non-jet branch also checks
		// the shield.
		if (other.tag == "Player" || other.tag =="rotor")
		{
			if(isJetRocket)
			{
				
				if(!GamePlayController.instance.PlayerDead&& GamePlayController.instance.LevelinProgress) 
				{
					PlayerDead();
					
				}
			}
			else
			{
				if(!GamePlayController.instance.GetShieldStatus &&!GamePlayController.instance.PlayerDead&& GamePlayController.instance.LevelinProgress) 
				{
					PlayerDead();
					
				}
			}
			
			
		}
		
		// OneTime keeps repeat contacts before the deferred Destroy from spawning extra
		// explosions.
		if (!OneTime) {
			OneTime = true;
			Instantiate (Explosion, transform.position, Quaternion.Euler (0, 0, 0));
			Destroy (gameObject);
		}
		
		
		
	}

	void PlayerDead()
	{
		GamePlayController.instance.PlayerDied();
		GameObject clone = (GameObject)Instantiate(fireEffect, playerGO.transform.position, Quaternion.Euler(-90, 0, 0));
		clone.transform.parent = playerGO.transform;
	}
}
