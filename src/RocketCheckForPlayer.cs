/*
 * Launcher that casts a forward ray every frame. Once the first hit is the player, it spawns the
 * rocket prefab with its own position and rotation and removes itself.
 */
using UnityEngine;

public class RocketCheckForPlayer : MonoBehaviour {
	
	
	
	public Transform RocketPrefab;
	private GameObject playerGO;

	public bool onetime = true;
	void Start () {
		playerGO = GameObject.FindWithTag ("Player");

	}
	
	// Update is called once per frame
	void Update () {
		
		RaycastHit hit;
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		
		// The ray has no length limit, so the player in any clear line along the launcher's facing
		// sets it off.
		if (Physics.Raycast(transform.position, fwd, out hit))
       {
			
			if(hit.collider.gameObject.CompareTag("Player"))
			{
				onetime = false;
				Instantiate (RocketPrefab, transform.position, transform.rotation);
				Destroy(gameObject);
			}

         }
		

	}
}
