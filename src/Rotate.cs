/*
 * Spins the object around its local up axis at speed degrees per second, 1500 by default.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{

	public float speed =1500;
	
	void Update()
	{
		transform.Rotate(Vector3.up*Time.deltaTime*speed);
	}
}
