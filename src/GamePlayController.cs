/*
 * Runs one level scene from spawn to result. Awake registers the static instance and spawns the
 * player, camera and two jet-attack objects around BaseStart. Start localizes texts and reads the
 * level's time and enemy jet distance from AllLevels, using GameController.instance.currentLevel
 * as the index. Each frame Update drives two phases: the pre-level countdown runs while
 * hasLevelBegan is set from outside through HasLevelBegan or setHasLevelBegan, and it then
 * switches countdownLevel on for the level timer. The level ends through PlayerDied (timeout or no
 * lives) or LevelFinished, which rates stars, unlocks and saves the next level through
 * GameController, and then shows the result panels and ads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using SmartLocalization;
public class GamePlayController : MonoBehaviour {
		/// <summary>
		/// Static handle read by other scripts; CreateInstance only fills it while it is empty, so
		/// the first controller to awake keeps it.
		/// </summary>
		public static GamePlayController instance;	
		/// <summary>
		/// Seconds of unpaused play since the level timer started; feeds the star rating and the
		/// finish-time animation.
		/// </summary>
		private float 	passedTime;
		private float time;
		private 	GameObject 	playerGO;
		[SerializeField]
		private 	GameObject 	GameCamera;
		[SerializeField]
		private 	GameObject	CheckForJetAttack;
		[SerializeField]
		private	GameObject 	hidenplayer;
		public		GameObject 	levelFinishedPanel;
		public 		GameObject 	playerDiedPanel;
		public 		GameObject 	pausePanel;
		public 		GameObject 	countDownStartPanel;
		public 		GameObject 	darkPanel;
		public 		GameObject 	dpadPanel;
		public		GameObject	JetAttackPanel;
		public 		GameObject 	moreGamesPanel;
	
		public 		Button 		pauseButton;
		public 		Button 		magnetButton;
		public 		Button 		nextLevelButton;
		public 		Button 		shieldButton;
		public		Button 		shopButton;
		public		Button 		moreGameClose;

		public 		Sprite[]	magnetSprite;
		public 		Sprite[]	shieldSprite;
		

		public		Image[] 	levelCompletedStars;
		public 		Text 	liveText;
		public 		Text 	levelTimerText;
		public 		Text 	countDownAndBeginLevelText;
		public 		Text 	passedTimeText;
		public 		Text 	loadingLevelText;
		public 		Text 	levelNumberText;
		public 		Text 	gamePauseMessageText;
		public 		Text		levelFinishHeaderText;
		public 		Text 	failedHeaderText;
		public 		Text 	failedMessageText;
		public 		Text 	shopText;
		public 		Text 	moreGamesText;

		[SerializeField]
		private 		GameObject[] 	players;
		[SerializeField]
		private 		Transform 	BaseStart;
		[SerializeField]
		private		int			playerlives = 100;
		/// <summary>
		/// The spawned camera is placed this many units behind BaseStart on the z axis.
		/// </summary>
		private		int			CameraDistance = 100;

		private		float 	levelTime;
		/// <summary>
		/// Reduced by a fixed step each frame in CountdownAndBeginLevel, not by elapsed seconds.
		/// </summary>
		private 	float 	countDownBeforeLevelBegins = 3f;

		private		bool 	isGamePaused;
		private 	bool 	hasLevelBegan;
		private 	bool 	levelInProgress;
		/// <summary>
		/// While true, Update runs LevelCountdownTimer; death, completion and pause clear it.
		/// </summary>
		private		bool 	countdownLevel;
		private 	bool 	playerDead;
		private 	bool 	gameLevelFinished;
		private 		bool	isHeliShieldActive;

		private 		int	howmanyStars;
		/// <summary>
		/// Copied from the current level's design entry and read by other scripts through
		/// EnemyJetDistanceGet.
		/// </summary>
		private 	int 	enemyJetDistanceZaxis;

		//create a new struct that lastly includes level timer and how far is the enemy jet coming for attack
		//We need to dynamically load each level attributes depends on LevelSelectButtonManager which level is clicked. We will get these values
		//from our LevelManager script with GameController.instance.currentLevel

		public LevelsDesign[] AllLevels;
		private LanguageManager lm;
		/// <summary>
		/// Per-level settings, indexed by the zero-based level number: the seconds allowed and the
		/// enemy jet distance.
		/// </summary>
		[Serializable]
		public struct LevelsDesign 
		{
			public 	float 	currentLevelTime;
			public 	int 	enemyJetDistance;

		}
		public float GetPlayerLives
		{
			get{
				return playerlives;
			}
		}
		public float GetPassedTime
		{
			get
			{
				return passedTime;
			}
		}

		
		public int EnemyJetDistanceGet
		{
			get{
				return enemyJetDistanceZaxis;
			}
		}

		public bool GetShieldStatus
		{
			get
			{
				return isHeliShieldActive;
			}
		}

		public bool HasLevelBegan
		{
				get
				{
					return hasLevelBegan;
				}
				set
				{
					hasLevelBegan = value;
				}
		}

		public bool PlayerDead
		{
				get
				{
					return playerDead;
				}
				set
				{
					playerDead = value;
				}
		}

		public bool GameLevelFinished
		{
				get
				{
					return gameLevelFinished;
				}
				set
				{
					gameLevelFinished = value;
				}
		}

		public bool LevelinProgress
		{
			get
			{
				return levelInProgress;
			}
		}

		// Use this for initialization
		void Awake () {
			lm = SmartLocalization.LanguageManager.Instance;
			CreateInstance();
			InstantiateGameObjects();
			// timeScale persists across scene loads, so a reload started while time was frozen
			// would otherwise begin with the game stopped.
			isGamePaused = hasLevelBegan = levelInProgress = countdownLevel = playerDead = gameLevelFinished = false;
			Time.timeScale = 1;
			isHeliShieldActive = false;
		}
		
		// Update is called once per frame
		void Update () {
			//CHEAT TO LEVEL COMPLETE FAST
			if(Input.GetKey(KeyCode.F) && !playerDead && !gameLevelFinished)
			{
					LevelFinished();
			}
			// Holding S shows the shield button whether or not the purchase check passed.
			if(Input.GetKey(KeyCode.S))
			{
				shieldButton.gameObject.SetActive(true);
			}
			UpdateGamePlayController();
		}

		void Start()
		{
			//SET LANGUAGE
			LanguageManager.Instance.ChangeLanguage(GameController.instance.currentLang);

			shopText.text = lm.GetTextValue("Menu.shop");
			moreGamesText.text = lm.GetTextValue("Menu.moregames").ToUpper();

			// This runs after Awake has spawned the prefabs, so the FindWithTag checks in
			// InitializeGamePlayerController can see the spawned objects.
			countDownStartPanel.SetActive(true);
			InitializeGamePlayerController();
		}

		void InstantiateGameObjects()
		{
			// Player sits 4 right and 4 up from BaseStart with a 90 degree yaw; the camera sits 1
			// up and CameraDistance behind; the jet-attack check sits 150 ahead and hidenplayer
			// 150 behind, both tilted about x.
			Instantiate(players[0], new Vector3(BaseStart.position.x + 4.0f, BaseStart.position.y + 4.0f, BaseStart.position.z), Quaternion.Euler(0,90.0f,0));
			Instantiate(GameCamera, new Vector3(BaseStart.position.x + 4.0f, BaseStart.position.y + 1.0f, BaseStart.position.z - CameraDistance),Quaternion.Euler(0,0,0));
			Instantiate(CheckForJetAttack, new Vector3(BaseStart.position.x,BaseStart.position.y, BaseStart.position.z + 150.0f),Quaternion.Euler(270.0f, 0, 0));
			Instantiate(hidenplayer, new Vector3(BaseStart.position.x,BaseStart.position.y, BaseStart.position.z - 150.0f),Quaternion.Euler(-270.0f, 0, 0));
		}
		void CreateInstance()
		{
			if(instance == null)
			{
				instance = this;
			}
		}
		void InitializeGamePlayerController()
		{
			// Falls back to 90 seconds when no GameController exists.
			if(GameController.instance == null)
			{
				levelTime = 90.0f;
			}
			else
			{ 
				// Example: currentLevel 2 reads AllLevels[2].currentLevelTime, and a value of 90
				// is then displayed as "1:30".
				levelTime = AllLevels[GameController.instance.currentLevel].currentLevelTime;
			}
			//DISPLAY TIMER
			levelTimerText.text = GetTimeString(GetRemainingTime(levelTime));

			//USE ENEMYJET DISTANCE VALUE
			enemyJetDistanceZaxis = AllLevels[GameController.instance.currentLevel].enemyJetDistance;


			//CHECK WHEATER THERE ARE 3 BUTTONS AVAILABLE FOR GAME,IF THEN DISPLAY IT
			pauseButton.interactable = false;
			//if there is no magnet on specified level, hide magnet button
			if(GameObject.FindWithTag("Join"))
			{
				// The magnet starts with sprite 0, the off state that MagnetButtonPressed toggles
				// from.
				magnetButton.gameObject.SetActive(true);
				magnetButton.image.sprite = magnetSprite[0];

			}
			else
			{
				magnetButton.gameObject.SetActive(false);
			}
			//if there is player helicopter and inapp is purchased, then display shield button
			if(GameObject.FindWithTag("Player"))
			{
				// The shield button is shown only when the pay_shield purchase is recorded; when
				// no Player-tagged object exists, the button keeps its editor state.
				if(SIS.DBManager.isPurchased("pay_shield"))
				{
					shieldButton.gameObject.SetActive(true);
					isHeliShieldActive = false;
				}
				else
				{
					shieldButton.gameObject.SetActive(false);
				}
			}
		}
		void UpdateGamePlayController()
		{
			
			// The two phases do not overlap, because CountdownAndBeginLevel clears hasLevelBegan
			// in the same frame that it sets countdownLevel.
			if(hasLevelBegan)
			{
				CountdownAndBeginLevel();
			}
			if(countdownLevel)
			{
				LevelCountdownTimer();
			}
		}
		public void setHasLevelBegan(bool hasLevelBegan)
		{
			this.hasLevelBegan = hasLevelBegan;
		}
		void CountdownAndBeginLevel()
		{
			// From 3, reaching 0 takes 106 frames (3 / 0.0285 ≈ 105.3), so the real duration
			// depends on frame rate; "F0" rounds, so 2.97 shows "3".
			countDownBeforeLevelBegins -= 0.0285f;
			countDownAndBeginLevelText.text = countDownBeforeLevelBegins.ToString("F0");
				if(countDownBeforeLevelBegins <= 0.0f)
				{
					// Switches from countdown to play: the timer starts, the pause button is
					// enabled, and the level number slides in shown 1-based, so index 0 reads 1.
					Time.timeScale = 1.0f;
					hasLevelBegan = false;
					levelInProgress = true;
					countdownLevel = true;
					countDownAndBeginLevelText.gameObject.SetActive(false);
					pauseButton.interactable = true;
					MusicManager.instance.PlayBgMusic();
					levelNumberText.text = lm.GetTextValue("Game.levelshow") + ": " + (GameController.instance.currentLevel + 1);
					levelNumberText.gameObject.GetComponent<GEAnim>().MoveIn(eGUIMove.Self);
				}
		}

		void LevelCountdownTimer()
		{
			// Skipped while timeScale is 0, so the timer and passedTime only count unpaused play.
			if(Time.timeScale == 1)
			{
				levelTime -= Time.deltaTime;
				passedTime += Time.deltaTime;
				levelTimerText.text = GetTimeString(GetRemainingTime(levelTime));
					// Running out of time takes the same path as losing all lives.
					if(levelTime <= 0)
					{
						PlayerDied();
					}
			}
		}
		IEnumerator PlayerDiedRestartLevel()
		{
			levelInProgress = false;
			Time.timeScale = 0f;
			yield return StartCoroutine(MyCoroutine.WaitForRealSeconds(1.2f));
			Application.LoadLevel(Application.loadedLevelName);
		}
		/// <summary>
		/// Shared failure path: it stops the timer, marks the death, zeroes lives, shows the
		/// failure, more-games and shop UI, and queues ads 0.5 s later.
		/// </summary>
		public void PlayerDied()
		{
			JetAreaNoWarning();
			countdownLevel = false;
			playerDead = true;
			playerlives = 0;
			pauseButton.interactable = false;
			levelInProgress = false;
			failedHeaderText.text = lm.GetTextValue("Game.failed.header");
			failedMessageText.text = lm.GetTextValue("Game.failed.message");
			playerDiedPanel.SetActive(true);
			playerDiedPanel.GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
			moreGamesPanel.GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
			shopButton.GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
			StartCoroutine(WaitAndShowAds(0.5f));
		}
		IEnumerator WaitAndShowAds(float seconds)
		{
			yield return StartCoroutine(MyCoroutine.WaitForRealSeconds(seconds));
			GameController.instance.ShowAds();
		}
		IEnumerator LevelCompleted()
		{
			JetAreaNoWarning();
			countdownLevel = false;
			levelInProgress = false;
			gameLevelFinished = true;
			pauseButton.interactable = false;
			
			
			// Stars compare elapsed time with the total allowed, which is levelTime remaining plus
			// passedTime. With a 90 s total, finishing at 40 s gives 3 stars (40 <= 45), at 60 s
			// gives 2, and at 70 s stays 1. Exactly 67.5 s gives 1 because the upper bound is
			// strict.
			howmanyStars = 1;
			if(passedTime <= (levelTime + passedTime) * 0.5f)
			{
				howmanyStars = 3;
			}
			if(passedTime > (levelTime + passedTime) * 0.5f && passedTime < (levelTime + passedTime )* 0.75f)
			{
				howmanyStars = 2;
			}
			
			// Records this level's stars, then unlocks the next level if one exists; on the last
			// level it saves and loads the Finish scene instead of showing the panel.
			int unlockedLevel = GameController.instance.currentLevel;
			GameController.instance.stars[unlockedLevel] =  howmanyStars;
			unlockedLevel++;
			if(unlockedLevel < GameController.instance.levels.Length )
			{
					GameController.instance.levels[unlockedLevel] = true;
					GameController.instance.Save();
					yield return StartCoroutine(MyCoroutine.WaitForRealSeconds(1f));
					levelFinishHeaderText.text = lm.GetTextValue("Game.levelfinish.header");
					levelFinishedPanel.SetActive(true);
					levelFinishedPanel.GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
					moreGamesPanel.GetComponent<GEAnim>().MoveIn(eGUIMove.SelfAndChildren);
					// The time animation ends in ShowNextLevelButton, which reveals the stars and
					// the next button.
					TimeScoreStatus();
			}
			else
			{
				GameController.instance.Save();
				yield return StartCoroutine(MyCoroutine.WaitForRealSeconds(1f));
				Application.LoadLevel("Finish");
			}
		
		}

		void TimeScoreStatus()
		{
			float fromValue = 0f;
			// Tweens 0 to passedTime over 1 s after a 1.2 s delay, calling ChangePassedTimeText on
			// each step and ShowNextLevelButton at the end. iTween finds these by method name, so
			// renaming either method breaks the tween.
			iTween.ValueTo(gameObject,iTween.Hash("from",fromValue,"to",passedTime,"time",1,"easetype",iTween.EaseType.easeInOutCubic,
				"onupdate","ChangePassedTimeText","delay",1.2f,"oncomplete","ShowNextLevelButton"));
				iTween.ColorTo(passedTimeText.gameObject,iTween.Hash("color",Color.green,"time",1.0f,"delay",1.2f));
		}
		void ChangePassedTimeText(float newValue)
		{
			// newValue is elapsed seconds here; GetRemainingTime only clamps and rounds it.
			passedTimeText.text = lm.GetTextValue("Game.finishtime") + ": " + GetTimeString(GetRemainingTime(newValue));
		}
		void ShowNextLevelButton()
		{
			// Stars are cumulative, so a rating of 2 activates images 0 and 1.
			if(howmanyStars >= 1)
			{
				levelCompletedStars[0].gameObject.SetActive(true);
			}
			if(howmanyStars >= 2)
			{
				levelCompletedStars[1].gameObject.SetActive(true);
			}
			if(howmanyStars >= 3)
			{
				levelCompletedStars[2].gameObject.SetActive(true);
			}
			nextLevelButton.gameObject.SetActive(true);
			StartCoroutine(WaitAndShowAds(1.5f));
		}
		public void LevelFinished()
		{	
			// Runs as a coroutine because completion waits a second before showing results.
			StartCoroutine(LevelCompleted());
		}

		//MENU BUTTONS
		public void GotoMainMenuBtn()
		{
			// Unfreezes time before leaving, because a paused timeScale of 0 would carry into the
			// menu scene.
			if(Time.timeScale == 0)
			{
				Time.timeScale = 1;
			}
			Application.LoadLevel("Menu");
		}
		public void GotoLevelMenuBtn()
		{
			if(Time.timeScale == 0)
			{
				Time.timeScale = 1;
			}
			Application.LoadLevel("Levels");
		}
		public void RestartCurrentLevelBtn()
		{
			
			// timeScale is left as it is here; Awake in the reloaded scene resets it to 1.
			Application.LoadLevel(Application.loadedLevelName);
		}
		public void NextLevel()
		{
			int unlockedLevel = GameController.instance.currentLevel;
			unlockedLevel++;
			// Does nothing on the last level. Scene names use the zero-based index, so index 3
			// loads "Level3" while the loading text shows "4.".
			if(unlockedLevel < GameController.instance.levels.Length)
			{		
					levelFinishedPanel.SetActive(false);
					darkPanel.SetActive(true);
					loadingLevelText.text = (unlockedLevel + 1)+ ". " + lm.GetTextValue("Level.loading");
					loadingLevelText.gameObject.SetActive(true);
					GameController.instance.currentLevel = unlockedLevel;
					Application.LoadLevel("Level" +unlockedLevel);
			}
		}

		public void PauseGame()
		{
			// Pauses only during the timer phase and when not already paused; it also mutes the
			// AudioSource on the Player-tagged object.
			if(!hasLevelBegan && levelInProgress)
			{
				if(isGamePaused == false)
				{
					countdownLevel = false;
					levelInProgress = false;
					isGamePaused = true;
					GameObject.FindWithTag("Player").GetComponent<AudioSource>().volume = 0.0f;
					gamePauseMessageText.text = lm.GetTextValue("Game.pause.message");
					pausePanel.SetActive(true);
					MusicManager.instance.StopBgMusic();
					pauseButton.interactable = false;
					pausePanel.GetComponent<GEAnim>().MoveIn(eGUIMove.Self);
					Time.timeScale = 0;
				}
			}
		}
		public void ResumeGame()
		{
			// Restores every flag, the volume, the music and timeScale that PauseGame changed,
			// without checking the current state.
			countdownLevel = true;
			levelInProgress = true;
			isGamePaused = false;
			GameObject.FindWithTag("Player").GetComponent<AudioSource>().volume = 1.0f;
			pausePanel.SetActive(false);
			MusicManager.instance.PlayBgMusic();
			pauseButton.interactable = true;
			Time.timeScale = 1.0f;
		}

		public void ShowDpadPanel()
		{
			dpadPanel.SetActive(true);
		}
	
		public void ReducePlayerLife(int damage)
		{
			playerlives -= damage;
			// Only the first drop to zero or below calls PlayerDied, since PlayerDead blocks
			// repeats; lives can go negative until PlayerDied sets them to 0.
			if(playerlives <= 0 && !PlayerDead)
			{
				PlayerDied();
			}

		}
		public int GetRemainingTime(float levelTimeValue)
		{
					// Clamps to 0 and rounds to the nearest second; Mathf.RoundToInt sends halves
					// to the even number, so 89.5 gives 90 and 88.5 gives 88.
					if(levelTimeValue > 0)
					{
						return Mathf.RoundToInt(levelTimeValue);
					}
					else
					{
						return 0;
					}
		}
		
		string GetTimeString(int timeRemaining)
		{
			// 125 gives "2:05".
			string minutes = (timeRemaining/60).ToString();
			string seconds = (timeRemaining % 60).ToString();
			// Only seconds get a leading zero; minutes are not padded, so 9 gives "0:09".
			if (seconds.Length == 1)
				seconds = "0"+seconds;
			return minutes + ":" + seconds;
		}
		//JET ATTACK WARNING
		public void JetComingWarning()
		{
			//GetComponentInChild OPTION ONLY WORKS FOR ACTIVE GAMEOBJECTS
			JetAttackPanel.SetActive(true);
			// Red text means an aircraft is coming; JetAreaWarning uses yellow and also plays the
			// warning sound.
			JetAttackPanel.GetComponentInChildren<Text>().color = Color.red;
			JetAttackPanel.GetComponentInChildren<Text>().text = lm.GetTextValue("Game.aircraftcoming");
			JetAttackPanel.GetComponent<GEAnim>().MoveIn(eGUIMove.Self);
		}
		
		public void JetAreaWarning()
		{
			JetAttackPanel.SetActive(true);
			JetAttackPanel.GetComponentInChildren<Text>().color = Color.yellow;
			JetAttackPanel.GetComponentInChildren<Text>().text = lm.GetTextValue("Game.aircraftzone");
			JetAttackPanel.GetComponent<GEAnim>().MoveIn(eGUIMove.Self);
			MusicManager.instance.PlayWarningEffect();
		}
		
		public void JetAreaNoWarning()
		{
			// Called on both death and completion, so the warning slides out along with the result
			// panels.
			JetAttackPanel.GetComponent<GEAnim>().MoveOut(eGUIMove.Self);
		}

		public void MagnetButtonPressed()
		{
			// Toggles GravityTool.instance.on, which drives the tool's scale and lets JoinObject
			// release hinge joints; sprite 1 marks the on state.
			if(GravityTool.instance.on)
			{
				GravityTool.instance.on = false;
				magnetButton.image.sprite = magnetSprite[0];
			}
			else
			{
				GravityTool.instance.on = true;
				magnetButton.image.sprite = magnetSprite[1];
			}
		}

		public void ShieldButtonClicked()
		{
			// Keeps the flag, the button sprite and ShieldScript's state in step; sprite 1 marks
			// the active state.
			if(isHeliShieldActive)
			{
				isHeliShieldActive = false;
				shieldButton.image.sprite = shieldSprite[0];
				ShieldScript.instance.ShieldStatus(false);
			}
			else
			{
				isHeliShieldActive = true;
				shieldButton.image.sprite = shieldSprite[1];
				ShieldScript.instance.ShieldStatus(true);
			}
		}
		//MORE GAMES BUTTON CLOSE
		public void MoreGamesClose()
		{
			moreGamesPanel.GetComponent<GEAnim>().MoveOut(eGUIMove.SelfAndChildren);
		}


}
