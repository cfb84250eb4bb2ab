/*
 * Pins down the exact rules behind the jobs by calling script methods directly and reading
 * PlayerPrefs and logs. The checks cover goal counting, saved goals, the last level, ability
 * bounds, graphics levels, ad counting, cooldowns, gate toggling, amount limits and the neutrino
 * and blast abilities. Each test starts on a fresh engine, and Manager finds the level's
 * LevelManager on every call.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest {
	static LevelManager Manager { get { return Get<LevelManager>("LevelManager"); } }

	[Fact]
	public void LevelManagerUnlocksAtExactlyTwoGoalsAndCompletesAtFour() {
		PlayReactor(false);
		// The unlock fires only when the count reaches exactly two. Plant is set to 0 after the
		// second goal, and the third goal must not set it again. The fourth unlocks Accelerator
		// and ability1 and logs the completion once.
		Manager.CompleteGoal(0);
		Assert.Equal(0, PlayerPrefs.GetInt("Plant"));
		Manager.CompleteGoal(1);
		Assert.Equal(1, PlayerPrefs.GetInt("Plant"));
		PlayerPrefs.SetInt("Plant", 0);
		Manager.CompleteGoal(2);
		Assert.Equal(0, PlayerPrefs.GetInt("Plant"));
		Assert.Equal(0, PlayerPrefs.GetInt("Accelerator"));
		Manager.CompleteGoal(3);
		Assert.Equal(1, PlayerPrefs.GetInt("Accelerator"));
		Assert.Equal(1, PlayerPrefs.GetInt("ability1"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("Reactor_percent"));
		Assert.Equal(1, Logged("Level Complete."));
	}

	[Fact]
	public void SavedGoalsAreMarkedBeforeStartAndCountTowardTheLevel() {
		// Goals 0 and 2 saved means the spawn already starts at NewSpawnPoint. Goal 1 makes three
		// of four, 0.75, which skips past two, so Plant stays locked.
		PlayerPrefs.SetInt("Reactor0", 1);
		PlayerPrefs.SetInt("Reactor2", 1);
		PlayReactor(false);
		Assert.Equal(Obj("NewSpawnPoint").transform.position, Obj("LevelManager").transform.position);
		Manager.CompleteGoal(1);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("Reactor_percent"));
		Assert.Equal(0, PlayerPrefs.GetInt("Plant"));
	}

	[Fact]
	public void LastLevelUnlocksNothingAndNextLevelGoesToTheMenu() {
		Menu();
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Disposal");
		Wait(1);
		// On the last level, all four goals must save four goal keys besides the percent key and
		// unlock no ability. Next Level then returns to the main menu.
		for (int goal = 0; goal < 4; goal++) Manager.CompleteGoal(goal);
		Assert.DoesNotContain(PlayerPrefs.All, p => p.Key.StartsWith("ability"));
		Assert.Equal(4, Enumerable.Count(PlayerPrefs.All, p => p.Key.StartsWith("Disposal") && p.Key != "Disposal_percent"));
		Assert.True(WaitFor(() => OnScreen(Y("VictoryMenu"))));
		Click("BtnNextLevel");
		Wait(0.5f);
		Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LevelSetupKeepsAbilitiesInBoundsAndKeysGoalsBySceneName() {
		Menu();
		LevelSetup setup = Get<LevelSetup>("Persistent");
		// Both out-of-range choices are ignored: AbilityIdx stays 0 and nothing is saved, so the
		// default of -1 comes back.
		setup.SetPlayerAbility(-1);
		setup.SetPlayerAbility(5);
		Assert.Equal(0, setup.AbilityIdx);
		Assert.Equal(-1, PlayerPrefs.GetInt("playerAbility", -1));
		Assert.Null(setup.GetPlayerPrefab(-1));
		Assert.Null(setup.GetPlayerPrefab(5));
		Assert.True(setup.IsAbilityUnlocked(0));
		Assert.False(setup.IsAbilityUnlocked(2));
		PlayerPrefs.SetInt("ability2", 1);
		Assert.True(setup.IsAbilityUnlocked(2));
		// Goal keys are built from the active scene's name, so in the menu goal 3 is saved as
		// MainMenu3.
		setup.SetGoalStatus(3, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("MainMenu3"));
	}

	[Fact]
	public void BallChosenOnASecondMenuVisitIsTheOneSpawned() {
		PlayerPrefs.SetInt("ability1", 1);
		PlayReactor(false);
		// Here the ability is chosen on a second menu visit, after a level has already been
		// played. The next level must still spawn that ball.
		Click("BtnRespawn");
		Click("BtnMainMenu");
		Wait(0.5f);
		Click("BtnAbilities");
		Click("BtnBall1");
		Click("BtnLock");
		Click("BtnBack");
		Click("BtnPlay");
		Click("BtnStandard");
		Click("BtnPlayLevel");
		Wait(0.5f);
		Assert.NotNull(Player.GetComponent<BlastAbility>());
	}

	[Fact]
	public void SettingsFallBackToMediumAndIgnoreLevelsOutOfRange() {
		Menu();
		Click("BtnSettings");
		// The QualitySettings stub starts at 2, so reading 1 here means the menu applied Medium
		// without any saved value. Level 7 is saved but not applied.
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Get<SettingsMenu>("SettingsPanel").SetGraphicsLevel(7);
		Assert.Equal(7, PlayerPrefs.GetInt("gfxlvl"));
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.False(Get<Button>("BtnMedium").interactable);

		Restart();
		// A saved level of 5 is applied as it stands, and since no button matches it, all three
		// buttons stay enabled.
		PlayerPrefs.SetInt("gfxlvl", 5);
		Menu();
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Assert.True(new[] { "BtnLow", "BtnMedium", "BtnHigh" }.All(b => Get<Button>(b).interactable));
	}

	[Fact]
	public void AdsCountDeathsFromZeroAfterEachAd() {
		Menu();
		AdManager ads = Get<AdManager>("Persistent");
		// Deaths 1 to 3 give the first ad and the count then starts again from zero. Deaths 4 and
		// 5 give nothing, and death 6 is the third since the ad, so it gives the second.
		for (int death = 0; death < 5; death++) ads.PlayerDied();
		Wait(1.1f);
		Assert.Equal(1, Logged("[ad stand-in]"));
		ads.PlayerDied();
		Wait(1.1f);
		Assert.Equal(2, Logged("[ad stand-in]"));
		Assert.Equal(3, Logged("Requesting ad"));
	}

	[Fact]
	public void PowerPointHoldsOneBallAndRespawnsItAfterItsCooldown() {
		PlayReactor(false);
		PowerPoint point = Get<PowerPoint>("BoostPoint");
		int BoostBalls() { return GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "BoostBall(Clone)" && g.transform.position.x < 20); }
		int balls = BoostBalls();
		// Activating a point that is already active must not spawn another ball. After a
		// Deactivate the cooldown ends between 4.9 and 5.1 s, bringing back one ball and a
		// brighter indicator.
		point.Activate();
		Assert.Equal(balls, BoostBalls());
		Material indicator = Obj("BoostPoint").transform.Find("PowerPointBase").GetComponent<Renderer>().material;
		point.Deactivate();
		Wait(4.9f);
		Assert.False(point.IsActivated);
		float dim = indicator.GetColor("_EmissionColor").r;
		Assert.True(dim < 0.05f);
		Wait(0.2f);
		Assert.True(point.IsActivated);
		Assert.Equal(balls + 1, BoostBalls());
		Wait(0.5f);
		Assert.True(indicator.GetColor("_EmissionColor").r > dim);
	}

	[Fact]
	public void GateWayToggleClosesAnOpenGateAndOpensAClosedOne() {
		PlayReactor(false);
		Transform gate = Obj("Gate1").transform.Find("Gate");
		// Each toggle flips the gate and clears the flag: the first moves the Gate child to zero,
		// the second raises it to (0, 3, 0).
		Get<GateWay>("Gate1").toggle = true;
		Wait(1.1f);
		Assert.Equal(Vector3.zero, gate.localPosition);
		Get<GateWay>("Gate1").toggle = true;
		Wait(1.1f);
		Assert.Equal(new Vector3(0, 3, 0), gate.localPosition);
		Assert.False(Get<GateWay>("Gate1").toggle);
	}

	[Fact]
	public void ContainersAndWaterKeepTheirAmountsInBounds() {
		PlayReactor(false);
		LavaContainer crate = GameObject.Find("LavaContainer(Clone)").GetComponent<LavaContainer>();
		// 0.7 plus 0.7 is held at 1. Subtracting 2 from 1 gives -1, the lower bound, and an empty
		// crate disables its lava collider.
		crate.AddAmount(0.7f);
		crate.AddAmount(0.7f);
		Assert.Equal(1, crate.amount);
		crate.AddAmount(-2);
		Wait(0.05f);
		Assert.Equal(-1, crate.amount);
		Assert.False(crate.Lava.GetComponent<BoxCollider2D>().enabled);

		RisingWater water = Get<RisingWater>("Water");
		// Amounts beyond the range are clamped to maxAmount or minAmount. At maxAmount the water
		// sits halfway between bottomHeight and topHeight.
		water.SetAmount(5);
		Assert.Equal(water.maxAmount, water.amount);
		Assert.Equal(water.bottomHeight + (water.topHeight - water.bottomHeight) / 2, water.transform.position.y, 3);
		water.SetAmount(-1);
		Assert.Equal(water.minAmount, water.amount);
	}

	[Fact]
	public void NeutrinoDiesForRealWithoutAFullHistoryOrFromTheRespawnMenu() {
		PlayerPrefs.SetInt("ability4", 1);
		PlayerPrefs.SetInt("playerAbility", 4);
		PlayReactor(false);
		// Killed right after it spawns, the neutrino has no full history to rewind, so it dies for
		// real. After respawning, KillPlayer(true), the respawn-menu path, also dies for real.
		Player.GetComponent<BallManager>().KillPlayer();
		Wait(0.05f);
		Assert.Equal(1, Logged("Player Died"));
		Assert.True(WaitFor(() => Player, 10));
		Wait(1.5f);
		Player.GetComponent<BallManager>().KillPlayer(true);
		Wait(0.05f);
		Assert.Equal(2, Logged("Player Died"));
	}

	[Fact]
	public void BlastIsUsedOncePerLandingAndReturnsOnTheNext() {
		PlayerPrefs.SetInt("ability1", 1);
		PlayerPrefs.SetInt("playerAbility", 1);
		// After landing and releasing, the first blast leaves exactly one BoostEffect. A fresh
		// hold and landing must allow a second blast.
		PlayReactor();
		Wait(0.3f);
		Input.Release();
		Wait(0.05f);
		Tap(Left);
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "BoostEffect(Clone)");
		Input.Press(Right);
		Wait(0.3f);
		Input.Release();
		Wait(0.05f);
		Tap(Left);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "BoostEffect(Clone)"));
	}

	[Fact]
	public void OutsideDebugBuildsNoFpsIsDrawnButTheResetStillWorks() {
		// In a non-debug build the prefs reset still runs, after which PrefsDebug disables itself.
		// The FPS script on LevelManager is disabled and draws no label.
		Engine.IsDebugBuild = false;
		PlayerPrefs.SetInt("Reactor0", 1);
		Engine.LoadScene("MainMenu");
		Get<PrefsDebug>("Persistent").resetPrefs = true;
		Wait(0.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("Reactor0"));
		Assert.False(Get<PrefsDebug>("Persistent").enabled);
		Click("BtnPlay");
		Click("BtnStandard");
		Click("BtnPlayLevel");
		Wait(1.5f);
		Assert.False(Get<MobileUtilsScript>("LevelManager").enabled);
		Assert.Empty(GUI.labels);
	}
}
