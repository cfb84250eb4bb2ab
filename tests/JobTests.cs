/*
 * Plays each job through the host's scenes and checks what a player would see. The GameTest
 * constructor gives every test a fresh engine with nothing saved. A test presets PlayerPrefs first
 * where it needs saved progress, then clicks buttons, presses or taps touch points and lets frames
 * pass with Wait or WaitFor. It then checks panel positions, PlayerPrefs values, log lines, audio
 * clip names and object state. Throughout, OnScreen means within 10 of zero, and a panel slid away
 * sits between 990 and 1000 from zero.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, played through the host's scenes.</summary>
public class JobTests : GameTest {
	/// <summary>
	/// Both helpers depend on component order on Persistent: the first AudioSource plays music and
	/// the second plays sound effects.
	/// </summary>
	static AudioSource Sfx { get { return Obj("Persistent").GetComponents<AudioSource>()[1]; } }
	static AudioSource Music { get { return Obj("Persistent").GetComponents<AudioSource>()[0]; } }

	[Fact]
	public void MainMenuSlidesMenusPlaysClicksGoesBackAndExits() {
		Menu();
		Color before = Get<Image>("MainPanel").color;
		Click("BtnPlay");
		Wait(1.5f);
		// After the slide, MainPanel rests just short of -1000 to the left, and GameModePanel has
		// moved in to about zero.
		Assert.InRange(X("MainPanel"), -1000, -990);
		Assert.True(OnScreen(X("GameModePanel")));
		Assert.Equal("ButtonClick", Sfx.clip.name);
		// A click also changes the main panel's colour, so the red channel read before the click
		// must differ.
		Assert.NotEqual(before.r, Get<Image>("MainPanel").color.r);

		Click("BtnStandard");
		Click("BtnBack");
		Wait(1.5f);
		Assert.InRange(X("lvlSelectPanel"), 990, 1000);
		Assert.True(OnScreen(X("GameModePanel")));

		// The Input stub also reports the escape key as the Cancel button, so either check in the
		// menu script goes back one panel.
		Input.PressKey("escape");
		Wait(2);
		Assert.InRange(X("GameModePanel"), 990, 1000);
		Assert.True(OnScreen(X("MainPanel")));

		Click("BtnExit");
		// Clicking BtnExit takes effect at once, with no Wait, and the stubbed quit only raises
		// Engine.QuitRequested.
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void LevelSelectShowsCardsAndPlaysOrRestarts() {
		// With Reactor at 100%, Play is disabled and only Restart is allowed. Card 1 is Plant,
		// unlocked and half done, and card 2 is still locked.
		PlayerPrefs.SetFloat("Reactor_percent", 1);
		PlayerPrefs.SetInt("Reactor1", 1);
		PlayerPrefs.SetInt("Plant", 1);
		PlayerPrefs.SetFloat("Plant_percent", 0.5f);
		Menu();
		Click("BtnPlay");
		Click("BtnStandard");
		Assert.Equal("100% Complete", Get<Text>("LevelDescription").text);
		Assert.False(Get<Button>("BtnPlayLevel").interactable);
		Assert.True(Get<Button>("BtnRestartLevel").interactable);

		// Screen 2 is a locked card, so the title shows ??? and the card's lockedDescription, and
		// neither level button can be pressed.
		Get<HorizontalScrollSnap>("LevelScroll").GoToScreen(2);
		Assert.Equal("???", Get<Text>("LevelTitle").text);
		Assert.Equal(Get<LevelCard>("ForgeCard").lockedDescription, Get<Text>("LevelDescription").text);
		Assert.False(Get<Button>("BtnPlayLevel").interactable || Get<Button>("BtnRestartLevel").interactable);

		Get<HorizontalScrollSnap>("LevelScroll").GoToScreen(1);
		Assert.Equal("Plant", Get<Text>("LevelTitle").text);
		Assert.Equal("50% Complete", Get<Text>("LevelDescription").text);
		// The button is clicked directly here, not through the helper, so the test can see Back
		// and Exit hidden at once. The progress bar shows by 0.3 s, and the scene has switched by
		// 0.8 s.
		Get<Button>("BtnPlayLevel").Click();
		Assert.False(Obj("BtnBack").activeSelf || Obj("BtnExit").activeSelf);
		Wait(0.3f);
		Assert.True(Obj("ProgressBar").activeSelf);
		Wait(0.5f);
		Assert.Equal("Plant", SceneManager.GetActiveScene().name);

		Menu();
		Click("BtnPlay");
		Click("BtnStandard");
		Click("BtnRestartLevel");
		// A default of -1 tells a stored 0 apart from a missing key, so Restart must have written
		// the zero rather than deleted the key.
		Assert.Equal(0, PlayerPrefs.GetInt("Reactor1", -1));
		Assert.Equal(0, PlayerPrefs.GetFloat("Reactor_percent", 0));
		Assert.Equal("Reactor", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LevelScrollSnapsToTheNearestStep() {
		Menu();
		// Drag sets the scroll position and then fires the EventTrigger's onEndDrag on the same
		// object, which is where the snap happens.
		Obj("LevelScroll").GetComponent<ScrollRect>().Drag(0.4f);
		// Five cards make a step of 1/5 + 0.0645; 0.4 rounds to step 2.
		Assert.Equal(0.129f + 2 * 0.2645f, Get<ScrollRect>("LevelScroll").horizontalNormalizedPosition, 4);
	}

	[Fact]
	public void SettingsApplySaveAndRestoreQualityAndVolume() {
		Menu();
		Click("BtnSettings");
		Click("BtnLow");
		Get<Slider>("VolumeSlider").value = 0.3f;
		// Low is quality level 0. It is applied, saved as gfxlvl and its own button is disabled,
		// while the other two stay enabled.
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(0, PlayerPrefs.GetInt("gfxlvl"));
		Assert.False(Get<Button>("BtnLow").interactable);
		Assert.True(Get<Button>("BtnMedium").interactable && Get<Button>("BtnHigh").interactable);
		// A single slider value is saved as audioVol and is applied to both the music and the
		// effects source.
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("audioVol"));
		Assert.Equal(0.3f, Music.volume);
		Assert.Equal(0.3f, Sfx.volume);

		// The second half starts the program again from saved values only. Menu must then apply
		// gfxlvl 1, mark Medium as chosen, restore the volume, and the level starts with
		// LevelLight off at that level.
		Restart();
		PlayerPrefs.SetInt("gfxlvl", 1);
		PlayerPrefs.SetFloat("audioVol", 0.3f);
		Menu();
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.False(Get<Button>("BtnMedium").interactable);
		Assert.Equal(0.3f, Music.volume);
		Click("BtnPlay");
		Click("BtnStandard");
		Click("BtnPlayLevel");
		Assert.False(Get<Light>("LevelLight").enabled);
	}

	[Fact]
	public void AbilityMenuShowsBallsAndLocksAnUnlockedOne() {
		// Only ability 3 is unlocked. Ball 1 must show the locked message and disable BtnLock,
		// while ball 3 shows its prefab's own description and can be locked in.
		PlayerPrefs.SetInt("ability3", 1);
		Menu();
		Click("BtnAbilities");
		Assert.True(Obj("AbilityPlatform").activeSelf);
		Assert.NotNull(GameObject.Find("Ball0(Clone)"));
		Click("BtnBall1");
		Assert.Equal("Complete more challenges to unlock this plasmoid.", Get<Text>("AbilityDescription").text);
		Assert.False(Get<Button>("BtnLock").interactable);
		Click("BtnBall3");
		Assert.Equal(Get<LevelSetup>("Persistent").GetPlayerPrefab(3).GetComponent<BallManager>().description, Get<Text>("AbilityDescription").text);
		Assert.NotNull(GameObject.Find("Ball3(Clone)"));
		Click("BtnLock");
		Assert.Equal(3, PlayerPrefs.GetInt("playerAbility"));

		Click("BtnBack");
		Click("BtnPlay");
		Click("BtnStandard");
		Click("BtnPlayLevel");
		Wait(0.5f);
		// The ball locked in the menu decides the player prefab, which is checked here by its
		// ability component.
		Assert.NotNull(Player.GetComponent<ChargedAbility>());
	}

	[Fact]
	public void PersistentServicesSurviveLoadsAndRestoreGoals() {
		// Goals 0 and 3 are saved beforehand, so their gates must already show the Gate child at
		// local zero when the level starts.
		PlayerPrefs.SetInt("Reactor0", 1);
		PlayerPrefs.SetInt("Reactor3", 1);
		PlayReactor(false);
		// Loading scenes must keep exactly one Persistent object, while the music clip swaps
		// between GameMusic in a level and MenuMusic in the menu.
		Assert.Single(GameObject.FindGameObjectsWithTag("Persistent"));
		Assert.Equal("GameMusic", Music.clip.name);
		// BlackScreen fades in over the first second, so its alpha must drop.
		float alpha = Get<Image>("BlackScreen").color.a;
		Wait(1);
		Assert.True(Get<Image>("BlackScreen").color.a < alpha);
		Assert.Equal(Vector3.zero, Obj("Gate0").transform.Find("Gate").localPosition);
		Assert.Equal(Vector3.zero, Obj("Gate3").transform.Find("Gate").localPosition);

		SceneManager.LoadSceneAsync("MainMenu");
		Wait(1);
		Assert.Single(GameObject.FindGameObjectsWithTag("Persistent"));
		Assert.Equal("MenuMusic", Music.clip.name);
	}

	[Fact]
	public void HeldBallRidesTheMagnetReversesOnATapAndFallsWhenReleased() {
		// The right half is held from before the load. The ball rides at a height of about 2.5
		// moving left faster than 3, and a tap on the left half reverses it. Releasing every
		// finger drops it.
		PlayReactor();
		Wait(0.5f);
		GameObject ball = Player;
		Assert.InRange(ball.transform.position.y, 2.3f, 2.7f);
		Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x < -3);
		Tap(Left);
		Wait(1);
		Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x > 3);
		Assert.InRange(ball.transform.position.y, 2.3f, 2.7f);
		// The camera must stay within 2 units of the ball horizontally while it rides.
		Assert.InRange(Camera.main.transform.position.x - ball.transform.position.x, -2, 2);
		Assert.True(ball.transform.Find("Trail").GetComponent<ParticleSystem>().emitted > 0);
		Input.Release();
		Wait(0.5f);
		Assert.True(ball.GetComponent<Rigidbody2D>().velocity.y < -1);
	}

	[Fact]
	public void AbilitiesBoostKeepSpeedFreezeAndRewind() {
		// After a short ride the ball is released so it is airborne. A blast adds about 5 to the
		// speed, and a second tap in the same flight leaves the speed within 0.5.
		Ball(1);
		Wait(0.3f);
		Input.Release();
		Wait(0.1f);
		float speed = Player.GetComponent<Rigidbody2D>().velocity.magnitude;
		Tap(Left);
		Assert.InRange(Player.GetComponent<Rigidbody2D>().velocity.magnitude, speed + 4.5f, speed + 5.5f);
		float boosted = Player.GetComponent<Rigidbody2D>().velocity.magnitude;
		Tap(Left);
		Assert.InRange(Player.GetComponent<Rigidbody2D>().velocity.magnitude, boosted - 0.5f, boosted + 0.5f);

		// BoostSpeed(4) is called directly. After a tap and 0.7 s the speed must sit between 6.5
		// and 8.5.
		Ball(2);
		Wait(0.3f);
		Player.GetComponent<Magnetism4>().BoostSpeed(4);
		Wait(0.3f);
		Tap(Left);
		Wait(0.7f);
		Assert.InRange(Player.GetComponent<Rigidbody2D>().velocity.magnitude, 6.5f, 8.5f);

		Ball(3);
		Wait(0.3f);
		// With ability 3, holding the left half while on the moving platform parents the ball to
		// it, so the ball is carried along. Letting go unparents it and leaves it faster than 5.
		Input.Press(Left);
		Wait(0.3f);
		GameObject ball = Player;
		Assert.Equal("MovingPlatform", ball.transform.parent.gameObject.name);
		Vector3 at = ball.transform.position;
		Wait(0.5f);
		Assert.NotEqual(at.x, ball.transform.position.x, 1);
		Input.Release();
		Wait(0.1f);
		Assert.Null(ball.transform.parent);
		Assert.True(ball.GetComponent<Rigidbody2D>().velocity.magnitude > 5);

		// Ball 4 is not held, so it falls. After 2.5 s no death has been logged, the object still
		// exists and its body is not simulated, and the death comes later.
		Ball(4, false);
		ball = Player;
		Wait(2.5f);
		Assert.Equal(0, Logged("Player Died"));
		Assert.True(ball);
		Assert.False(ball.GetComponent<Rigidbody2D>().simulated);
		Assert.True(WaitFor(() => Logged("Player Died") == 1));
	}

	/// <summary>
	/// Each ability starts from Restart, so saved choices and objects from the previous section
	/// can't leak in. The unlock and the choice are saved before the menu loads.
	/// </summary>
	void Ball(int ability, bool hold = true) {
		Restart();
		PlayerPrefs.SetInt("ability" + ability, 1);
		PlayerPrefs.SetInt("playerAbility", ability);
		PlayReactor(hold);
	}

	[Fact]
	public void DeathPansTheCameraBackAndRespawnsTheBall() {
		PlayReactor(false);
		GameObject ball = Player;
		Wait(3);
		// An unheld ball is destroyed within 3 s. The camera must then pan back to the
		// LevelManager position before the new ball appears exactly there.
		Assert.False(ball);
		Assert.Equal(1, Logged("Player Died"));
		Assert.Equal("PlayerDeath", Sfx.clip.name);
		Assert.NotNull(GameObject.Find("DeathEffect(Clone)"));
		Assert.True(WaitFor(() => GameObject.Find("SpawnEffect(Clone)")));
		Assert.InRange(Vector2.Distance(Camera.main.transform.position, Obj("LevelManager").transform.position), 0, 0.5f);
		Assert.True(WaitFor(() => Player, 2));
		Assert.Equal(Obj("LevelManager").transform.position, Player.transform.position);
	}

	[Fact]
	public void GoalsSaveProgressUnlockAndEndInVictory() {
		PlayReactor();
		// Timeline of the level: goal 0 comes by 3 s, so the percent is 1 of 4 goals, 0.25. The
		// checkpoint by 14 s unlocks Plant and moves LevelManager onto NewSpawnPoint. All four
		// goals by 40 s give 1.0, Accelerator, ability1, the victory menu and one ad log line.
		Wait(3);
		Assert.Equal(1, Logged("Goal reached!"));
		Assert.Equal(1, PlayerPrefs.GetInt("Reactor0"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("Reactor_percent"));
		Assert.Equal(Vector3.zero, Obj("Gate0").transform.Find("Gate").localPosition);
		Wait(11);
		Assert.Equal(1, Logged("Checkpoint reached!"));
		Assert.Equal(1, PlayerPrefs.GetInt("Plant"));
		Assert.Equal(Obj("NewSpawnPoint").transform.position, Obj("LevelManager").transform.position);
		Wait(26);
		Assert.Equal(1f, PlayerPrefs.GetFloat("Reactor_percent"));
		Assert.Equal(1, PlayerPrefs.GetInt("Accelerator"));
		Assert.Equal(1, PlayerPrefs.GetInt("ability1"));
		Assert.True(OnScreen(Y("VictoryMenu")));
		Assert.Equal(1, Logged("[ad stand-in]"));

		// The held finger is released before the next level loads, so it doesn't carry into the
		// Plant scene.
		Input.Release();
		Click("BtnNextLevel");
		Wait(0.5f);
		Assert.Equal("Plant", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void PauseMenuTogglesRespawnsAndReturnsToMain() {
		PlayReactor();
		// Escape opens the pause menu. Respawn kills the ball and closes the menu, escape shows it
		// again with BlackScreen at alpha 0.5, and Resume hides it.
		Input.PressKey("escape");
		Wait(0.1f);
		Click("BtnRespawn");
		Assert.Equal(1, Logged("Player Died"));
		Wait(1);
		Assert.InRange(Y("PauseMenu"), 990, 1000);
		Input.PressKey("escape");
		Wait(1);
		Assert.True(OnScreen(Y("PauseMenu")));
		Assert.Equal(0.5f, Get<Image>("BlackScreen").color.a, 1);
		Click("BtnResume");
		Wait(1);
		Assert.InRange(Y("PauseMenu"), 990, 1000);
		Click("BtnMainMenu");
		Wait(0.5f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void PowerBallsBoostThePlayerAndPowerTheContainer() {
		PlayReactor();
		Wait(0.3f);
		// The tap sends the ball into the boost pickup. Its point turns inactive and the ball goes
		// faster than 7.
		Tap(Left);
		Wait(1.2f);
		Assert.False(Get<PowerPoint>("BoostPoint").IsActivated);
		Assert.True(Player.GetComponent<Rigidbody2D>().velocity.magnitude > 7);
		// The pickup's death effect must shrink and turn within 0.1 s and be gone within 2 s.
		GameObject effect = GameObject.Find("PickupDeath(Clone)");
		Vector3 scale = effect.transform.localScale;
		Wait(0.1f);
		Assert.True(effect.transform.localScale.x < scale.x);
		Assert.NotEqual(0, effect.transform.rotation.eulerAngles.z);
		Wait(2);
		Assert.False(effect);
		// The collected power also powers the container, whose indicator emission must turn green.
		// The boost point comes back within 3 more seconds.
		Assert.True(Get<PowerContainer>("PowerContainer").powered);
		Assert.Equal(Color.green.g, Get<Renderer>("PowerIndicator").material.GetColor("_EmissionColor").g);
		Wait(3);
		Assert.True(Get<PowerPoint>("BoostPoint").IsActivated);
	}

	[Fact]
	public void LaserGatesKillPulseAndFollowTheirTriggers() {
		PlayReactor();
		LaserGate pulsed = Get<LaserGate>("LaserPulsed");
		Assert.True(pulsed.activated);
		// Moving the ball into the pulsed beam kills it within 0.2 s. The unobstructed beam ends
		// at y 11, and the pulse then turns off and on again within 1.1 s each.
		Player.transform.position = new Vector3(-3, 10.5f, 0);
		Assert.True(WaitFor(() => !Player, 0.2f));
		Assert.Equal(1, Logged("Player Died"));
		Assert.Equal(11, Obj("MainBeam").GetComponent<LineRenderer>().positions[1].y, 1);
		Assert.True(WaitFor(() => !pulsed.activated, 1.1f));
		Assert.True(WaitFor(() => pulsed.activated, 1.1f));
		GameObject block = new GameObject("Block");
		block.AddComponent<Rigidbody2D>().gravityScale = 0;
		block.AddComponent<BoxCollider2D>();
		// A block at the spot where the ball died leaves the beam end at 11. Moved to x -2.4 it
		// cuts the end down to 8, and FlashEffect1 stays inactive.
		block.transform.position = new Vector3(-3, 10.5f, 0);
		Wait(0.1f);
		Assert.Equal(11, Obj("MainBeam").GetComponent<LineRenderer>().positions[1].y, 1);
		block.transform.position = new Vector3(-2.4f, 10.5f, 0);
		Wait(0.1f);
		Assert.Equal(8, Obj("MainBeam").GetComponent<LineRenderer>().positions[1].y, 1);
		Assert.False(Obj("FlashEffect1").activeSelf);

		// LaserDeactivated starts on and LaserTriggered starts off. The triggered one must switch
		// on, then off again within a second.
		Assert.True(Get<LaserGate>("LaserDeactivated").activated);
		Assert.False(Get<LaserGate>("LaserTriggered").activated);
		Assert.True(WaitFor(() => Get<LaserGate>("LaserTriggered").activated));
		Assert.True(WaitFor(() => !Get<LaserGate>("LaserTriggered").activated, 1));
	}

	[Fact]
	public void WaterRoomTrapsAndLavaContainersAreFilledAndCarriedOff() {
		PlayReactor(false);
		GameObject crate = GameObject.Find("LavaContainer(Clone)");
		// The pump turns on once the first crate arrives: the crate is still partly empty, its
		// follower is stopped and it sits between x 39.9 and 40. The pump turns off when the crate
		// is full.
		Assert.True(WaitFor(() => Get<LavaPump>("LavaPump").isOn));
		Assert.True(crate.GetComponent<LavaContainer>().amount < 1);
		Assert.False(crate.GetComponent<WaypointFollower>().enabled);
		Assert.InRange(crate.transform.position.x, 39.9f, 40);
		Assert.True(WaitFor(() => !Get<LavaPump>("LavaPump").isOn));
		Assert.Equal(1, crate.GetComponent<LavaContainer>().amount);
		float x = 0;
		// The last x seen before the crate is destroyed must round to 50, where it is carried off.
		Assert.True(WaitFor(() => { if (crate) x = crate.transform.position.x; return !crate; }));
		Assert.Equal(50, x, 0);

		// Setting the trigger by hand: within 2 s the gate drops to local zero and the water rises
		// to 1. Four seconds later it is down to 0.2, and one second after that the gate is raised
		// to (0, 3, 0).
		Get<WaterRoom>("WaterRoom").trigger = true;
		Wait(2);
		Assert.Equal(Vector3.zero, Obj("WaterGateA").transform.Find("Gate").localPosition);
		Assert.Equal(1, Get<RisingWater>("Water").amount);
		Wait(4);
		Assert.Equal(0.2f, Get<RisingWater>("Water").amount);
		Wait(1);
		Assert.Equal(new Vector3(0, 3, 0), Obj("WaterGateA").transform.Find("Gate").localPosition);
		// The lava texture's main offset scrolls over time, past 0.5 by the end.
		Assert.True(Get<Renderer>("Lava").material.offsets["_MainTex"].x > 0.5f);
	}

	[Fact]
	public void MovingPartsFollowWaypointsSpawnAndTurn() {
		PlayReactor(false);
		Vector3 platform = Obj("MovingPlatform").transform.position;
		float spin = Get<Rigidbody2D>("Spinner").rotation;
		Quaternion roll = Obj("Roller").transform.rotation;
		Wait(1);
		Assert.NotEqual(platform.x, Obj("MovingPlatform").transform.position.x, 1);
		// With precision 0 the spinner must turn a whole 90 degrees in one second, while the
		// roller only has to turn at all.
		Assert.Equal(spin + 90, Get<Rigidbody2D>("Spinner").rotation, 0);
		Assert.NotEqual(roll.eulerAngles.z, Obj("Roller").transform.rotation.eulerAngles.z, 0);
		GameObject first = GameObject.Find("LavaContainer(Clone)");
		GameObject stop = new GameObject("Stop");
		stop.transform.position = first.transform.position + new Vector3(0, -2, 0);
		stop.transform.parent = new GameObject("Route").transform;
		// The first crate gets a new route with a single waypoint 2 units below it, and after a
		// second it must be at y -12.
		first.GetComponent<WaypointFollower>().AddNewWayPointList(stop.transform.parent);
		Wait(1);
		Assert.Equal(-12, first.transform.position.y, 0);
		// The power container moves back and forth, past x 44.5 and then below 30.5, within 4 s
		// each way.
		Assert.True(WaitFor(() => Obj("PowerContainer").transform.position.x > 44.5f, 4));
		Assert.True(WaitFor(() => Obj("PowerContainer").transform.position.x < 30.5f, 4));
		Wait(5);
		// Within 5 more seconds another crate must have spawned besides the rerouted one.
		Assert.Contains(GameObject.FindGameObjectsWithTag("CrateBottom"), c => c != first);
	}

	[Fact]
	public void TutorialStepsThroughItsMessagesToVictory() {
		Menu();
		Input.Press(Right);
		// The right half is held before the tutorial loads. The first message must show and no
		// goal has been reached yet.
		Click("BtnTutorial");
		Text text = null;
		Assert.True(WaitFor(() => (text = Get<Text>("TutText")) != null && text.text.StartsWith("This is the plasmoid."), 3));
		Assert.Equal(0, Logged("Goal reached!"));
		Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
		Wait(1);
		Assert.True(OnScreen(Y("TutScreen")));
		Click("BtnTutClose");
		Assert.True(WaitFor(() => OnScreen(Y("ControlIndicators")), 2));
		// Each message must appear within 15 s and is closed in turn. At the "Reaching 2" message
		// the first gate shows its Gate child at zero, and after the last message it is raised
		// again.
		foreach (string next in new[] { "This is a goal point.", "Reaching 2", "Reaching all 4", "Progress is saved", "Once you are familiar" }) {
			Assert.True(WaitFor(() => text.text.StartsWith(next), 15));
			if (next == "Reaching 2") Assert.Equal(Vector3.zero, Obj("TutGate1").transform.Find("Gate").localPosition);
			Click("BtnTutClose");
		}
		Assert.Equal(new Vector3(0, 3, 0), Obj("TutGate1").transform.Find("Gate").localPosition);
		Assert.True(WaitFor(() => OnScreen(Y("TutVictory")), 15));
		Assert.False(OnScreen(Y("ControlIndicators")));
	}

	[Fact]
	public void EveryThirdDeathShowsAnAd() {
		PlayReactor(false);
		// Two unheld deaths within 15 s show no ad. The third, by 23 s, shows one, and by then
		// "Requesting ad" has been logged twice.
		Wait(15);
		Assert.Equal(2, Logged("Player Died"));
		Assert.Equal(0, Logged("[ad stand-in]"));
		Wait(8);
		Assert.Equal(3, Logged("Player Died"));
		Assert.Equal(1, Logged("[ad stand-in]"));
		Assert.Equal(2, Logged("Requesting ad"));
	}

	[Fact]
	public void DebugToolsResetPrintAndDrawTheFps() {
		PlayerPrefs.SetInt("Reactor0", 1);
		Engine.LoadScene("MainMenu");
		// With printPref and printInt set, the debug script logs the saved int once. In a level,
		// the FPS script draws a single label, which reads 60 because the engine runs 60 frames
		// per simulated second.
		Get<PrefsDebug>("Persistent").printPref = "Reactor0";
		Get<PrefsDebug>("Persistent").printInt = true;
		Wait(0.1f);
		Assert.Equal(1, Logged("Key:Reactor0, Value: 1"));
		Click("BtnPlay");
		Click("BtnStandard");
		Click("BtnPlayLevel");
		Wait(1.5f);
		Assert.Equal("FPS: 60", GUI.labels.Single().text);

		Restart();
		PlayerPrefs.SetInt("Reactor0", 1);
		Engine.LoadScene("MainMenu");
		Get<PrefsDebug>("Persistent").resetPrefs = true;
		Wait(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("Reactor0"));
	}

	[Fact]
	public void PrototypeBallIsPulledMovedByClicksAndInverted() {
		Engine.LoadScene("Prototype");
		// The ball's velocity after 0.5 s at 30 frames per second must match the value after 0.5 s
		// at the default rate to two decimals, so the pull doesn't depend on the frame rate.
		for (int i = 0; i < 15; i++) Engine.Step(1f / 30);
		float at30Fps = Get<Rigidbody2D>("PrototypeBall").velocity.x;
		Restart();
		Engine.LoadScene("Prototype");
		Wait(0.5f);
		Assert.True(Get<Rigidbody2D>("PrototypeBall").velocity.x > 0);
		Assert.Equal(at30Fps, Get<Rigidbody2D>("PrototypeBall").velocity.x, 2);
		// A left click moves the ball to the clicked point, which must end within 0.3 of (0, 3.7).
		// A right click inverts the pull to -20.
		Input.ClickMouse(0, new Vector2(960, 740));
		Wait(0.02f);
		Assert.InRange(Vector3.Distance(new Vector3(0, 3.7f, 0), Obj("PrototypeBall").transform.position), 0, 0.3f);
		Input.ClickMouse(1, Vector2.zero);
		Wait(0.02f);
		Assert.Equal(-20, Get<MagnetPrototype>("PrototypeBall").strength);
	}
}
