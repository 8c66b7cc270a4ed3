/*
 * Walks the flow from menu to level and the level rules through the same scripted commands: level
 * select with locks and stars, the countdown, flight input, pause and escape menus, finishing with
 * stars by time used, panel navigation, failing by time or water, and the magnet and shield tools.
 * Game.levels, Game.stars and DBManager purchases are set before the scene that shows them loads.
 * StartLevel unlocks every level up to the one asked for, clicks through to the level and waits
 * out the countdown.
 */
using System.Collections.Generic;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
	static void StartLevel(int level)
	{
		// Unlike HazardTests, every earlier level is unlocked too, not only the index asked for.
		for (int i = 0; i <= level; i++) Game.levels[i] = true;
		Do("click Play", "click Level" + level, "click Start", "wait 2.5");
	}

	static GameObject Heli { get { return GameObject.FindWithTag("Player"); } }
	static AudioSource Music { get { return Named("BgMusic").GetComponent<AudioSource>(); } }
	static bool Clickable(string name) { return Shows(name) && Named(name).GetComponent<Button>().interactable; }

	[Fact]
	public void LevelSelectShowsLocksAndStarsAndLoadsTheClickedLevel()
	{
		Game.levels[1] = true;
		Game.stars[0] = 2;
		Do("click Play");
		// With level 1 unlocked its button works and shows its number, while level 2 stays locked
		// and shows only its lock.
		Assert.True(Clickable("Level1") && Shows("Level1Text") && !Shows("Level1Lock"));
		Assert.True(!Clickable("Level2") && !Shows("Level2Text") && Shows("Level2Lock"));
		// Two stars stored for level 0 show Star1 and Star2 but not Star3; level 1 has none
		// stored, so no star shows.
		Assert.True(Shows("Level0Star2") && !Shows("Level0Star3") && !Shows("Level1Star1"));
		Engine.Click("Level1");
		// The loading text numbers levels from one, so Level1 reads "2. Loading..."; the scene
		// itself changes only after the next step.
		Assert.Equal("2. Loading...", Text("LoadingText"));
		Engine.Step();
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(1, Game.currentLevel);
		Host.Start();
		Do("click Play", "click Home");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void CountdownThenTheLevelRuns()
	{
		Do("click Play", "click Level0");
		Assert.True(Shows("CountDownStartPanel") && !Clickable("Pause"));
		Do("click Start");
		var seen = new List<string>();
		// Over 120 frames each new countdown text is recorded once, in the order it first shows.
		for (int i = 0; i < 120; i++, Engine.Step())
			if (Shows("CountDownText") && !seen.Contains(Text("CountDownText"))) seen.Add(Text("CountDownText"));
		Assert.Equal(new[] { "3", "2", "1", "0" }, seen);
		Do("wait 1.5");
		Assert.Equal("0:58", Text("TimerText"));
		Assert.True(Clickable("Pause") && Music.isPlaying && Shows("DPad"));
		// Level index 0 is shown to the player as "Level: 1".
		Assert.Equal("Level: 1", Text("LevelNumberText"));
	}

	[Fact]
	public void KeysAndDPadFlyOnlyWhileTheLevelRuns()
	{
		Do("click Play", "click Level0", "key up 20");
		// Before Start is clicked the keys move nothing, so the helicopter stays at its start
		// height of 4.
		Assert.Equal(4f, Heli.transform.position.y);
		Do("click Start", "wait 2.5", "key up 20");
		Assert.True(Heli.rigidbody.velocity.y > 5);
		Do("key down 20", "key left 5");
		Assert.True(Heli.rigidbody.angularVelocity.z > 0);
		Do("dpad Vertical -1 40");
		// Diving through the DPad raises the engine pitch to at least 1.4; a second without input
		// brings it down to 0.7 or less.
		Assert.True(Heli.rigidbody.velocity.y < -5 && Heli.audio.pitch >= 1.4f);
		Do("wait 1");
		Assert.True(Heli.audio.pitch <= 0.7f);
		GamePlayController.instance.PlayerDied();
		var velocity = Heli.rigidbody.velocity;
		Do("key up 20");
		// Once the player has died, further key input leaves the velocity exactly as it was.
		Assert.Equal(velocity, Heli.rigidbody.velocity);
	}

	[Fact]
	public void PauseStopsTimerAndMusicAndResumeGoesOnWhereItStopped()
	{
		StartLevel(0);
		Do("wait 2", "click Pause");
		// The music position is kept so the resume check can tell continuing from restarting,
		// since the AudioSource stub resets time to 0 on Stop.
		float musicTime = Music.time;
		string timer = Text("TimerText");
		Do("wait 3");
		Assert.Equal(timer, Text("TimerText"));
		// While paused the timer text does not change for three seconds, the engine sound is at
		// volume 0 and the music is stopped.
		Assert.True(Shows("PausePanel") && Heli.audio.volume == 0 && !Music.isPlaying);
		Do("click Resume");
		Assert.True(Music.isPlaying && Music.time >= musicTime && Heli.audio.volume == 1 && Time.timeScale == 1);
		Do("wait 2");
		Assert.NotEqual(timer, Text("TimerText"));
	}

	[Fact]
	public void EscapeMenuPausesResumesAndAsksBeforeMainMenu()
	{
		StartLevel(0);
		Do("key escape");
		// Escape opens the IMGUI menu, which freezes time and mutes everything through
		// AudioListener.
		Assert.True(Time.timeScale == 0 && AudioListener.volume == 0);
		Do("gui Resume");
		Assert.True(Time.timeScale == 1 && AudioListener.volume == 1);
		Do("key escape", "gui Main Menu");
		// GUI.Button records each drawn label in parentheses, so "(Yes)" in Engine.gui shows the
		// confirm dialog was drawn.
		Assert.Contains("(Yes)", Engine.gui);
		Do("gui No");
		// A step is taken so that the menu is drawn again after No before Engine.gui is checked
		// for the missing Yes button.
		Engine.Step();
		Assert.DoesNotContain("(Yes)", Engine.gui);
		Do("gui Main Menu", "gui Yes");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	/// <summary>
	/// Finishing after 10 seconds gives 3 stars, after 35 gives 2 and after 50 gives 1.
	/// </summary>
	[Theory]
	[InlineData(10, 3)]
	[InlineData(35, 2)]
	[InlineData(50, 1)]
	public void FinishGivesStarsByTimeUsedAndUnlocksTheNextLevel(int seconds, int stars)
	{
		StartLevel(0);
		Do("wait " + seconds, "key f", "wait 1.5");
		Assert.True(Shows("LevelFinishedPanel") && !Shows("Next"));
		Assert.Equal("Level complete", Text("LevelFinishHeaderText"));
		Do("wait 4");
		// Each row's seconds has two digits, so "0:" plus the number matches the timer format.
		Assert.Equal("Finish time: 0:" + seconds, Text("PassedTimeText"));
		// The Next button stays hidden for the first moments of the panel and shows once the stars
		// are in.
		Assert.True(Shows("Star" + stars) && !Shows("Star" + (stars + 1)) && Shows("Next"));
		Assert.Contains("ad", Engine.shown);
		Host.Start();
		Assert.Equal(stars, Game.stars[0]);
		// Finishing level 0 unlocks level 1 only, never level 2.
		Assert.True(Game.levels[1] && !Game.levels[2]);
	}

	[Fact]
	public void FinishingTheLastLevelLoadsFinish()
	{
		StartLevel(2);
		// Finishing level 2 goes to the Finish scene instead of a results panel with Next.
		Do("key f", "wait 1.2");
		Assert.Equal("Finish", Application.loadedLevelName);
	}

	[Fact]
	public void PanelButtonsLoadNextSameOrMenuLevels()
	{
		StartLevel(0);
		Do("key f", "wait 5");
		Engine.Click("Next");
		Assert.Equal("2. Loading...", Text("LoadingText"));
		Engine.Step();
		Assert.Equal("Level1", Application.loadedLevelName);
		Do("click Start", "wait 2.5", "key up 20");
		GamePlayController.instance.PlayerDied();
		Do("click Restart");
		// Restart reloads the same level back at the countdown, with the helicopter at its start
		// height of 4.
		Assert.True(Application.loadedLevelName == "Level1" && Shows("CountDownStartPanel") && Heli.transform.position.y == 4);
		Do("click Replay");
		Assert.True(Application.loadedLevelName == "Level1" && Shows("CountDownStartPanel"));
		Do("click Start", "wait 2.5", "click Pause", "click LevelMenu");
		// Leaving from the pause menu must set timeScale back to 1, or the next scene would start
		// frozen.
		Assert.True(Application.loadedLevelName == "Levels" && Time.timeScale == 1);
		Do("click Level0", "click Start", "wait 2.5", "click Pause", "click MainMenu");
		Assert.True(Application.loadedLevelName == "Menu" && Time.timeScale == 1);
	}

	[Fact]
	public void RunningOutOfTimeFailsTheLevel()
	{
		StartLevel(0);
		// Sixty-one seconds of play after the countdown run the timer out and fail the level.
		Do("wait 61");
		Assert.True(Shows("PlayerDiedPanel") && GamePlayController.instance.PlayerDead);
	}

	[Fact]
	public void FallingBelowWaterFailsWithMutedSpinningHeliAndFadingMusic()
	{
		StartLevel(0);
		// Flying down 90 takes the helicopter below the water line.
		Do("key down 90");
		Assert.Equal("Level failed", Text("FailedHeaderText"));
		Assert.Equal("Your helicopter crashed. Try again!", Text("FailedMessageText"));
		Assert.True(Shows("MoreGamesPanel") && Shows("Shop") && !Clickable("Pause"));
		Do("wait 1");
		Assert.Contains("ad", Engine.shown);
		Assert.True(Heli.audio.volume == 0 && Heli.rigidbody.angularVelocity.y > 0);
		// The music both slows and quietens after the crash.
		Assert.True(Music.pitch < 1 && Music.volume < 1);
	}

	[Fact]
	public void MagnetGrowsShrinksAndReleasesTheCargo()
	{
		StartLevel(1);
		// Level 1 offers no Magnet button, so the tool is checked on level 0.
		Assert.False(Shows("Magnet"));
		Host.Start();
		StartLevel(0);
		Do("click Magnet", "wait 1");
		var magnet = Named("GravityTool").transform;
		Assert.Equal("magnet-on", Named("Magnet").GetComponent<Image>().sprite.name);
		// When on, the GravityTool is scaled to 4 along z and the Cargo is held by a HingeJoint;
		// when off, the scale is 0 and the joint is gone.
		Assert.Equal(4f, magnet.localScale.z);
		Assert.NotNull(Named("Cargo").GetComponent<HingeJoint>());
		Do("click Magnet", "wait 1");
		Assert.Equal("magnet-off", Named("Magnet").GetComponent<Image>().sprite.name);
		Assert.Equal(0f, magnet.localScale.z);
		Assert.Null(Named("Cargo").GetComponent<HingeJoint>());
	}

	[Fact]
	public void ShieldShowsOnlyWhenPurchased()
	{
		StartLevel(0);
		Assert.False(Shows("Shield"));
		// The purchase is recorded mid-level, and Replay reloads the level so that the Shield
		// button shows and can be clicked.
		DBManager.RecordPurchase("pay_shield");
		Do("click Replay", "click Shield");
		Assert.Equal("shield-on", Named("Shield").GetComponent<Image>().sprite.name);
		// Switching the shield on sets the controller's shield status and activates HeliShield; a
		// second click deactivates it.
		Assert.True(GamePlayController.instance.GetShieldStatus && Named("HeliShield").activeSelf);
		Do("click Shield");
		Assert.False(Named("HeliShield").activeSelf);
	}
}
