using UnityEngine;

public class RemoveFather : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		// Detaching at start lets this object move independently of its spawner.
		this.transform.parent = null;
		
	}
}
