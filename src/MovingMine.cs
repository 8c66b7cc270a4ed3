/*
 * Mine that, while the level is in progress and mineMoving is set, turns to face the player each
 * frame and moves forward. Its speed builds only while an 80-unit forward ray hits the player. Any
 * trigger contact except BaseFinish or WallDetect explodes it and destroys it. A player or rotor
 * contact without a shield, during a live level, kills the player outright and attaches a fire
 * effect.
 */
using UnityEngine;

public class MovingMine : MonoBehaviour {

	private float speed;
	public Transform  Explosion;
	public GameObject  fireEffect;
	
	[SerializeField]
	private bool mineMoving = true;
	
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
			if (!OneTime) 
			{
				Instantiate (Explosion, transform.position, Quaternion.Euler (0, 0, 0));
			}
			// This kills rather than subtracting life, and the PlayerDead check keeps a second
			// contact from killing twice.
			if (!GamePlayController.instance.GetShieldStatus && !GamePlayController.instance.PlayerDead&& GamePlayController.instance.LevelinProgress) 
			{
				if (playerGO == null) {
					playerGO = GameObject.FindWithTag ("Player");
				}
				GamePlayController.instance.PlayerDied();
				GameObject clone = (GameObject)Instantiate (fireEffect, playerGO.transform.position, Quaternion.Euler (-90, 0, 0));
				clone.transform.parent = playerGO.transform;
				
			}
			
		}
		else
		{
			if (!OneTime) 
			{
				Instantiate (Explosion, transform.position, Quaternion.Euler (0, 0, 0));
				
			}
			
		}
		Destroy (gameObject);
		OneTime = true;
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
		if (GamePlayController.instance.LevelinProgress && mineMoving) 
		{
			
			if (playerGO ==null) {
				playerGO = GameObject.FindWithTag ("Player");
			}		
			if (playerGO) {
				Transform target = playerGO.transform;
				transform.LookAt(target);
				
				
			}
			RaycastHit hit;
			Vector3 fwd = transform.TransformDirection (Vector3.forward);
			
			// The mine already faces the player, so the ray misses the player only when something
			// blocks the line of sight or the player is beyond 80 units.
			if (Physics.Raycast (transform.position, fwd, out hit, 80f)) {
				
				if (hit.collider.gameObject.CompareTag ("Player")) {
					// Speed rises 0.05 per frame toward 50 while the player is seen and falls 0.1
					// per frame otherwise. For example, 20 frames of sight give 1.0 units per
					// second, and ten blind frames bring it back to about 0.
					if(speed<50f)
						speed+=0.05f;
				} else {
					if(speed>0f)
						speed-=0.1f;
					else
						speed=0f;
					
				}
					
			}
			else
			{
				if(speed>0f)
					speed-=0.1f;
				else
					speed=0f;
			}
			
			
			
			// Translate works in local space, so the mine moves along the facing set by LookAt,
			// scaled by frame time.
			this.transform.Translate (0, 0, (speed * Time.deltaTime));
			
			
		}
	}
}
