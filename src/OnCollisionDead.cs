 /*
  * Kills the player on the first trigger contact with an object tagged yer, basestart, LaserWall
  * or Engel. The rotor is replaced by a BrokenBlade copy at its position.
  */
 using UnityEngine;

public class OnCollisionDead : MonoBehaviour {
	
	public GameObject rotorGO;
	public GameObject BrokenBlade;
	private bool object_destroy;
	bool OneTime;
	
	void OnTriggerEnter (Collider other )
	{
		
		
		if (other.gameObject.tag == "yer" || other.gameObject.tag == "basestart" || other.gameObject.tag == "LaserWall" || other.gameObject.tag == "Engel") {
			// OneTime and the PlayerDead check keep a repeat contact from spawning a second blade
			// or destroying the rotor again.
			if (!OneTime && !GamePlayController.instance.PlayerDead) {
				OneTime = true;							
				Instantiate (BrokenBlade, rotorGO.transform.position, rotorGO.transform.rotation);
				Destroy (rotorGO.gameObject);
				GamePlayController.instance.PlayerDied();
			
			}
		} 
	}
}
