using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSetup : MonoBehaviour {



	// Use this for initialization
	void Start () {
		

		SceneManager.sceneLoaded += OnLevelLoaded;
		// Runs the handler once for the first scene, since it loaded before the subscription.
		OnLevelLoaded (SceneManager.GetSceneAt (0), 0);
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnLevelLoaded(Scene scene, LoadSceneMode mode) {

		if (scene.buildIndex == 0) {
			SetupMenu ();
		}
	}

	void SetupMenu() {
		
	}

}
