using UnityEngine;

public class ShieldScript : MonoBehaviour {
	public static ShieldScript instance;

	// The helicopter's shield, hidden until it is turned on.
	public GameObject shield;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
	}

	public void ShieldStatus(bool value)
	{
		shield.SetActive(value);
	}
}
