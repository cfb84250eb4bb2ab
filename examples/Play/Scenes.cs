// The game's scenes built in code, as the Unity scenes and prefabs would hold them: placeholder objects
// with the game's own scripts, wired as the inspector would. No art and no level design beyond what the
// jobs need.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Scenes {
	public static readonly string[] Standard = { "Reactor", "Plant", "Forge", "Drainage", "Disposal" };
	public static readonly string[] Challenge = { "Accelerator", "Conveyor", "Furnace", "Reservoir" };
	const int Magnet = 8, IgnoreRaycast = 2;

	static GameObject[] balls;
	static GameObject deathFX, spawnFX, boostFX, pickupDeath, container, boostBall;
	static GameObject[] goalPickups;

	/// <summary>Makes the prefabs and registers the scenes in build order.</summary>
	public static void Register() {
		Engine.Build(MakePrefabs);
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("Tutorial", Tutorial);
		foreach (string level in Standard.Concat(Challenge)) Engine.AddScene(level, () => Level(level));
		Engine.AddScene("Prototype", Prototype);
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float w = 1, float h = 1) {
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.transform.localScale = new Vector3(w, h, 1);
		return go;
	}

	static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

	static GameObject Prefab(GameObject go) { Engine.MakePrefab(go); return go; }

	static GameObject Box(string name, Transform parent, float x, float y, float w, float h, int layer = 0) {
		GameObject go = Make(name, parent, x, y, w, h);
		go.layer = layer;
		go.Add<BoxCollider2D>();
		return go;
	}

	static GameObject Ui(string name, Transform parent, float x = 0, float y = 0) {
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.parent = parent;
		((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
		return go;
	}

	static Button Btn(string name, Transform parent, Action click) {
		Button b = Ui(name, parent).Add<Button>();
		b.onClick.AddListener(click);
		return b;
	}

	static Text Txt(string name, Transform parent) { return Ui(name, parent).Add<Text>(); }

	static Menu MenuPanel(string name, Transform parent, bool onScreen = false, bool vertical = false, bool active = false) {
		GameObject go = Ui(name, parent);
		Menu m = go.Add<Menu>();
		m.isOnScreen = onScreen;
		m.isVertical = vertical;
		go.SetActive(onScreen || active);
		return m;
	}

	static ProgressBar Progress(Transform parent) {
		GameObject go = Ui("ProgressBar", parent);
		go.Add<Image>();
		Txt("ProgressText", go.transform);
		go.SetActive(false);
		return go.Add<ProgressBar>();
	}

	static void MakePrefabs() {
		deathFX = Prefab(Make("DeathEffect"));
		spawnFX = Prefab(Make("SpawnEffect"));
		boostFX = Prefab(Make("BoostEffect"));
		pickupDeath = Make("PickupDeath");
		pickupDeath.Add<GoalPickupDeath2>().shrinkSpeed = 2;
		Prefab(pickupDeath);
		boostBall = Make("BoostBall", null, 0, 0, 0.5f, 0.5f);
		PowerBall pb = boostBall.Add<PowerBall>();
		pb.speedBoost = 4; pb.moveSpeed = 8; pb.deathEffect = pickupDeath;
		Prefab(boostBall);
		goalPickups = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			goalPickups[i] = Make("GoalPickup" + i, null, 0, 0, 0.5f, 0.5f);
			GoalPickup gp = goalPickups[i].Add<GoalPickup>();
			gp.moveSpeed = 8; gp.deathEffect = pickupDeath; gp.subLevelNumber = i; gp.levelGates = new GameObject[0];
			Prefab(goalPickups[i]);
		}

		string[] descriptions = {
			"The plain plasmoid: clings to magnets.", "Blast: one boost in the air per landing.",
			"Anomaly: keeps its speed when it turns.", "Charged: freezes on a magnet and rides it.",
			"Neutrino: rewinds instead of dying." };
		balls = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			GameObject b = Make("Ball" + i, null, 0, 0, 1, 1);
			b.tag = "Player";
			b.Add<Rigidbody2D>();
			b.Add<CircleCollider2D>();
			Magnetism4 m = i == 1 ? b.Add<BlastAbility>() : i == 2 ? b.Add<AnomalyAbility>() : i == 3 ? b.Add<ChargedAbility>() : b.Add<Magnetism4>();
			m.speed = 6; m.radius = 3; m.hoverHeight = 2; m.accelerationFactor = 5; m.hoverCorrectFactor = 2;
			if (m is BlastAbility blast) { blast.boostFX = boostFX; blast.boostAmount = 5; }
			if (m is AnomalyAbility anomaly) anomaly.speedRetention = 0.8f;
			if (i == 3) b.Add<InputControllerCharged>(); else b.Add<InputController>();
			b.Add<CameraProto>().speed = 5;
			BallManager bm = i == 4 ? b.Add<NeutrinoAbility>() : b.Add<BallManager>();
			GameObject trail = Make("Trail", b.transform);
			trail.Add<ParticleSystem>();
			trail.Add<PlasmaPlayer>();
			bm.description = descriptions[i];
			bm.deathEffect = deathFX;
			bm.spawnEffect = spawnFX;
			bm.unparentOnDeath = new[] { trail.transform };
			if (bm is NeutrinoAbility n) {
				b.Add<Light>();
				n.playerVisuals = Make("PlayerVisuals", b.transform);
				n.rebirthEffect = spawnFX;
			}
			balls[i] = Prefab(b);
		}

		container = Make("LavaContainer", null, 0, 0, 2, 2);
		container.tag = "CrateBottom";
		container.Add<Rigidbody2D>().gravityScale = 0;
		container.Add<BoxCollider2D>();
		WaypointFollower wf = container.Add<WaypointFollower>();
		wf.speed = 0.03f; wf.destroyAtEnd = false;
		LavaContainer lc = container.Add<LavaContainer>();
		GameObject lava = Box("ContainerLava", container.transform, 0, 0, 0.9f, 0, IgnoreRaycast);
		lava.Add<Renderer>();
		lava.Add<Lava>();
		lc.containerBottom = Make("ContainerBottom", container.transform, 0, -0.5f).transform;
		lc.maxVolume = 1;
		Prefab(container);
	}

	static GameObject Camera() {
		GameObject cam = Make("Main Camera", null, 0, 0);
		cam.transform.position = new Vector3(0, 0, -10);
		cam.tag = "MainCamera";
		cam.Add<Camera>().orthographicSize = 10;
		return cam;
	}

	static void MainMenu() {
		Camera();
		GameObject p = Make("Persistent");
		p.tag = "Persistent";
		p.Add<PersistentManager>();
		AudioManager audio = p.Add<AudioManager>();
		audio.menuMusic = new AudioClip("MenuMusic"); audio.gameMusic = new AudioClip("GameMusic");
		audio.buttonClick = new AudioClip("ButtonClick"); audio.playerDeath = new AudioClip("PlayerDeath");
		audio.goalReached = new AudioClip("GoalReached"); audio.playerRespawn = new AudioClip("PlayerRespawn");
		p.Add<LevelSetup>().playerPrefList = balls;
		p.Add<AdManager>();
		p.Add<MenuSetup>();
		p.Add<PrefsDebug>();

		GameObject canvas = Ui("Canvas", null, 960, 540);
		MenuManager mm = Make("MenuManager").Add<MenuManager>();

		mm.mainMenu = MenuPanel("MainPanel", canvas.transform, true);
		Transform main = mm.mainMenu.transform;
		main.gameObject.Add<Image>();
		PanelGlow glow = main.gameObject.Add<PanelGlow>();
		glow.color1 = new Color(0.1f, 0.2f, 0.6f); glow.color2 = new Color(0.4f, 0.1f, 0.6f);
		Btn("BtnPlay", main, mm.Play);
		Btn("BtnTutorial", main, mm.Tutorial);
		Btn("BtnSettings", main, mm.Settings);
		Btn("BtnAbilities", main, mm.Abilities);
		Btn("BtnExit", main, mm.QuitGame);

		mm.gamemode = MenuPanel("GameModePanel", canvas.transform);
		Btn("BtnStandard", mm.gamemode.transform, () => mm.GameModeSelect(true));
		Btn("BtnChallenge", mm.gamemode.transform, () => mm.GameModeSelect(false));

		mm.lvlSelectStandard = LevelSelectPanel("lvlSelectPanel", "Level", canvas.transform, Standard, true);
		mm.lvlSelectChallenge = LevelSelectPanel("lvlSelectChallengePanel", "Challenge", canvas.transform, Challenge, false);

		mm.settingsScreen = MenuPanel("SettingsPanel", canvas.transform);
		SettingsMenu sm = mm.settingsScreen.gameObject.Add<SettingsMenu>();
		sm.gfxLow = Btn("BtnLow", sm.transform, () => sm.SetGraphicsLevel(0));
		sm.gfxMed = Btn("BtnMedium", sm.transform, () => sm.SetGraphicsLevel(1));
		sm.gfxHigh = Btn("BtnHigh", sm.transform, () => sm.SetGraphicsLevel(2));
		sm.audioSlider = Ui("VolumeSlider", sm.transform).Add<Slider>();
		sm.audioSlider.onValueChanged.AddListener(sm.SetAudioVolume);

		mm.abilityScreen = MenuPanel("AbilitiesPanel", canvas.transform);
		AbilityMenu am = mm.abilityScreen.gameObject.Add<AbilityMenu>();
		for (int i = 0; i < 5; i++) { int idx = i; Btn("BtnBall" + i, am.transform, () => am.SelectIndex(idx)); }
		am.btnLockChoice = Btn("BtnLock", am.transform, am.LockChoice);
		am.txtDescription = Txt("AbilityDescription", am.transform);
		am.platform = Box("AbilityPlatform", null, 0, -4, 12, 1, Magnet);
		am.platform.SetActive(false);
		am.displaySpawnPoint = Make("AbilitySpawnPoint", null, 0, -1.5f).transform;

		Btn("BtnBack", canvas.transform, mm.Back);
	}

	static Menu LevelSelectPanel(string name, string prefix, Transform canvas, string[] levels, bool standard) {
		Menu menu = MenuPanel(name, canvas);
		LevelSelect ls = menu.gameObject.Add<LevelSelect>();
		ls.thisMenu = menu;
		GameObject scroll = Ui(prefix + "Scroll", menu.transform);
		GameObject cards = Ui(prefix + "Cards", scroll.transform);
		for (int i = 0; i < levels.Length; i++) {
			GameObject c = Ui(levels[i] + "Card", cards.transform, i * 600, 0);
			LevelCard card = c.Add<LevelCard>();
			card.lvlName = levels[i];
			card.sceneName = levels[i];
			card.lockedDescription = standard ? "Reach 2 goals in the level before to unlock." : "Complete a standard level to unlock.";
			card.locked = !(standard && i == 0);
			GameObject panel = Ui("Panel", c.transform);
			panel.Add<Image>();
			Ui("Lock", panel.transform).SetActive(false);
			Ui("Border", panel.transform).Add<Image>().fillCenter = false;
		}
		ls.lvlScrollView = scroll.Add<HorizontalScrollSnap>();
		ls.lvlScrollView.content = cards.transform;
		ls.lvlScrollView.OnSelectionPageChangedEvent.AddListener(ls.LevelScrolled);
		if (standard) {
			scroll.Add<ScrollRect>();
			LevelScrollView view = scroll.Add<LevelScrollView>();
			view.content = (RectTransform)cards.transform;
			scroll.Add<EventTrigger>().onEndDrag.AddListener(view.EndDrag);
		}
		ls.lvlTitle = Txt(prefix + "Title", menu.transform);
		ls.lvlDescription = Txt(prefix + "Description", menu.transform);
		ls.progress = Progress(menu.transform);
		ls.playButton = Btn("BtnPlay" + prefix, menu.transform, ls.LoadLevel);
		ls.restartButton = Btn("BtnRestart" + prefix, menu.transform, ls.RestartLevel);
		return menu;
	}

	static Transform Frame(string next, string challenge, int plasmoid, out InGameUI ui, out BlackScreen black) {
		Camera();
		GameObject lmObj = Make("LevelManager", null, 0, 2.5f);
		LevelManager lm = lmObj.Add<LevelManager>();
		lmObj.Add<MobileUtilsScript>();
		lm.playerPrefab = balls[0];
		lm.nextLevelUnlocked = next; lm.nextChallengeUnlocked = challenge; lm.nextPlasmoidUnlocked = plasmoid;

		GameObject canvas = Ui("Canvas", null, 960, 540);
		ui = Ui("InGameUI", canvas.transform).Add<InGameUI>();
		InGameUI u = ui;
		ui.menu = MenuPanel("PauseMenu", canvas.transform, false, true);
		Btn("BtnResume", ui.menu.transform, u.HideMenu);
		Btn("BtnRespawn", ui.menu.transform, u.Respawn);
		Btn("BtnMainMenu", ui.menu.transform, u.ReturnToMain);
		ui.victoryMenu = MenuPanel("VictoryMenu", canvas.transform, false, true);
		Btn("BtnNextLevel", ui.victoryMenu.transform, u.NextLevel);
		Btn("BtnVictoryMain", ui.victoryMenu.transform, u.ReturnToMain);
		GameObject bs = Ui("BlackScreen", canvas.transform);
		bs.Add<Image>().color = Color.black;
		ui.blackScreen = black = bs.Add<BlackScreen>();
		ui.progressBar = Progress(canvas.transform);

		// The room the ball rides around inside: floor, walls and ceiling.
		Box("Platform", null, -8.5f, 0, 9, 1, Magnet);
		Box("PlatformRight", null, 8.5f, 0, 9, 1, Magnet);
		Box("Ceiling", null, 0, 13, 26, 1, Magnet);
		Box("WallLeft", null, -12.5f, 6.5f, 1, 14, Magnet);
		Box("WallRight", null, 12.5f, 6.5f, 1, 14, Magnet);
		// The floor's middle moves under the spawn point, for the Charged ball to ride.
		GameObject moving = Box("MovingPlatform", null, 0, 0, 6, 1, Magnet);
		moving.Add<Rigidbody2D>().gravityScale = 0;
		WaypointFollowerFD fd = moving.Add<WaypointFollowerFD>();
		fd.waypointList = Path("PlatformPath", -1, 0, 1, 0);
		fd.loop = true; fd.speed = 1;
		Box("KillZone", null, 0, -30, 200, 4, IgnoreRaycast).Add<KillZone>();
		return canvas.transform;
	}

	static GateWay Gate(string name, float x, float y) {
		GameObject go = Make(name, null, x, y);
		Box("Gate", go.transform, 0, 0, 1, 3, Magnet);
		GateWay g = go.Add<GateWay>();
		g.openPos = new Vector3(0, 3, 0);
		g.speed = 3;
		return g;
	}

	static T Point<T>(string name, float x, float y, GameObject ball, float cooldown) where T : PowerPoint {
		GameObject go = Make(name, null, x, y);
		go.layer = IgnoreRaycast;
		go.Add<BoxCollider2D>().size = new Vector2(1, 3);
		Make("PowerPointBase", go.transform).Add<Renderer>();
		T p = go.Add<T>();
		p.powerBallPref = ball;
		p.powerBallSpawnPoint = Make("BallSpawnPoint", go.transform, 0, 1).transform;
		p.CoolDownTime = cooldown;
		if (p is GoalPoint g) {
			go.tag = "GoalPoint";
			g.completedEffect = spawnFX;
			g.pullSpeed = 6; g.accelFactor = 10;
			g.levelGates = new GameObject[0];
		}
		return p;
	}

	static LaserGate Laser(string name, float x, float y, float length) {
		GameObject g = Make(name, null, x, y);
		g.layer = IgnoreRaycast;
		g.Add<BoxCollider2D>();
		Make("Flash", Make("Emitter1", g.transform, 0, length / 2).transform).Add<Renderer>();
		Make("Flash", Make("Emitter2", g.transform, 0, -length / 2).transform).Add<Renderer>();
		LaserGate lg = g.Add<LaserGate>();
		lg.mainBeam = Make("MainBeam", g.transform).Add<LineRenderer>();
		lg.secBeam = Make("SecBeam", g.transform).Add<LineRenderer>();
		lg.flashEffect1 = Make("FlashEffect1", g.transform);
		lg.flashEffect1.Add<Renderer>();
		lg.flashEffect2 = Make("FlashEffect2", g.transform);
		lg.flashEffect2.Add<Renderer>();
		return lg;
	}

	static GameObject LavaBlock(string name, Transform parent, float x, float y, float w, float h) {
		GameObject go = Box(name, parent, x, y, w, h, IgnoreRaycast);
		go.Add<Renderer>();
		go.Add<Lava>().mainScroll = new Vector2(0.1f, 0);
		return go;
	}

	static Transform Path(string name, params float[] xy) {
		Transform path = Make(name).transform;
		for (int i = 0; i < xy.Length; i += 2) Make("Waypoint" + i / 2, path, xy[i], xy[i + 1]);
		return path;
	}

	static void Level(string name) {
		int i = Array.IndexOf(Standard, name);
		bool last = i < 0 || i == Standard.Length - 1;
		Frame(last ? "" : Standard[i + 1], i < 0 || last ? "" : Challenge[i], i < 0 || last ? -1 : i + 1, out _, out _);

		// The four goals around the room: left and right on the floor, the checkpoint and goal 3 on the ceiling.
		GateWay[] gates = { Gate("Gate0", -8, 17), Gate("Gate1", 8, 17), Gate("Gate2", -4, 17), Gate("Gate3", 4, 17) };
		for (int g = 0; g < 4; g++) {
			GoalPoint goal = g == 2 ? Point<Checkpoint>("Checkpoint", -6, 10.5f, goalPickups[g], 1e6f) : Point<GoalPoint>("Goal" + g, g == 0 ? -6 : 6, g == 3 ? 10.5f : 2.5f, goalPickups[g], 1e6f);
			goal.subLevelNumber = g;
			goal.levelGates = new[] { gates[g].gameObject };
		}
		Make("NewSpawnPoint", null, 0, 10.5f);
		PowerPoint boost = Point<PowerPoint>("BoostPoint", 3, 2.5f, boostBall, 5);

		// Hazards.
		GameObject lava = LavaBlock("Lava", null, -6, -8, 12, 1);
		Make("LavaGlow", lava.transform).Add<Renderer>();
		GameObject pipe = Box("DrippingPipe", null, 10, -3, 1, 1, IgnoreRaycast);
		Make("SplashBottom", Make("WaterDrip", pipe.transform).transform, 0, -8);
		pipe.Add<DrippingPipe>();

		// Laser gates: one pulsing across the ceiling, one switched by a trigger, one kept on by the boost point.
		Laser("LaserPulsed", -3, 10, 4).gameObject.Add<LaserPulser>();
		LaserGate triggered = Laser("LaserTriggered", -4, 22, 4);
		triggered.activated = false;
		LaserTrigger trigger = Box("LaserTrigger", null, -3, 2.5f, 1, 3, IgnoreRaycast).Add<LaserTrigger>();
		trigger.gate = triggered; trigger.targetName = "Ball";
		Laser("LaserDeactivated", 4, 22, 4).gameObject.Add<LaserGateDeactivator>().powerPoints = new[] { boost };

		// The water room's trigger on the ceiling; its water and gates beside the room.
		WaterRoom room = Box("WaterRoom", null, 3, 10.5f, 1, 3, IgnoreRaycast).Add<WaterRoom>();
		room.gates = new[] { Gate("WaterGateA", 16, 2), Gate("WaterGateB", 22, 2) };
		GameObject water = Make("Water", null, 19, 0, 4, 1);
		water.Add<Renderer>();
		water.Add<Lava>();
		room.water = water.Add<RisingWater>();
		room.water.topHeight = 6; room.water.bottomHeight = -1; room.water.amount = 0.2f;
		room.riseSpeed = 0.5f; room.lowerSpeed = 0.5f;


		// Machinery to the right: a powered container passing a scanner, the lava containers and their filler.
		GameObject pc = Box("PowerContainer", null, 30, 5, 1, 1);
		pc.tag = "PowerContainer";
		pc.Add<Rigidbody2D>().gravityScale = 0;
		pc.Add<Collider>();
		Make("PowerIndicator", pc.transform).Add<Renderer>();
		pc.Add<PowerContainer>().onCol = Color.green;
		WaypointFollower pcf = pc.Add<WaypointFollower>();
		pcf.waypointList = Path("ContainerPath", 30, 5, 45, 5);
		pcf.loop = true; pcf.speed = 0.05f;
		Point<PowerPoint>("ContainerPoint", 36, 5, boostBall, 5);
		Make("Scanner", null, 42, 5).Add<Scanner>().gameObject.Add<Collider>();

		Spawner spawner = Make("Spawner", null, 30, -10).Add<Spawner>();
		spawner.pref = container;
		spawner.waypointsToFollow = Path("CrateRoute", 30, -10, 40, -10);
		GameObject pump = Make("LavaPump", null, 40, -5);
		LavaBlock("Stream", pump.transform, 0, 0, 0, 4).GetComponent<BoxCollider2D>().enabled = false;
		LavaPump lp = pump.Add<LavaPump>();
		lp.bottomHeight = -4; lp.topHeight = 0; lp.activateSpeed = 0.1f;
		GameObject filler = Box("ContainerFiller", null, 40, -10, 1, 1, IgnoreRaycast);
		Make("Exit0", filler.transform, 5, 0);
		Make("Exit1", filler.transform, 10, 0);
		ContainerFiller cf = filler.Add<ContainerFiller>();
		cf.pump = lp; cf.fillRate = 0.5f;

		GameObject spinner = Make("Spinner", null, 20, 10);
		spinner.Add<Rigidbody2D>().gravityScale = 0;
		spinner.Add<Spinner>().spinSpeed = 90;
		Make("Roller", null, 22, 10).Add<Roller>().speed = new Vector3(0, 0, 45);
		GameObject light = Make("LevelLight", null, 0, 12);
		light.Add<Light>();
		light.Add<DisableLightOnQualitySetting>().qualityToDisable = 1;
	}

	static void Tutorial() {
		Transform canvas = Frame("", "", -1, out InGameUI ui, out BlackScreen black);
		Tutorial tut = Make("Tutorial").Add<Tutorial>();
		tut.ui = ui;
		tut.blackScreen = black;
		tut.tutScreen = MenuPanel("TutScreen", canvas, false, true, true);
		tut.tutText = Txt("TutText", tut.tutScreen.transform);
		Btn("BtnTutClose", tut.tutScreen.transform, tut.TutClosed);
		tut.controlIndicators = MenuPanel("ControlIndicators", canvas, false, true, true);
		tut.victoryScreen = MenuPanel("TutVictory", canvas, false, true, true);
		Btn("BtnTutMain", tut.victoryScreen.transform, ui.ReturnToMain);
		tut.gate1 = Gate("TutGate1", -8, 17);
		tut.gate2 = Gate("TutGate2", 8, 17);
		// The goals are on the ceiling, where the ball only comes after the first message.
		tut.goal1 = Point<GoalTutorial>("TutGoal0", -6, 10.5f, goalPickups[0], 1e6f);
		tut.goal2 = Point<GoalTutorial>("TutGoal1", 6, 10.5f, goalPickups[1], 1e6f);
		tut.goal1.subLevelNumber = 0; tut.goal2.subLevelNumber = 1;
		tut.goal1.tut = tut.goal2.tut = tut;
		tut.goal1.tag = tut.goal2.tag = "Untagged";
	}

	static void Prototype() {
		Camera();
		GameObject ball = Make("PrototypeBall");
		ball.Add<Rigidbody2D>().gravityScale = 0;
		ball.Add<CircleCollider2D>();
		MagnetPrototype mp = ball.Add<MagnetPrototype>();
		mp.strength = 20; mp.startSpeed = 0;
		ball.Add<MouseControl>();
		Box("MagnetBlock", null, 3, 0, 1, 4).tag = "Magnet";
	}
}
