/*
 * Drives the menu through Play's command helpers and checks its labels, panels, scene loads,
 * settings that survive a Host.Start restart, the two-step data reset and the logo animation. Each
 * test runs on its own fresh save folder, so any value read after a restart can only come from
 * what that same test saved.
 */
using System.Linq;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	/// <summary>
	/// Reads the six menu labels in a fixed order, so the assertions can compare whole arrays
	/// position by position.
	/// </summary>
	static string[] MenuTexts() { return new[] { "ShopText", "MusicVolumeText", "ClearDataText", "ClearDataBtnText", "LanguageText", "MoreGamesText" }.Select(Text).ToArray(); }

	[Fact]
	public void MenuAtStartShowsTextsAndMovesInPanels()
	{
		Assert.Equal(new[] { "Shop", "Music volume", "Clear game data", "Clear", "Language", "MORE GAMES" }, MenuTexts());
		Assert.True(Shows("MoreGamesPanel"));
		Assert.True(Shows("Play"));
		Assert.Equal(1f, Named("MusicVolume").GetComponent<Slider>().value);
	}

	[Fact]
	public void PlayLoadsLevelsAndExitEnds()
	{
		Do("click Play");
		Assert.Equal("Levels", Application.loadedLevelName);
		// Loading Levels must happen without any shown message that starts with "error".
		Assert.DoesNotContain(Engine.shown, s => s.StartsWith("error"));
		// Restarting returns to the menu, where the Exit button is.
		Host.Start();
		Do("click Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SettingsVolumeIsSavedOnCloseAndKeptAfterRestart()
	{
		Do("click Settings");
		Assert.True(Shows("DarkPanel") && Shows("SettingsPanel"));
		// The volume is moved and then the panel is closed, so the restart below checks that 0.3
		// was saved when the panel closed.
		Do("slider MusicVolume 0.3", "click CloseSettings");
		Assert.False(Shows("DarkPanel") || Shows("SettingsPanel"));
		Host.Start();
		Assert.Equal(0.3f, Named("MusicVolume").GetComponent<Slider>().value);
	}

	[Fact]
	public void LanguageChangesEveryTextAndIsKeptAfterRestart()
	{
		Do("click Settings", "click tr");
		Assert.Equal(new[] { "Mağaza", "Müzik sesi", "Oyun verilerini sil", "Sil", "Dil", "DIĞER OYUNLAR" }, MenuTexts());
		Do("click en");
		Assert.Equal("Shop", Text("ShopText"));
		// Switching back to tr before the restart checks that the last choice made is the one that
		// is kept.
		Do("click tr");
		Host.Start();
		Assert.Equal("tr", Game.currentLang);
		Assert.Equal("Mağaza", Text("ShopText"));
	}

	[Fact]
	public void ResetAsksFirstThenErasesProgressAndPurchases()
	{
		// Sets some progress and a purchase, so that Cancel has something to keep and Yes has
		// something to erase.
		Game.levels[1] = true;
		Game.stars[0] = 3;
		DBManager.RecordPurchase("pay_shield");
		Do("click Settings", "click ClearData");
		Assert.Equal("All progress and purchases will be erased. Are you sure?", Text("MessageText"));
		Assert.True(Shows("Yes") && Shows("Cancel"));
		Do("click Cancel");
		Assert.False(Shows("MessagePanel"));
		Assert.True(Game.levels[1] && DBManager.isPurchased("pay_shield"));

		Do("click ClearData", "click Yes");
		Assert.False(DBManager.isPurchased("pay_shield"));
		// After a reset, only the first level stays unlocked and every star count is zero.
		Assert.Equal(new[] { true, false, false }, Game.levels);
		Assert.Equal(new[] { 0, 0, 0 }, Game.stars);
		Assert.Equal("Game data erased.", Text("MessageText"));
		Assert.True(Shows("Yes") && !Shows("Cancel"));
		Do("click Yes");
		Assert.False(Shows("MessagePanel"));
		Host.Start();
		Assert.False(Game.levels[1]);
	}

	[Fact]
	public void LogoSweepsSlowsTimeAndTurnsBack()
	{
		var logo = Named("Logo").transform;
		float start = logo.position.x, slowest = 1;
		int frames = 0;
		// Steps one frame at a time until the logo's y rotation reaches 1 degree, with a cap of
		// 3000 frames; slowest starts at 1 and keeps the lowest timeScale seen.
		while (logo.rotation.eulerAngles.y < 1 && frames++ < 3000)
		{
			Engine.Step();
			slowest = Mathf.Clamp(Time.timeScale, 0, slowest);
		}
		// Time must have dropped below 0.05 and be back at normal speed or faster by the time the
		// logo turns.
		Assert.True(slowest < 0.05f && Time.timeScale >= 1);
		Assert.True(logo.position.x > start + 250);
		float turned = logo.position.x;
		// One more second must carry the logo back to the left of where it turned.
		Do("wait 1");
		Assert.True(logo.position.x < turned);
	}
}
