/*
 * Drives each level through the scripted clicks, keys and waits of Play and checks how mines,
 * rockets, the machine gun, obstacles, breakables, the jet and moving parts act on the helicopter.
 * StartLevel unlocks one level index, records the shield purchase first when asked, goes from the
 * menu to running play, and only then clicks Shield. Each test reads GamePlayController.instance,
 * the Player-tagged object and objects found by name to check lives, deaths, spawned clones and
 * hazards that are gone.
 */
using System.Linq;
using SIS;
using UnityEngine;
using Xunit;

public class HazardTests : Play
{
	static GamePlayController Level { get { return GamePlayController.instance; } }
	static GameObject Heli { get { return GameObject.FindWithTag("Player"); } }

	/// <summary>
	/// The purchase is recorded before any click, so it is already in DBManager when the level
	/// loads; the Shield click waits until the start sequence and the 2.5-second wait are done.
	/// </summary>
	static void StartLevel(int level, bool shield = false)
	{
		if (shield) DBManager.RecordPurchase("pay_shield");
		Game.levels[level] = true;
		Do("click Play", "click Level" + level, "click Start", "wait 2.5");
		if (shield) Do("click Shield");
	}

	[Fact]
	public void MinesTakeHalfLifeAndTheSecondKillsWithFire()
	{
		// Flying up 25 into the mine leaves 50 of the 100 lives with an explosion and the player
		// still alive; one second later the player is dead, a Fire clone hangs under the
		// helicopter and no Mine remains.
		StartLevel(0);
		Do("key up 25", "wait 0.4");
		Assert.Equal(50, Level.GetPlayerLives);
		Assert.True(Named("Explosion(Clone)") && !Level.PlayerDead);
		Do("wait 1");
		Assert.True(Level.PlayerDead);
		Assert.Equal(Heli.transform, Named("Fire(Clone)").transform.parent);
		Assert.Null(Named("Mine"));
	}

	[Fact]
	public void MinesUnderTheShieldExplodeWithoutDamage()
	{
		// With the shield on, the mine still explodes and disappears, but lives stay at the full
		// 100.
		StartLevel(0, true);
		Do("key up 25", "wait 1.5");
		Assert.True(Named("Mine") == null && Named("Explosion(Clone)"));
		Assert.Equal(100, Level.GetPlayerLives);
	}

	[Fact]
	public void MineStaysInAWallDetectorAndBulletsExplodeIt()
	{
		// This mine has not gone off on its own by the time play starts; only after flying up 30
		// and waiting is it gone with an explosion.
		StartLevel(2);
		Assert.True(Named("Mine"));
		Do("key up 30", "wait 1.5");
		Assert.True(Named("Mine") == null && Named("Explosion(Clone)"));
	}

	[Fact]
	public void MovingMineTurnsToTheHelicopterClosesInAndKills()
	{
		StartLevel(2);
		var mine = Named("MovingMine").transform;
		Do("wait 1");
		// After one second the mine's forward axis points almost straight along negative x, toward
		// the helicopter, and it has moved below x 30.
		Assert.True(mine.forward.x < -0.99f && mine.position.x < 30);
		Do("wait 5");
		Assert.True(Level.PlayerDead);
		Assert.Null(Named("MovingMine"));
	}

	/// <summary>
	/// Rows read: no shield, plain rocket, dies; shield, plain rocket, lives; shield, jet rocket,
	/// dies, so only a jet rocket gets through the shield.
	/// </summary>
	[Theory]
	[InlineData(false, false, true)]
	[InlineData(true, false, false)]
	[InlineData(true, true, true)]
	public void LauncherFiresOnceAndTheRocketKillsUnlessShielded(bool shield, bool jetRocket, bool dies)
	{
		StartLevel(1, shield);
		// The flag is set on the prefab before the launch, so the fired Rocket clone, copied
		// member by member, carries it.
		Named("RocketLauncher").GetComponent<RocketCheckForPlayer>().RocketPrefab.GetComponent<Rocket>().isJetRocket = jetRocket;
		Do("key up 35", "wait 0.5");
		// The launcher is gone half a second after the fly-up, so it cannot fire a second rocket.
		Assert.Null(Named("RocketLauncher"));
		Do("wait 1");
		Assert.Equal(dies, Level.PlayerDead);
		Assert.True(Named("Rocket(Clone)") == null && Named("Explosion(Clone)"));
	}

	[Fact]
	public void MachineGunFiresWhileTheHelicopterIsInFront()
	{
		StartLevel(2);
		Assert.Null(Named("Bullet(Clone)"));
		Do("key up 30", "wait 1");
		var gun = Named("MachineGun");
		var bullets = Engine.Visible<Rigidbody>().Where(b => b.name == "Bullet(Clone)").ToList();
		Assert.True(bullets.Count > 8 && gun.audio.isPlaying);
		// Every bullet found moves along negative x faster than 50 and sits left of x 30, that is,
		// it was fired toward the helicopter's side.
		Assert.True(bullets.All(b => b.velocity.x < -50 && b.transform.position.x < 30));
	}

	[Fact]
	public void RotorBreaksOnAnObstacleAndKillsOnce()
	{
		StartLevel(1);
		// Flying down 40 drives the rotor into an obstacle; Assert.Single checks that only one
		// BrokenBlade clone was made, not one per contact.
		Do("key down 40");
		Assert.True(Level.PlayerDead && Named("Rotor") == null);
		Assert.Single(Engine.Visible<Transform>().Where(t => t.name == "BrokenBlade(Clone)"));
	}

	[Fact]
	public void BreakablesBreakOnTheirTags()
	{
		StartLevel(1);
		Do("key up 20", "wait 0.5");
		Assert.True(Named("Crate") == null && Named("CrateBroken(Clone)"));
		// The host is started again so that a second level can be checked from the menu within one
		// test.
		Host.Start();
		StartLevel(2);
		Assert.True(Named("WindmillRotor"));
		Do("key up 30", "wait 1.5");
		Assert.True(Named("WindmillRotor") == null && Named("BrokenWindmillRotor(Clone)") && Named("Windmill"));
	}

	[Fact]
	public void JetTurnsAwayAndWarningsShowUntilDeath()
	{
		StartLevel(2);
		var jet = Named("Jet").transform.rotation;
		Do("wait 0.5");
		Assert.NotEqual(jet.eulerAngles, Named("Jet").transform.rotation.eulerAngles);
		Level.JetComingWarning();
		Assert.Equal("Enemy aircraft coming!", Text("JetWarningText"));
		Assert.Equal(Color.red.g, Named("JetWarningText").GetComponent<UnityEngine.UI.Text>().color.g);
		Level.JetAreaWarning();
		Assert.Equal("Enemy aircraft zone!", Text("JetWarningText"));
		Assert.True(Named("EffectSound").audio.isPlaying);
		Level.PlayerDied();
		Assert.False(Shows("JetAttackPanel"));
	}

	[Fact]
	public void MovingPartsGoBackAndForthSpinAndDetach()
	{
		StartLevel(1);
		var platform = Named("Platform").transform;
		float top = 0;
		// Clamp with top as its minimum keeps the highest y seen so far, capped at 10: with top 3,
		// a y of 4 gives 4 and a y of 2 keeps 3.
		for (int i = 0; i < 60; i++, Engine.Step()) top = Mathf.Clamp(platform.position.y, top, 10);
		// Over 60 frames the platform must reach 5 (to two decimals) and then, half a second on,
		// be back below 4.
		Assert.Equal(5f, top, 2);
		Do("wait 0.5");
		Assert.True(platform.position.y < 4);
		Host.Start();
		StartLevel(2);
		Assert.Null(Named("Flare").transform.parent);
		var rotor = Named("WindmillRotor").transform.rotation.eulerAngles.y;
		Do("wait 0.2");
		// The windmill rotor turns 20 degrees about y in 0.2 seconds, within one degree.
		Assert.Equal(20f, Named("WindmillRotor").transform.rotation.eulerAngles.y - rotor, 1);
	}
}
