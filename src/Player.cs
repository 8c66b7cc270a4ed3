/*
 * Kills the player on falling below the object named Water during a level, then plays the death.
 * Background music pitch and volume fall gradually, the player's own audio is muted, and a single
 * spin is applied.
 */
using UnityEngine;
using UnityEngine.UI;


public class Player : MonoBehaviour {







	
	float musicspeeddown;
	
	bool onetime = true;
    void Awake()
    {
        onetime = true;

    }


	void Update () {
		
		
		
		if (GamePlayController.instance.LevelinProgress && !GamePlayController.instance.PlayerDead) {
			if (GameObject.Find ("Water").transform.position.y > this.transform.position.y) { 
				
				GamePlayController.instance.PlayerDied();
			}
			
		}
		
		if (GamePlayController.instance.PlayerDead) 
		{

            // musicspeeddown grows by 0.002 per second, and the growing total is subtracted every
            // frame, so the drop speeds up over time.
            musicspeeddown += 0.002f * Time.deltaTime;

            MusicManager.instance.SetBgMusicPitch(musicspeeddown);

			audio.volume = 0;
			// The onetime flag limits the unfreezing and the spin torque to the first frame after
			// death.
			if(onetime)
			{
                rigidbody.constraints = RigidbodyConstraints.None;
                rigidbody.AddTorque(Vector3.up * 1500 * Time.deltaTime);

				onetime = false;
			}
		}
		
		
		
	}
}
