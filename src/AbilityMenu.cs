/*
 * Lets the player browse plasmoids by index, showing a live preview and description for unlocked
 * ones and a locked message otherwise, and commit one as the active ability. Start fetches
 * LevelSetup and AudioManager from the object tagged "Persistent", so SetupButtons and SelectIndex
 * need Start to have run first. SetupButtons clears the selection and rebuilds the preview.
 * SelectIndex swaps the preview held in displayGO. LockChoice writes selectedIndex back to
 * LevelSetup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;

public class AbilityMenu : MonoBehaviour {

    /// <summary>
    /// -1 means nothing is selected; SelectIndex returns early when asked for the index it already
    /// holds.
    /// </summary>
    public int selectedIndex = -1;

    public Text txtDescription;

    public Transform displaySpawnPoint;

    public GameObject platform;

    public Button btnLockChoice;

    private LevelSetup lvlSetup;

    private AudioManager sound;

    /// <summary>
    /// The current preview instance; SelectIndex and HidePlatform destroy it before it is replaced
    /// or hidden.
    /// </summary>
    private GameObject displayGO;

    // Use this for initialization
    void Start () {
        lvlSetup = GameObject.FindWithTag("Persistent").GetComponent<LevelSetup>();
        sound = GameObject.FindWithTag("Persistent").GetComponent<AudioManager>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetupButtons() {
        // Forcing -1 makes the SelectIndex call below rebuild the preview even when the stored
        // ability equals the last selection.
        selectedIndex = -1;
        SelectIndex(lvlSetup.AbilityIdx);
        ShowPlatform();
    }

    /// <summary>
    /// Switches which ball player will see selected in the ability menu
    /// </summary>
    /// <param name="idx">Index of the selected ball</param>
    public void SelectIndex(int idx) {
        // The click plays even when the same index is chosen again and nothing else changes.
        sound.PlayButtonClick();
        if (idx == selectedIndex)
            return;

        if (!lvlSetup.IsAbilityUnlocked(idx)) {
            if(Debug.isDebugBuild)
                Debug.Log("Plasmoid locked.");

            // A locked entry cannot be committed, but selectedIndex still moves to it, so pressing
            // the same locked entry again returns early.
            btnLockChoice.interactable = false;
            txtDescription.text = "Complete more challenges to unlock this plasmoid.";

            if(displayGO)
                Destroy(displayGO);

            selectedIndex = idx;
            return;
        }

        // The lock button is disabled when the previewed ability is already the active one.
        if(idx == lvlSetup.AbilityIdx)
            btnLockChoice.interactable = false;
        else
            btnLockChoice.interactable = true;

        selectedIndex = idx;

        if(displayGO)
            Destroy(displayGO);

        CreateDisplay();
    }

    public void CreateDisplay() {
        // Relies on selectedIndex already pointing at an unlocked entry; the description text is
        // read from the prefab's BallManager.
        GameObject player = lvlSetup.GetPlayerPrefab(selectedIndex);

        txtDescription.text = player.GetComponent<BallManager>().description;

        displayGO = Instantiate(player, displaySpawnPoint.position, Quaternion.identity);

        // The preview has its magnet turned on, but InputController and CameraProto are switched
        // off so it ignores input.
        displayGO.GetComponent<Magnetism4>().Activated = true;
        displayGO.GetComponent<InputController>().enabled = false;
        displayGO.GetComponent<CameraProto>().enabled = false;
    }

    public void ShowPlatform() {
        platform.SetActive(true);
    }

    public void HidePlatform() {
        platform.SetActive(false);
        // Hiding the platform also removes the preview, so the next SetupButtons starts with none.
        if(displayGO)
            Destroy(displayGO);
    }

    public void LockChoice() {
        sound.PlayButtonClick();
        lvlSetup.SetPlayerAbility(selectedIndex);
        // The button is disabled because the selection is now the active ability, matching the
        // check in SelectIndex.
        btnLockChoice.interactable = false;
    }
}
