/*
 * A debug helper for PlayerPrefs. Start disables it outside debug builds and, if resetPrefs is
 * set, deletes every pref. Setting printInt or printFloat logs the value stored under printPref
 * once and then clears the flag. ResetPrefs sets a fixed list of level keys to 0.
 */
using UnityEngine;

public class PrefsDebug : MonoBehaviour {

	public bool resetPrefs = false;
	public bool printInt = false;
	public bool printFloat = false;
	public string printPref = "";
	// Use this for initialization
	void Start () {

		if (!Debug.isDebugBuild) {
			// Disabling only stops later Updates; Start keeps running, so the resetPrefs check
			// below runs in any build.
			this.enabled = false;
		}

		if (resetPrefs) {
			PlayerPrefs.DeleteAll ();
		}
	}

	// Update is called once per frame
	void Update () {

		if (printInt) {
			printInt = false;
			PrintPrefsInt (printPref);
		}

		if (printFloat) {
			printFloat = false;
			PrintPrefsFloat (printPref);
		}
	}

	void PrintPrefsInt(string name) {
		// A missing key prints -1, so it can be told apart from a stored 0.
		Debug.Log ("Key:" + name + ", Value: " + PlayerPrefs.GetInt (name, -1));
	}

	void PrintPrefsFloat(string name) {
		Debug.Log ("Key:" + name + ", Value: " + PlayerPrefs.GetFloat (name, -1));
	}

	/// <summary>
	/// The keys follow the scheme LevelSetup uses: scene name plus goal number, and scene name plus
	/// "_percent".
	/// </summary>
	void ResetPrefs() {
		Debug.Log ("Resetting player prefs");

		PlayerPrefs.SetInt ("Reactor", 0);
		PlayerPrefs.SetInt ("Reactor0", 0);
		PlayerPrefs.SetInt ("Reactor1", 0);
		PlayerPrefs.SetInt ("Reactor2", 0);
		PlayerPrefs.SetInt ("Reactor3", 0);
		PlayerPrefs.SetInt ("Reactor_percent", 0);

		PlayerPrefs.SetInt ("Plant", 0);
		PlayerPrefs.SetInt ("Plant0", 0);
		PlayerPrefs.SetInt ("Plant1", 0);
		PlayerPrefs.SetInt ("Plant2", 0);
		PlayerPrefs.SetInt ("Plant3", 0);
		PlayerPrefs.SetInt ("Plant_percent", 0);

		PlayerPrefs.SetInt ("Forge", 0);
		PlayerPrefs.SetInt ("Forge0", 0);
		PlayerPrefs.SetInt ("Forge1", 0);
		PlayerPrefs.SetInt ("Forge2", 0);
		PlayerPrefs.SetInt ("Forge3", 0);
		PlayerPrefs.SetInt ("Forge_percent", 0);

		PlayerPrefs.SetInt ("Drainage", 0);
		PlayerPrefs.SetInt ("Drainage0", 0);
		PlayerPrefs.SetInt ("Drainage1", 0);
		PlayerPrefs.SetInt ("Drainage2", 0);
		PlayerPrefs.SetInt ("Drainage3", 0);
		PlayerPrefs.SetInt ("Drainage_percent", 0);

		PlayerPrefs.SetInt ("Disposal", 0);
		PlayerPrefs.SetInt ("Disposal0", 0);
		PlayerPrefs.SetInt ("Disposal1", 0);
		PlayerPrefs.SetInt ("Disposal_percent", 0);

		PlayerPrefs.SetInt ("Accelerator", 0);
		PlayerPrefs.SetInt ("Conveyor", 0);
		PlayerPrefs.SetInt ("Furnace", 0);
		PlayerPrefs.SetInt ("Reservoir", 0);



	}
}
