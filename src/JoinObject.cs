/*
 * Releases this object's hinge joint once GravityTool is switched off after having been on;
 * canDestroy remembers that it was on.
 */
using UnityEngine;

public class JoinObject : MonoBehaviour {

	public bool canDestroy;
	
	// Update is called once per frame
	void Update () {
		// Finds the GameObject named GravityTool on every frame instead of using the static
		// instance.
		if(GameObject.Find("GravityTool").GetComponent<GravityTool>().on)
		{
			canDestroy = true;
		}
		else if(!GameObject.Find("GravityTool").GetComponent<GravityTool>().on && canDestroy)
		{
			Destroy(hingeJoint);
			canDestroy = false;
		}
	}
}
