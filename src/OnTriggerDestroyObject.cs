/*
 * Works like OnTriggerDestroy with the tag test inverted: contact with BaseFinish, WallDetect,
 * Rocket, Mine or Bullet breaks it, as does sinking below Water. It spawns a BrokenBlade at its
 * own position and destroys rotorGO rather than itself.
 */
using UnityEngine;

public class OnTriggerDestroyObject : MonoBehaviour {
	
	public GameObject rotorGO;
	public GameObject BrokenBlade;
	private bool object_destroy;
	bool OneTime;
	
	
	void OnTriggerEnter(Collider other) {
		
		if (other.gameObject.tag == "BaseFinish" ||other.gameObject.tag =="WallDetect" ||other.gameObject.tag =="Rocket"||other.gameObject.tag == "Mine" ||other.gameObject.tag == "Bullet") {
			
			if(!OneTime)
			{
				OneTime = true;
				object_destroy = true;
			}
		}
		
	}
	
	void Update() {
		
		if (GameObject.Find("Water").transform.position.y > transform.position.y && !OneTime ) 
		{
			OneTime = true;
			object_destroy = true;
		}
		
		
		if (object_destroy) 
		{
			// Cleared first so the break runs in one frame only; OneTime keeps it from being
			// flagged again.
			object_destroy = false;
			Instantiate (BrokenBlade, transform.position, transform.rotation);
			Destroy(rotorGO.gameObject);
			
		}
		
	}
}
