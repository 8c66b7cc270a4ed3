/*
 * Breaks the object it sits on once. A break comes either from its first trigger contact with
 * anything not tagged BaseFinish, WallDetect, Rocket, Mine or Bullet, or from dropping below the
 * object named Water. It then spawns a BrokenBlade in its place and destroys itself.
 */
using UnityEngine;

public class OnTriggerDestroy : MonoBehaviour {
	
	
	public GameObject BrokenBlade;
	private bool object_destroy;
	bool OneTime;
	void OnTriggerEnter(Collider other) {
		
		if (other.gameObject.tag == "BaseFinish" || other.gameObject.tag == "WallDetect"|| other.gameObject.tag == "Rocket"|| other.gameObject.tag == "Mine"|| other.gameObject.tag == "Bullet") {
			return;
		}
		
		if (!OneTime) 
		{
			OneTime = true;
			object_destroy = true;
			
			Debug.Log("Caprti kirildi");
		}
	}
	
     void Update() {
		
		// Compares heights on the world Y axis only; OneTime stops a second break once one is
		// pending.
		if (GameObject.Find("Water").transform.position.y > transform.position.y && !OneTime ) 
		{
			OneTime = true;
			object_destroy = true;
		}
		

		// The trigger only flags the break; spawning and destruction happen here in Update.
		if (object_destroy) 
		{
					object_destroy = false;
					Instantiate (BrokenBlade, transform.position, transform.rotation);
					Destroy(gameObject);
			Debug.Log("Suya dustu kirildi");
				}

	}
	
	
	
	
	
	
	
}
