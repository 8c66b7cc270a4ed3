// The host's part: each scene's objects, made as Unity would load them from the scene file, with every
// field and button wired as the scene file would wire them.
using System.Reflection;
using SIS;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// GameController sizes its level arrays by its own levelCount, 3 by default, so the two agree
	/// only while both are 3.
	/// </summary>
	public const int LevelCount = 3;
	public const string ThisGame = "Heli Rescue";

	public static void Register()
	{
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["Levels"] = Levels;
		Engine.scenes["Finish"] = Finish;
		// Builders for each scene, stored by name in Engine.scenes; Engine.Flush runs one after
		// clearing the old scene, then wakes the active objects it made.
		for (int i = 0; i < LevelCount; i++)
		{
			// The copy gives each lambda its own value. Capturing i itself would leave every
			// builder calling Level(3) after the loop, which adds none of the level-specific
			// objects.
			int level = i;
			Engine.scenes["Level" + i] = () => Level(level);
		}
	}

	/// <summary>
	/// Makes a named object, optionally under parent, and returns it so calls can nest.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			// localPosition is zeroed after parenting, so the child sits on the parent's origin.
			go.transform.localPosition = Vector3.zero;
		}
		// Active state is set last. An inactive object, or one under an inactive parent, is passed
		// over by the wake pass Engine runs after the builder, so its scripts get no Awake at
		// load.
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Sets the world position and returns the object, so it can wrap Obj. Used on a child, it
	/// overrides the zero local position Obj gave.
	/// </summary>
	static GameObject At(GameObject go, float x, float y, float z = 0)
	{
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Sizes are full extents, which Collider halves into lo and hi around the transform's
	/// position. Physics reports a pair only if at least one box is a trigger and at least one side
	/// has a Rigidbody.
	/// </summary>
	static Collider Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		var c = go.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		c.isTrigger = trigger;
		return c;
	}

	static Text Label(string name, GameObject parent, string text = "", bool active = true)
	{
		var t = Obj(name, parent, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// With no click, the button has no listener yet, as for Play in Menu. An inactive button is
	/// left out of Visible, so Engine.Click can't press it.
	/// </summary>
	static Button Btn(string name, GameObject parent, UnityAction click = null, bool active = true)
	{
		var go = Obj(name, parent, active);
		go.AddComponent<Image>();
		var b = go.AddComponent<Button>();
		if (click != null) b.onClick.AddListener(click);
		return b;
	}

	/// <summary>
	/// Returns the same object, so it can wrap Obj in one expression.
	/// </summary>
	static GameObject Animated(GameObject go)
	{
		go.AddComponent<GEAnim>();
		return go;
	}

	/// <summary>
	/// Builds the object at the world origin. Engine.Prefab then takes it and its children out of
	/// the scene list, so while out it gets no Awake, Update or trigger checks.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged") { return Engine.Prefab(Obj(name, null, true, tag)); }

	/// <summary>Sets fields by name, private [SerializeField] ones too, as the scene file does.</summary>
	static T Wire<T>(T component, params object[] fields)
	{
		// Arguments alternate name and value, so their count must be even. Each pair is set on the
		// first type, from the runtime type up through its bases, that declares the field.
		for (int i = 0; i < fields.Length; i += 2)
			for (var t = component.GetType(); t != null; t = t.BaseType)
			{
				// GetField with NonPublic doesn't return private fields declared on a base type,
				// hence the walk up BaseType. A name found nowhere is skipped without error, and a
				// value of the wrong type makes SetValue throw.
				var f = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f == null) continue;
				f.SetValue(component, fields[i + 1]);
				break;
			}
		return component;
	}

	/// <summary>
	/// A bare sprite carrying only its name.
	/// </summary>
	static Sprite Sprite(string name) { return new Sprite { name = name }; }

	/// <summary>The more-games panel: the thumbnail of a game from the links list, a button to its link.</summary>
	static GameObject MoreGamesPanel(GameObject canvas, out Text text)
	{
		var panel = Animated(Obj("MoreGamesPanel", canvas, false));
		panel.AddComponent<RawImage>();
		var link = panel.AddComponent<Button>();
		// The link starts not interactable, and Engine.Click only presses interactable buttons, so
		// "click MoreGamesPanel" fails until something enables it.
		link.interactable = false;
		// RecomendedGames starts as an empty list rather than null, so code reading it sees zero
		// games until it is filled.
		var xml = Wire(panel.AddComponent<LoadXML>(), "thisGameName", ThisGame, "RecomendedGames", new System.Collections.Generic.List<LoadXML.moreGamesLnks>());
		link.onClick.AddListener(xml.GoGameLink);
		text = Label("MoreGamesText", panel);
		return panel;
	}

	static GameObject Logo(bool finish)
	{
		var logo = Obj("Logo");
		logo.AddComponent<AudioSource>();
		var heli = Obj("LogoHelicopter", logo);
		// finish is true only from Finish and false from Menu; the other values are set as given.
		Wire(logo.AddComponent<Logo>(), "finish", finish, "playerAudio", heli.AddComponent<AudioSource>(), "timerend1", 150f, "timerend2", 158f);
		return logo;
	}

	static void Menu()
	{
		// Every scene makes a GameController. GameController.Awake destroys a copy made while an
		// instance is already set, so the kept one carries progress between scenes.
		Obj("GameController").AddComponent<GameController>();
		Obj("DBManager").AddComponent<DBManager>();
		var canvas = Obj("Canvas");
		var menuPanel = Obj("MenuPanel", canvas);
		// Play starts inactive, so it is missing from the printed button list and can't be clicked
		// until a script shows it.
		var play = Btn("Play", menuPanel, null, false);
		Animated(play.gameObject);
		var settingsBtn = Btn("Settings", menuPanel);
		var exit = Btn("Exit", menuPanel);
		var shopText = Label("ShopText", Btn("Shop", menuPanel).gameObject);
		var dark = Obj("DarkPanel", canvas, false);
		var settings = Obj("SettingsPanel", canvas, false);
		var volumeText = Label("MusicVolumeText", settings);
		var slider = Obj("MusicVolume", settings).AddComponent<Slider>();
		var clearText = Label("ClearDataText", settings);
		var clear = Btn("ClearData", settings);
		var clearBtnText = Label("ClearDataBtnText", clear.gameObject);
		var languageText = Label("LanguageText", settings);
		var en = Btn("en", settings);
		var tr = Btn("tr", settings);
		var close = Btn("CloseSettings", settings);
		var message = Obj("MessagePanel", canvas, false);
		var messageText = Label("MessageText", message);
		var yes = Btn("Yes", message);
		var cancel = Btn("Cancel", message);
		Text moreText;
		var more = MoreGamesPanel(canvas, out moreText);
		var closeMore = Btn("CloseMoreGames", more);
		// Wire fills MenuNavigate's fields by name, private ones included, and returns it so the
		// listeners below can bind to its methods.
		var menu = Wire(Obj("MenuNavigate").AddComponent<MenuNavigate>(), "menuPanel", menuPanel, "settingPanel", settings,
			"messagePanel", message, "darkPanel", dark, "moreGamesPanel", more, "messageText", messageText,
			"settingMusicVolumeText", volumeText, "settingClearDataText", clearText, "settingClearDataBtnText", clearBtnText,
			"settingLanguageText", languageText, "menuShopText", shopText, "moreGamesText", moreText,
			"closeSettinPanelBtn", close, "cancelBtn", cancel, "yesBtn", yes, "closeMoreGames", closeMore,
			"playButton", play, "musicVolumeSlider", slider);
		// Listeners are added only now because they need the menu instance; these buttons were
		// made with no click.
		play.onClick.AddListener(menu.PlayBtnClicked);
		exit.onClick.AddListener(menu.ExitBtnClicked);
		settingsBtn.onClick.AddListener(menu.SettingBtnClicked);
		clear.onClick.AddListener(menu.ResetGameData);
		// Each language button passes its own code through a lambda.
		en.onClick.AddListener(() => menu.SelectLanguage("en"));
		tr.onClick.AddListener(() => menu.SelectLanguage("tr"));
		closeMore.onClick.AddListener(menu.MoreGamesMoveOut);
		Logo(false);
	}

	static void Levels()
	{
		Obj("GameController").AddComponent<GameController>();
		var canvas = Obj("Canvas");
		var manager = Obj("LevelManager").AddComponent<LevelManager>();
		// One LevelDesign per level; index i holds button Level{i}, whose text shows i + 1, so
		// Level0 reads 1.
		manager.myLevels = new LevelManager.LevelDesign[LevelCount];
		for (int i = 0; i < LevelCount; i++)
		{
			// Copied as in Register, so each button loads its own level.
			int level = i;
			var b = Btn("Level" + i, canvas, () => manager.LoadLevelFnc(level));
			manager.myLevels[i] = new LevelManager.LevelDesign
			{
				levelButtons = b,
				levelText = Label("Level" + i + "Text", b.gameObject, (i + 1).ToString()),
				lockIcons = Obj("Level" + i + "Lock", b.gameObject, false).AddComponent<Image>(),
				star1 = Obj("Level" + i + "Star1", b.gameObject, false).AddComponent<Image>(),
				star2 = Obj("Level" + i + "Star2", b.gameObject, false).AddComponent<Image>(),
				star3 = Obj("Level" + i + "Star3", b.gameObject, false).AddComponent<Image>()
			};
		}
		// The dark panel and its loading text start hidden.
		manager.darkPanel = Obj("DarkPanel", canvas, false);
		manager.loadingLevelText = Label("LoadingText", manager.darkPanel);
		Btn("Home", canvas, manager.HomeMenuFnc);
	}

	static void Finish()
	{
		Obj("GameController").AddComponent<GameController>();
		var canvas = Obj("Canvas");
		var image = Obj("MoreGamesImage", canvas).AddComponent<Image>();
		// MoreGames gets the image it shows and two recommended games, each a named thumbnail and
		// a link.
		var more = Wire(Obj("MoreGames").AddComponent<MoreGames>(), "currentMoreGamesSprite", image, "RecomendedGames", new[] {
			new MoreGames.moreGamesLnks { gameThumb = Sprite("sky-race"), gameLink = "http://www.moregames-links.example/games/sky-race" },
			new MoreGames.moreGamesLnks { gameThumb = Sprite("tank-storm"), gameLink = "http://www.moregames-links.example/games/tank-storm" } });
		Btn("GameLink", canvas, more.GoGameLink);
		Btn("Menu", canvas, () => more.GoScene("Menu"));
		Logo(true);
	}

	/// <summary>Restart, main menu and level menu, as each of the level's panels has them.</summary>
	static void NavButtons(GameObject panel, GamePlayController game)
	{
		Btn("Restart", panel, game.RestartCurrentLevelBtn);
		Btn("MainMenu", panel, game.GotoMainMenuBtn);
		Btn("LevelMenu", panel, game.GotoLevelMenuBtn);
	}

	static GameObject Helicopter()
	{
		// Tagged Player, the tag Host.Screen looks up to print the helicopter's position.
		var heli = Obj("Helicopter", null, true, "Player");
		heli.AddComponent<AudioSource>();
		heli.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		// The hull's box is not a trigger, so it only registers overlaps with trigger boxes such
		// as mines and crates.
		Box(heli, 4, 2, 2);
		heli.AddComponent<Player>();
		heli.AddComponent<PlayerMove>();
		// The shield object starts inactive under the helicopter.
		heli.AddComponent<ShieldScript>().shield = Obj("HeliShield", heli, false);
		var magnet = Obj("GravityTool", heli);
		magnet.transform.localScale = new Vector3(1, 1, 0);
		magnet.AddComponent<GravityTool>();
		// The rotor's trigger box sits 1.5 above the hull. Collider.attachedRigidbody walks up to
		// the helicopter's Rigidbody, and Physics skips pairs that share one, so rotor and hull
		// never pair.
		var rotor = Obj("Rotor", heli, true, "rotor");
		rotor.transform.localPosition = new Vector3(0, 1.5f, 0);
		Box(rotor, 3, 0.4f, 3, true);
		Wire(rotor.AddComponent<OnCollisionDead>(), "rotorGO", rotor, "BrokenBlade", Prefab("BrokenBlade"));
		// Engine.Prefab recurses through the children, so the shield, GravityTool and rotor leave
		// the scene with the helicopter.
		return Engine.Prefab(heli);
	}

	/// <summary>
	/// Builds the parts every level shares, then adds the level's own objects. level is the index
	/// Register bound, 0 to LevelCount - 1.
	/// </summary>
	static void Level(int level)
	{
		Obj("GameController").AddComponent<GameController>();
		var music = Obj("MusicManager").AddComponent<MusicManager>();
		music.effectSoundSource = Obj("EffectSound", music.gameObject).AddComponent<AudioSource>();
		music.bgmusicSource = Obj("BgMusic", music.gameObject).AddComponent<AudioSource>();
		// Clips are plain objects with a name and a length in seconds.
		music.aircraftWarningEffect = new AudioClip { name = "aircraft-warning", length = 2 };
		music.countdownEffect = new AudioClip { name = "countdown", length = 0.5f };
		At(Obj("Water"), 0, -20);
		var baseStart = Obj("BaseStart", null, true, "basestart");
		Box(baseStart, 4, 1, 2);

		var canvas = Obj("Canvas");
		var game = Obj("GamePlayController").AddComponent<GamePlayController>();
		var finished = Animated(Obj("LevelFinishedPanel", canvas, false));
		var stars = new Image[3];
		// Three hidden star images, Star1 to Star3, handed over as levelCompletedStars.
		for (int i = 0; i < 3; i++) stars[i] = Obj("Star" + (i + 1), finished, false).AddComponent<Image>();
		NavButtons(finished, game);
		var died = Animated(Obj("PlayerDiedPanel", canvas, false));
		NavButtons(died, game);
		var pause = Animated(Obj("PausePanel", canvas, false));
		Btn("Resume", pause, game.ResumeGame);
		NavButtons(pause, game);
		var countdown = Obj("CountDownStartPanel", canvas, false);
		// Start marks the level as begun, shows the D-pad panel, then hides the countdown panel.
		Btn("Start", countdown, () => { game.setHasLevelBegan(true); game.ShowDpadPanel(); countdown.SetActive(false); });
		var dark = Obj("DarkPanel", canvas, false);
		var jetPanel = Animated(Obj("JetAttackPanel", canvas, false));
		Label("JetWarningText", jetPanel);
		Text moreText;
		var more = MoreGamesPanel(canvas, out moreText);
		var shop = Btn("Shop", canvas, null, false);
		Animated(shop.gameObject);
		// One Wire call sets every GamePlayController field. Buttons made inline already carry
		// their listeners from Btn, and players holds the single helicopter prefab. AllLevels
		// gives three designs with times 60, 90 and 120 and jet distances 300, 400 and 500.
		Wire(game, "GameCamera", Prefab("GameCamera"), "CheckForJetAttack", Prefab("CheckForJetAttack"), "hidenplayer", Prefab("HiddenPlayer"),
			"levelFinishedPanel", finished, "playerDiedPanel", died, "pausePanel", pause, "countDownStartPanel", countdown,
			"darkPanel", dark, "dpadPanel", Obj("DPad", canvas, false), "JetAttackPanel", jetPanel, "moreGamesPanel", more,
			"pauseButton", Btn("Pause", canvas, game.PauseGame), "magnetButton", Btn("Magnet", canvas, game.MagnetButtonPressed),
			"nextLevelButton", Btn("Next", finished, game.NextLevel, false), "shieldButton", Btn("Shield", canvas, game.ShieldButtonClicked),
			"shopButton", shop, "moreGameClose", Btn("CloseMoreGames", more, game.MoreGamesClose),
			"magnetSprite", new[] { Sprite("magnet-off"), Sprite("magnet-on") }, "shieldSprite", new[] { Sprite("shield-off"), Sprite("shield-on") },
			"levelCompletedStars", stars, "liveText", Label("LiveText", canvas), "levelTimerText", Label("TimerText", canvas),
			"countDownAndBeginLevelText", Label("CountDownText", canvas), "passedTimeText", Label("PassedTimeText", finished),
			"loadingLevelText", Label("LoadingText", dark, "", false), "levelNumberText", Animated(Label("LevelNumberText", canvas, "", false).gameObject).GetComponent<Text>(),
			"gamePauseMessageText", Label("PauseMessageText", pause), "levelFinishHeaderText", Label("LevelFinishHeaderText", finished),
			"failedHeaderText", Label("FailedHeaderText", died), "failedMessageText", Label("FailedMessageText", died),
			"shopText", Label("ShopText", shop.gameObject), "moreGamesText", moreText,
			"players", new[] { Helicopter() }, "BaseStart", baseStart.transform,
			"AllLevels", new[] {
				new GamePlayController.LevelsDesign { currentLevelTime = 60, enemyJetDistance = 300 },
				new GamePlayController.LevelsDesign { currentLevelTime = 90, enemyJetDistance = 400 },
				new GamePlayController.LevelsDesign { currentLevelTime = 120, enemyJetDistance = 500 } });
		Obj("PauseMenu").AddComponent<PauseMenu>();
		Btn("Replay", canvas, Obj("Replay").AddComponent<Replay>().ReplayFnc);
		// A level index outside 0 to 2 gets only the shared parts.
		if (level == 0) Level0();
		if (level == 1) Level1();
		if (level == 2) Level2();
	}

	/// <summary>
	/// A new Explosion prefab per call, so each hazard holds its own.
	/// </summary>
	static Transform Explosion() { return Prefab("Explosion").transform; }

	/// <summary>
	/// The mine has a trigger box but no Rigidbody, so Physics pairs it only with boxes that have
	/// one, such as the helicopter's.
	/// </summary>
	static void Mine(float x, float y)
	{
		var mine = At(Obj("Mine", null, true, "Mine"), x, y);
		Box(mine, 2, 2, 2, true);
		Wire(mine.AddComponent<Mine>(), "Explosion", Explosion(), "fireEffect", Prefab("Fire"));
	}

	/// <summary>The magnet's level: cargo below the start, two mines above it.</summary>
	static void Level0()
	{
		// Tagged Join, with a HingeJoint, at (4, -3): below BaseStart, which stays at the origin.
		var cargo = At(Obj("Cargo", null, true, "Join"), 4, -3);
		cargo.AddComponent<HingeJoint>();
		cargo.AddComponent<JoinObject>();
		// Two mines straight above the start, at heights 12 and 18.
		Mine(4, 12);
		Mine(4, 18);
	}

	/// <summary>A crate above the start and a rocket launcher in line further up; an obstacle below; a moving platform.</summary>
	static void Level1()
	{
		// At (4, 10) with a 2-unit box, the crate's trigger spans x 3 to 5 and y 9 to 11.
		var crate = At(Obj("Crate"), 4, 10);
		Box(crate, 2, 2, 2, true);
		crate.AddComponent<OnTriggerDestroy>().BrokenBlade = Prefab("CrateBroken");
		// The rocket is built in the scene and only taken out when it becomes the launcher's
		// RocketPrefab. It is still unwoken then, since Engine wakes objects only after the
		// builder returns.
		var rocket = Obj("Rocket", null, true, "Rocket");
		rocket.AddComponent<Rigidbody>();
		Box(rocket, 1, 1, 1, true);
		Wire(rocket.AddComponent<Rocket>(), "Explosion", Explosion(), "fireEffect", Prefab("Fire"));
		var launcher = At(Obj("RocketLauncher"), 30, 20);
		launcher.transform.rotation = Quaternion.Euler(0, -90, 0);
		launcher.AddComponent<RocketCheckForPlayer>().RocketPrefab = Engine.Prefab(rocket).transform;
		// Tagged Engel: a solid box 6 wide at y -4, below the start.
		Box(At(Obj("Obstacle", null, true, "Engel"), 4, -4), 6, 1, 2);
		// The platform at (-20, 0) is given a target object 5 above it.
		At(Obj("Platform"), -20, 0).AddComponent<MovingObject>().TargetPosition = At(Obj("PlatformTarget"), -20, 5).transform;
	}

	/// <summary>A moving mine beside the start; a machine gun firing along a line above it, through a windmill, a jet's wall detector and a mine in it.</summary>
	static void Level2()
	{
		// Tagged Mine like the fixed mines, at (30, 4) beside the start.
		var mine = At(Obj("MovingMine", null, true, "Mine"), 30, 4);
		Box(mine, 2, 2, 2, true);
		Wire(mine.AddComponent<MovingMine>(), "Explosion", Explosion(), "fireEffect", Prefab("Fire"));
		// Built in the scene like the rocket, then taken out as the gun's BulletPrefab before the
		// wake pass.
		var bullet = Obj("Bullet", null, true, "Bullet");
		bullet.AddComponent<Rigidbody>();
		Box(bullet, 0.3f, 0.3f, 0.3f, true);
		var gun = At(Obj("MachineGun"), 30, 12);
		gun.transform.rotation = Quaternion.Euler(0, 0, 90);
		gun.AddComponent<AudioSource>();
		Box(gun, 1, 1, 1);
		gun.AddComponent<MachineGun1>().BulletPrefab = Engine.Prefab(bullet);
		var windmill = At(Obj("Windmill"), -10, 12);
		Box(windmill, 2, 2, 2, true);
		// The rotor is a child of the windmill, so Wire hands OnTriggerDestroyObject the spinning
		// part and a broken-rotor prefab.
		var blades = Obj("WindmillRotor", windmill);
		blades.AddComponent<Rotate>().speed = 100;
		Wire(windmill.AddComponent<OnTriggerDestroyObject>(), "rotorGO", blades, "BrokenBlade", Prefab("BrokenWindmillRotor"));
		var jet = At(Obj("Jet", null, true, "Jet"), -30, 12);
		jet.AddComponent<Rigidbody>();
		// As a child, the detector's trigger belongs to the jet's Rigidbody. Centred on the jet at
		// (-30, 12) at scale 1, it spans x -33 to -27 and y 9 to 15. That overlaps the wall's box
		// (x -32 to -28, y 14 to 15) and the mine's (x -29 to -27, y 11 to 13), so both pairs get
		// OnTriggerEnter on the first physics step.
		var detect = Obj("JetWallDetect", jet, true, "WallDetect");
		Box(detect, 6, 6, 6, true);
		detect.AddComponent<JetWallDetect>();
		Obj("Flare", jet).AddComponent<RemoveFather>();
		Box(At(Obj("Wall"), -30, 14.5f), 4, 1, 2);
		Mine(-28, 12);
	}
}
