using UnityEngine;

public class PersistentManager : MonoBehaviour {

	static PersistentManager instance = null;

	// Use this for initialization
	void Start () {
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
