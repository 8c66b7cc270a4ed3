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
		Vector3 xscale = transform.localScale;
		// Grows or shrinks the tool along z at 30 units per second, clamped to between 0 and 4.
		if (on) {
			if (transform.localScale.z < 4)
				xscale.z += 30 * Time.deltaTime;
				else
				xscale.z = 4;
		}
		else
		{
				if (transform.localScale.z > 0)
				xscale.z -= 30 * Time.deltaTime;
				else
				xscale.z = 0;
		}
		transform.localScale = xscale;
	}
}
