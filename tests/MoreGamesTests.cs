/*
 * Tests the more-games panel and the Finish scene against a local links server that serves a site
 * folder. The program reaches that server because HttpClient's default proxy points at its port
 * before each restart. Dispose sets the proxy back to port 9 afterwards, so later tests run with
 * no server. The tests cover opening a recommended link, a disabled panel when the list has a
 * single entry or the fetch fails, showing and hiding the panel, and the Finish scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoreGamesTests : Play
{
	/// <summary>
	/// Started once, when the class is first used, and shared by every test in the class.
	/// </summary>
	static readonly int port = LinksServer.Start(Path.Combine(AppContext.BaseDirectory, "site"), 0);

	/// <summary>Points WWW at a links server and starts the program anew.</summary>
	static void Restart(int serverPort)
	{
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + serverPort);
		Host.Start();
		// Gives the restarted program 0.1 seconds to run before the test reads its state.
		Do("wait 0.1");
	}

	public override void Dispose()
	{
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
		base.Dispose();
	}

	static Button Link { get { return Named("MoreGamesPanel").GetComponent<Button>(); } }

	[Fact]
	public void PanelShowsAnotherGameAndOpensItsLink()
	{
		Restart(port);
		Assert.Equal(128, Named("MoreGamesPanel").GetComponent<RawImage>().texture.width);
		Do("click MoreGamesPanel");
		// The only shown entry must be the opened link.
		Assert.Single(Engine.shown);
		Assert.Matches("^opened http://www.moregames-links.example/games/(sky-race|tank-storm)$", Engine.shown[0]);
	}

	[Fact]
	public void NothingIsPickedFromAListOfThisGameAloneOrWithoutTheServer()
	{
		var site = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(site, "links"));
		var all = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "site/links/moregames.xml"));
		// Cuts the file at the first "  <link>" found at or after index 20 and then closes the
		// root element; the check that follows expects exactly one entry to remain.
		File.WriteAllText(Path.Combine(site, "links/moregames.xml"), all.Substring(0, all.IndexOf("  <link>", 20)) + "</moregames>");
		Restart(LinksServer.Start(site, 0));
		Assert.Single(Named("MoreGamesPanel").GetComponent<LoadXML>().RecomendedGames);
		Assert.False(Link.interactable);
		// Nothing listens on port 9, so the fetch fails and its ERROR line must be the last one
		// logged.
		Restart(9);
		Assert.StartsWith("ERROR: ", Engine.log.Last());
		Assert.False(Link.interactable);
	}

	[Fact]
	public void PanelMovesInAndOutAndItsCloseButtonsCloseIt()
	{
		Do("click CloseMoreGames");
		Assert.False(Shows("MoreGamesPanel"));
		LoadXML.instance.ShowMoreGames(true);
		Assert.True(Shows("MoreGamesPanel"));
		LoadXML.instance.ShowMoreGames(false);
		Assert.False(Shows("MoreGamesPanel"));
		// Unlocks level 0 so it can be started, then the player's death must bring the panel back.
		Game.levels[0] = true;
		Do("click Play", "click Level0", "click Start", "wait 2.5");
		GamePlayController.instance.PlayerDied();
		Assert.True(Shows("MoreGamesPanel"));
		Do("click CloseMoreGames");
		Assert.False(Shows("MoreGamesPanel"));
	}

	[Fact]
	public void FinishShowsARecommendedGameAndAnAdAndGoesToMenu()
	{
		Game.levels[2] = true;
		// Unlocks level 2 and presses f in it; 1.2 seconds later the Finish scene must be loaded.
		Do("click Play", "click Level2", "key f", "wait 1.2");
		Assert.Equal("Finish", Application.loadedLevelName);
		Assert.Contains("ad", Engine.shown);
		string game = Named("MoreGamesImage").GetComponent<Image>().sprite.name;
		Do("click GameLink");
		Assert.Contains("opened http://www.moregames-links.example/games/" + game, Engine.shown);
		var logo = Named("Logo").transform;
		Do("wait 3");
		float end = logo.position.x;
		Do("wait 1");
		// By 3 seconds the logo must have stopped at an x of at least 207 and stay there one
		// second later.
		Assert.True(end >= 207 && logo.position.x == end);
		Do("click Menu");
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
