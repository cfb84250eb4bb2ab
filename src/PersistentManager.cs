using UnityEngine;

public class PersistentManager : MonoBehaviour {

	static PersistentManager instance = null;

	// Runs on load, before any Start, so a second copy goes before its scripts start.
	void Awake () {
		MakePersistent ();
	}

	/// <summary>
	/// Keeps the first instance across scene loads and destroys any later copy.
	/// </summary>
	void MakePersistent() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {

			Destroy (gameObject);
		}
	}

	// Update is called once per frame
	void Update () {

	}
}
