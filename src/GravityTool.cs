/*
 * Holds the magnet tool's on flag behind a static instance and, each frame, moves the object's z
 * scale toward 4 when on or toward 0 when off, at 30 units per second.
 */
using UnityEngine;

public class GravityTool : MonoBehaviour {
	public static GravityTool instance;
	
	public bool on;
	void Awake()
	{
		CreateInstance();
	}
	// Use this for initialization
	void CreateInstance()
	{
		if(instance == null)
		{
			instance = this;
		}
	}
	// Update is called once per frame
	void Update () {
		Vector3 scale = transform.localScale;
		// The clamp applies one frame after crossing, so z can briefly overshoot 4 or undershoot 0
		// by one step.
		if (on) {
			if (transform.localScale.z < 4)
				scale.z += 30 * Time.deltaTime;
				else
				scale.z = 4;
		}
		else
		{
				if (transform.localScale.z > 0)
				scale.z -= 30 * Time.deltaTime;
				else
				scale.z = 0;
		}
		transform.localScale = scale;
	}
}
