/*
 * Spins its parent about the left axis at 100 degrees per second while any collider stays in the
 * trigger, and stops bullets colliding with it.
 */
using UnityEngine;

public class JetWallDetect : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Bullet")
		{
			Physics.IgnoreCollision(other.collider,collider);
		}
	}

	void OnTriggerStay(Collider other)
	{
		transform.parent.Rotate(Vector3.left * 100 * Time.deltaTime);
	}
}
