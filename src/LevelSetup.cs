/*
 * Holds the selected player prefab and loads each level's goal progress. Start plays the menu
 * track, loads the saved ability index and subscribes to sceneLoaded. For any scene other than
 * build index 0, it plays the game track, restores goals whose saved status is positive, fades out
 * BlackScreen if it exists, and gives the prefab to the LevelManager. Index 0 gets the menu track.
 * Goal status is stored in PlayerPrefs under the scene name followed by the goal number.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSetup : MonoBehaviour {

	public GameObject playerPrefab;

	AudioManager sound;

	public GameObject[] playerPrefList;

	public GameObject GetPlayerPrefab(int idx) {
		// Valid indices run from 0 to Length-1; any other index returns null instead of throwing.
		if (idx < 0 || idx > playerPrefList.Length - 1) {
			return null;
		}
		return playerPrefList [idx];
	}

	int abilityIdx = 0;
	public int AbilityIdx {
		get {
			return abilityIdx;
		}
	}

	// Use this for initialization
	void Start () {

		sound = GetComponent<AudioManager> ();
		sound.PlayMenuTrack ();

		LoadPlayerPrefab ();

		SceneManager.sceneLoaded += OnLevelLoaded;
		
	}

	// Update is called once per frame
	void Update () {

	}

	public bool IsAbilityUnlocked(int idx) {

		// Ability 0 is always unlocked; any other ability needs a positive pref such as
		// "ability2".
		if (idx == 0)
			return true;

		return (PlayerPrefs.GetInt ("ability" + idx, 0) > 0);

	}

	void LoadPlayerPrefab() {

		int idx = PlayerPrefs.GetInt ("playerAbility", 0);

		playerPrefab = playerPrefList [idx];

		abilityIdx = idx;


	}

	public void SetPlayerAbility(int idx) {

		// An out-of-range index is ignored, so the current prefab and the saved pref stay as they
		// were.
		if (idx < 0 || idx > playerPrefList.Length - 1)
			return;

		playerPrefab = playerPrefList [idx];
		PlayerPrefs.SetInt ("playerAbility", idx);

		abilityIdx = idx;

		if (Debug.isDebugBuild) {
			Debug.Log ("Player ability set to " + idx);
		}

	}

	void OnLevelLoaded(Scene scene, LoadSceneMode mode) {
		if (scene.buildIndex != 0) {
			sound.PlayGameTrack ();
		} else {
			sound.PlayMenuTrack ();
		}
		if (scene.buildIndex != 0) {

			LevelManager manager = GameObject.Find ("LevelManager").GetComponent<LevelManager>();

			GameObject[] goalPoints = GameObject.FindGameObjectsWithTag ("GoalPoint");

			foreach (GameObject goalPoint in goalPoints) {

				GoalPoint goal = goalPoint.GetComponent<GoalPoint> ();
				// For example, goal 2 in a scene named "Forge" reads the key "Forge2"; a missing
				// key reads as 0, which means not complete.
				int goalStatus = LoadGoalStatus (goal.subLevelNumber, scene);
				bool isCompleted = goalStatus > 0;

				if (isCompleted) {

					if (Debug.isDebugBuild) {
						Debug.Log ("Goal is complete.");
					}

					manager.MarkGoal (goal.subLevelNumber, true);
					goal.SetAsCompleted ();


				}

			}



			// Levels without a BlackScreen object skip the fade.
			GameObject fadeObject = GameObject.Find("BlackScreen");
			if (fadeObject) {

				BlackScreen fadeScreen = fadeObject.GetComponent<BlackScreen>();
				fadeScreen.FadeOut (0.0f, 1.0f);
			}

			manager.playerPrefab = playerPrefab;

		}
	}

	int LoadGoalStatus(int num, Scene scene) {

		return PlayerPrefs.GetInt (scene.name + num, 0);
	}

	public void SetGoalStatus(int goalNum, int status) {
		
		if (Debug.isDebugBuild) {
			Debug.Log ("Setting goal status for key: " + SceneManager.GetActiveScene ().name + goalNum + ", to value: " + status);
		}
		// The key uses whichever scene is active when this is called, in the same
		// scene-name-plus-number form that LoadGoalStatus reads.
		PlayerPrefs.SetInt (SceneManager.GetActiveScene ().name + goalNum, status);
	}

	public void SetGoalPercent(float value) {

		if (Debug.isDebugBuild) {
			Debug.Log ("Setting goal percent for key: " + SceneManager.GetActiveScene ().name + "_percent, to value: " + value);
		}
		// Stored under the scene name plus "_percent", for example "Forge_percent".
		PlayerPrefs.SetFloat (SceneManager.GetActiveScene ().name + "_percent", value);
	}

}
