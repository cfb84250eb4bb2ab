/*
 * Sets each level card's state in Awake from PlayerPrefs, before LevelSelect reads its fields. A
 * positive integer stored under lvlName unlocks the card. A locked card is visually greyed out. An
 * unlocked card still showing the placeholder description "p" gets its completion percentage
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelCard : MonoBehaviour {

    public string lvlName = "No Name";
    public string description = "p";
    public string sceneName = "None";
    public string lockedDescription = "Locked";
    public bool locked = true;

    void Awake() {
        //Check to see if you've beaten this level
        if (PlayerPrefs.GetInt(lvlName, 0) > 0) {
            if(Debug.isDebugBuild)
                Debug.Log("Level " + lvlName + " is complete. Unlocking card.");
            // A stored completion unlocks the card even if the inspector marked it locked. A card
            // unlocked in the inspector stays unlocked without any stored value.
            locked = false;
        }

        if (locked) {
            SetLocked();
        }
        else {
            // "p" marks a card with no custom text; for example, a stored 0.5 gives "50%
            // Complete".
            if(description.Equals("p")) {
                float percent = PlayerPrefs.GetFloat(lvlName + "_percent", 0);
                description = (percent * 100).ToString() + "% Complete";
            }
        }
    }

    private void SetLocked() {
        locked = true;
        // Expects the first child to contain children named "Lock" and "Border". The lock is
        // shown, the card image is made fully transparent, and the border's centre is filled.
        transform.GetChild(0).FindChild("Lock").gameObject.SetActive(true);
        transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 0);
        transform.GetChild(0).FindChild("Border").GetComponent<Image>().fillCenter = true;
    }
	
	// Update is called once per frame
	void Update () {
    }
}
