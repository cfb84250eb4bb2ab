/*
 * Runs a level. It spawns the player at this object's position, tracks goal flags, saves unlocks
 * to PlayerPrefs, and after a goal or a death pans the camera back to the spawn point before
 * respawning. When the completed count reaches goalsToComplete, it shows the victory menu instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {
	public GameObject playerPrefab;
	private GameObject player;

	public string nextLevelUnlocked = "Plant";
	public string nextChallengeUnlocked = "Accelerator";
	public int nextPlasmoidUnlocked = -1; //-1 = none


	public int goalsToComplete = 4;
	public int goalsToUnlock = 2;
	private bool[] goals;

	private GameObject persistent;
	private AudioManager sound;

	private float panDuration = 2.5f;
	private Vector2 deathPos = Vector2.zero;
	
	/// <summary>
	/// Creates the array lazily so goals can be marked before Start runs.
	/// </summary>
	public void MarkGoal(int num, bool val) {
		if(goals == null) {
			InitGoalArray();
		}
		goals[num] = val;
	}

	/// <summary>
	/// There are always four slots, whatever goalsToComplete is, so valid goal indices are 0 to 3.
	/// </summary>
	private void InitGoalArray() {
		goals = new bool[4];
		for(int i=0;i<4;++i) {
			goals[i] = false;
		}
	}
	
	private void Start () {
		if(goals == null) {
			InitGoalArray();
		}
		// MobileUtilsScript stays active only in debug builds.
		if(!Debug.isDebugBuild) GetComponent<MobileUtilsScript>().enabled = false;

		persistent = GameObject.FindGameObjectWithTag("Persistent");
		sound = persistent.GetComponent<AudioManager>();
		RespawnPlayer();
	}
	
	void Update () {
	
	}

	public void SetGoalComplete(int num) {
		if(goals == null) {
			InitGoalArray();
		}
		goals[num] = true;
	}

	/// <summary>
	/// Unlike MarkGoal, this does not create the array, so it relies on Start or an earlier mark
	/// having done so.
	/// </summary>
	public void CompleteGoal(int num) {
		goals[num] = true;
		if(persistent) {
			persistent.GetComponent<LevelSetup>().SetGoalStatus(num, 1);
		}
		int goalsComplete = 0;
		// Goals preset by MarkGoal or SetGoalComplete count as well. For example, 3 true flags
		// with goalsToComplete 4 report 0.75.
		foreach(bool goal in goals) {
			if(goal) {
				++goalsComplete;
			}
		}
		if(persistent) {
			persistent.GetComponent<LevelSetup>().SetGoalPercent((float)goalsComplete / goalsToComplete);
		}
		// The equality test unlocks the next level only on the completion that reaches
		// goalsToUnlock.
		if(goalsComplete == goalsToUnlock) {
			UnlockNextLevel();
		}
		Destroy(player);
		if(goalsComplete == goalsToComplete) {
			LevelComplete();
		} else {
			// The camera position becomes the start of the pan.
			deathPos = Camera.main.transform.position;
			StartCoroutine(PanCameraToStartAndSpawn(4f, panDuration));
		}
	}

	private IEnumerator PanCameraToStartAndSpawn(float delay, float duration) {
		yield return new WaitForSeconds(delay);
		// The pan ends within half a unit in x and y; z is kept.
		while(Vector2.Distance(Camera.main.transform.position, transform.position) > .5f) {
			Vector3 targPos = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
			// The distance is measured from the fixed deathPos, so the speed stays constant and
			// the pan takes about duration seconds. For example, 10 units over 2.5 seconds moves
			// at 4 units per second.
			float dist = Vector2.Distance(targPos, deathPos);
			float speed = dist / duration;
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, targPos, Time.deltaTime * speed);
			yield return null;
		}
		sound.PlayerRespawn();
		GameObject effect = Instantiate(playerPrefab.GetComponent<BallManager>().spawnEffect, transform.position, Quaternion.identity);
		Destroy(effect, 4f);
		StartCoroutine(RespawnPlayerDelayed(1.5f));
	}

	/// <summary>
	/// An empty name means there is nothing to unlock; otherwise the flag is stored under the
	/// level's name.
	/// </summary>
	private void UnlockNextLevel() {
		if(nextLevelUnlocked.Equals(string.Empty)) return;
		PlayerPrefs.SetInt(nextLevelUnlocked, 1);
		if(Debug.isDebugBuild) {
			Debug.Log("Next Level Unlocked.");
		}
	}

	private void UnlockChallenge() {
		if(nextChallengeUnlocked.Equals(string.Empty)) return;
		PlayerPrefs.SetInt(nextChallengeUnlocked, 1);
	}

	private void UnlockAbility() {
		// Only positive numbers unlock, so 0 is treated like -1.
		if(nextPlasmoidUnlocked > 0) {
			PlayerPrefs.SetInt("ability" + nextPlasmoidUnlocked, 1);
			if(Debug.isDebugBuild) {
				Debug.Log("Unlocking plasmoid " + nextPlasmoidUnlocked);
			}
		}
	}

	private void LevelComplete() {
		UnlockChallenge();
		UnlockAbility();
		StartCoroutine(VictoryScreen(3f));
		if(Debug.isDebugBuild) {
			Debug.Log("Level Complete.");
		}
	}

	/// <summary>
	/// Ads are shown before the victory menu appears.
	/// </summary>
	private IEnumerator VictoryScreen(float delay) {
		yield return new WaitForSeconds(delay);
		persistent.GetComponent<AdManager>().ShowAds();
		GameObject.Find("InGameUI").GetComponent<InGameUI>().ShowVictoryMenu();
	}

	private IEnumerator RespawnPlayerDelayed(float delay) {
		yield return new WaitForSeconds(delay);
		RespawnPlayer();
	}

	/// <summary>
	/// BallManager.KillPlayer calls this; it records the camera position as the start of the pan
	/// back.
	/// </summary>
	public void PlayerDied(float RespawnDelay = 3f, bool showAds = true) {
		if(showAds) {
			persistent.GetComponent<AdManager>().PlayerDied();
		}
		deathPos = Camera.main.transform.position;
		StartCoroutine(PanCameraToStartAndSpawn(RespawnDelay, panDuration));
	}

	public void RespawnPlayer() {
		// Removing any existing player keeps only one ball in the scene.
		if(player != null) {
			Destroy(player);
		}
		player = Instantiate(playerPrefab, transform.position, Quaternion.identity);
	}
}
