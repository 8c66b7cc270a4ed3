/*
 * Reloads the current scene by name so the level restarts from its initial state.
 */
using UnityEngine;

public class Replay : MonoBehaviour {

	public void ReplayFnc()
	{
		Application.LoadLevel(Application.loadedLevelName);

	}
	
	
}
