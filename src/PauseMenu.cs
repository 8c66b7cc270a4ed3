/*
 * Toggles a pause on the Escape key by setting Time.timeScale and AudioListener.volume to 0 and
 * back to 1. While paused it draws an immediate-mode box with Resume and a confirmed return to the
 * Menu scene. Start sets both values to 1 so the scene begins unpaused.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

    GUISkin MenuGUISkin;
    bool showMainMenuDropDown;
    bool pauseEnabled;
    bool showGraphicsDropDown;
	
	void Start()
	{
        pauseEnabled = false;
        Time.timeScale = 1;
        AudioListener.volume = 1;

	}



void Update()
	{
	// Escape also closes the Main Menu confirmation, whether it pauses or resumes.
	if(Input.GetKeyDown("escape"))
	 showMainMenuDropDown = false;
	
	if (Input.GetKeyDown("escape"))
	{
	 if (pauseEnabled == true)
	 {
	  pauseEnabled = false;
	  Time.timeScale = 1;
	  AudioListener.volume = 1;
     }
	 else if (pauseEnabled == false )
	 {
      pauseEnabled = true; 
	  AudioListener.volume = 0;
	  Time.timeScale = 0; 
	 }
	}
	}
	
   void OnGUI()
   {
      GUI.skin = MenuGUISkin;

	 
	  if(pauseEnabled) 
	 {
	  // The 250x150 box starts 125 left of and 100 above the screen centre, and the buttons are
	  // stacked in 50-pixel rows.
	  GUI.Box (new Rect (Screen.width/2 - 125 ,Screen.height/2 - 100 , 250 , 150), "PauseMenu" );
      if (GUI.Button (new Rect (Screen.width/2 - 125 ,Screen.height/2 - 50, 250 , 50), "Resume" )) 
	    {
	      pauseEnabled = false;
		  Time.timeScale = 1;
      	  AudioListener.volume = 1;
		  showGraphicsDropDown = false;
      	
	    }
		if (GUI.Button (new Rect (Screen.width/2 - 125 ,Screen.height/2 , 250 , 50), "Main Menu" )) 
	    {
		   showMainMenuDropDown = true;
		   
	    }
		
		 // The confirmation is drawn only while paused, to the right of the Main Menu button. Yes
		 // loads the Menu scene and No hides the confirmation.
		 if(showMainMenuDropDown == true)
	    {
            if (GUI.Button(new Rect(Screen.width / 2 + 125, Screen.height / 2, 125, 50), "Yes"))
	      {
	      Application.LoadLevel ("Menu");
            }
            if (GUI.Button(new Rect(Screen.width / 2 + 125, Screen.height / 2 + 50, 125, 50), "No"))
	      {
	      showMainMenuDropDown = false;
	      }
	   
	    }
	
	
	 }
	 
	 
		
   }
}
