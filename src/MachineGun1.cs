using UnityEngine;

public class MachineGun1 : MonoBehaviour {
	public GameObject BulletPrefab;
	public float BulletSpeed=50;
	public float StrayFactor = 0.1f;
	public float SHOOTactive;
	public float CanShootTimer;
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		Vector3 forward = transform.TransformDirection(Vector3.up);
		// The fire cooldown drops 40 per second, so resetting it to 3 allows a shot about every
		// 0.075s.
		CanShootTimer -= 40 * Time.deltaTime;
		//WHEN PLAYER HELICOPTER IS IN FRONT OF ENEMIES, ACTIVATE SHOOT FOR AWHILE
		if(Physics.Raycast(transform.position,forward , out hit) && hit.collider.gameObject.CompareTag("Player"))
		{
			//ACTIVATE TRIGGER SHOOT VARIABLE
			SHOOTactive = 200;

		}
		//IF THE GAMEOBJECT CAME TO SPECIFIED LENGTH THEN START SHOOTING
		if(SHOOTactive >0)
		{
			SHOOTactive -= 100 * Time.deltaTime;

			float stray = Random.Range(-StrayFactor,StrayFactor);
			if(CanShootTimer < 0)
			{
				CanShootTimer = 3;
				audio.Play();
			GameObject bullet = Instantiate(BulletPrefab, transform.position, transform.rotation )as GameObject;
			bullet.transform.Rotate(stray, 0 , 0);
			// Stray tilts each bullet by up to StrayFactor degrees around x before the force is
			// applied.
			bullet.rigidbody.AddForce(bullet.transform.up * BulletSpeed * 54);
			Physics.IgnoreCollision(bullet.collider, collider);
			}
		}
		
	}
}
