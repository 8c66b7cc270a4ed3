/*
 * Turns player input into physics while a level is live and the player is alive. Vertical input
 * pushes along the body's up axis, and horizontal input turns it around world Z. D-pad axes and
 * arrow keys both work. The engine audio pitch rises while thrusting and falls back otherwise.
 */
using UnityEngine;
using TouchControlsKit;

public class PlayerMove : MonoBehaviour {


	
	float moveX;
	float moveY;
	int valuey;
	int valuex;
	
	
	// Use this for initialization
	void Start () {
		valuey = 1500;
		valuex = 1000;
		
		
		
	}
	void Update () {
		if (GamePlayController.instance.LevelinProgress  && !GamePlayController.instance.PlayerDead)
		MovePlayer();
		
		
		
	}
	
	void MovePlayer()
	{
		// Get DPad axises (axis 0)
		moveX = InputManager.GetAxis("DPad0", "Horizontal");
		moveY = InputManager.GetAxis("DPad0", "Vertical");
		moveX = Mathf.Clamp (moveX, -1f, 1f);
		moveY = Mathf.Clamp (moveY, -1f, 1f);    // clamp the values to 1-
		
		// Move
		if( moveY  == 1 || Input.GetKey("up")) {
			
			// Forces scale by frame time; at 60 frames per second the 1500 thrust gives 25 per
			// frame.
			rigidbody.AddForce(transform.up * valuey * Time.deltaTime);
			
		}
		if( moveY  == -1 || Input.GetKey("down")) {
			
			rigidbody.AddForce(transform.up * (-valuey) * Time.deltaTime);
			
		}
		if( moveX  == -1 || Input.GetKey("left") ) {  
			rigidbody.AddTorque(Vector3.forward * valuex * Time.deltaTime);
			
		}  
		if( moveX  == 1 || Input.GetKey("right")) {
			rigidbody.AddTorque(Vector3.forward * (-valuex) * Time.deltaTime);
			
		}
		
		if( moveY  == 1 || moveY  == -1 || Input.GetKey("up") || Input.GetKey("down")) {
			// Pitch climbs about 1 per second toward 1.4 while thrusting and settles toward 0.7
			// when idle.
			if (audio.pitch < 1.4)
				audio.pitch += 1 * Time.deltaTime;
			
		}
		else
		{
			if (audio.pitch > 0.7)
				audio.pitch -= 1 * Time.deltaTime;
		}
		
	}
	
	
}
