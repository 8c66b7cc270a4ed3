/*
 * Drives the level-select menu. Start copies the unlock and star arrays from GameController, sets
 * each myLevels entry's lock icon, button and label, and shows up to three stars for unlocked
 * levels. Level buttons call LoadLevelFnc, which stores the chosen index in GameController and
 * loads the scene named after the clicked button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using SmartLocalization;
public class LevelManager : MonoBehaviour {

	public bool[] levels;
	public int[] stars;
	public Text loadingLevelText;
	public GameObject darkPanel;
	
	public LevelDesign[] myLevels;
	//LEVEL MANAGEMENT
	[Serializable]
	public struct LevelDesign 
	{
		public	Button	levelButtons;
		public	Text 	levelText;
		public 	Image	lockIcons;
		public 	Image 	star1;
		public	Image 	star2;
		public  Image 	star3;
	}
	
	//LEVEL MANAGER
	// Use this for initialization
	void Start () {
		LanguageManager.Instance.ChangeLanguage(GameController.instance.currentLang);

		InitializeLevelMenu();
	}
	void InitializeLevelMenu()
	{
		levels = GameController.instance.levels;
		
		stars = GameController.instance.stars;
		// Starts at 1, so the first level's entry keeps its editor state.
		for(int i = 1; i < levels.Length ; ++i)
		{
			if(levels[i])
			{
				myLevels[i].lockIcons.gameObject.SetActive(false);
				myLevels[i].levelButtons.interactable = true;
				myLevels[i].levelText.gameObject.SetActive(true);
			}
			else
			{
				myLevels[i].lockIcons.gameObject.SetActive(true);
				myLevels[i].levelButtons.interactable = false;
				myLevels[i].levelText.gameObject.SetActive(false);
			}
		}
		// Stars appear only for unlocked levels; a stored count of 2 lights star1 and star2.
		for(int j = 0; j < stars.Length ; ++j)
		{
			if(levels[j])
			{
				if( stars[j] >= 1)
				{
					myLevels[j].star1.gameObject.SetActive(true);
				}
				if(stars[j] >=2)
				{
					myLevels[j].star2.gameObject.SetActive(true);
				}
				if(stars[j] >=3)
				{
					myLevels[j].star3.gameObject.SetActive(true);
				}
			}
		}
	}

	public void LoadLevelFnc(int curlevel)
	{
			loadingLevelText.text = (curlevel + 1)+ ". " + LanguageManager.Instance.GetTextValue("Level.loading");
			darkPanel.SetActive(true);
		// The scene name comes from the clicked button's GameObject name, while curlevel comes
		// from the button's argument, so the two must match.
		string gameLevel = EventSystem.current.currentSelectedGameObject.name;
		GameController.instance.currentLevel = curlevel;
		Application.LoadLevel(gameLevel);
		
	}
	public void HomeMenuFnc()
	{
		Application.LoadLevel("Menu");
	}
}
