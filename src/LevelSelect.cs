using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;

/// <summary>
/// Shows the card under the scroll snap and loads or restarts its level.
/// </summary>
public class LevelSelect : MonoBehaviour {

    public HorizontalScrollSnap lvlScrollView;
    public Text lvlTitle;
    public Text lvlDescription;
    public ProgressBar progress;
    public Button playButton;
    public Button restartButton;

    public Menu thisMenu;

    private AudioManager sound;

    private string curLevel = "Reactor";
	
	// Use this for initialization
	void Start () {
        // Runs before the sound is fetched, and needs the scroll snap's child list filled.
        UpdateLevelScrollView(0);

        sound = GameObject.FindWithTag("Persistent").GetComponent<AudioManager>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void LevelScrolled(int level) {
        UpdateLevelScrollView(level);
    }

    private void UpdateLevelScrollView(int lvl) {
        LevelCard card = lvlScrollView.ChildObjects[lvl].GetComponent<LevelCard>();

        if (card.locked) {
            playButton.interactable = false;
            restartButton.interactable = false;
            lvlTitle.text = "???";
            lvlDescription.text = card.lockedDescription;

            // A locked card still becomes curLevel, but Play and Restart are disabled.
            curLevel = card.lvlName;
        }
        else {
            restartButton.interactable = true;
            lvlTitle.text = card.lvlName;
            lvlDescription.text = card.description;

            curLevel = card.lvlName;

            // A level stored at exactly 1 can only be restarted, not played.
            if(PlayerPrefs.GetFloat(card.lvlName + "_percent", 0) == 1f) {
                playButton.interactable = false;
            }
            else {
                playButton.interactable = true;
            }
        }
    }

    /// <summary>
    /// Called whenever a player hits the "Play" button, loads the level selected
    /// </summary>
    public void LoadLevel() {
        sound.PlayButtonClick();
        thisMenu.TransitionLeft();
        // GameObject.Find ignores inactive objects, so both buttons must be active when a load
        // starts.
        GameObject.Find("BtnBack").SetActive(false);
        GameObject.Find("BtnExit").SetActive(false);
        StartCoroutine(LoadNewScene(curLevel));
    }

    public void LoadLevel(string lvlName, Menu menuToMove) {
        menuToMove.TransitionLeft();
        GameObject.Find("BtnBack").SetActive(false);
        GameObject.Find("BtnExit").SetActive(false);
        StartCoroutine(LoadNewScene(lvlName));
    }

    /// <summary>
    /// Called when restart is pressed, resets progress and begins loading new scene.
    /// </summary>
    public void RestartLevel() {
        // Clears the keys curLevel plus "0" through "3".
        for(int i = 0; i < 4; i++) {
            PlayerPrefs.SetInt(curLevel + i, 0);
        }

        PlayerPrefs.SetInt(curLevel + "_percent", 0);
        // LoadLevel plays the click, so Restart needs no sound of its own.
        LoadLevel();
    }

    /// <summary>
    /// Loads a level, but first it displays a progress bar.
    /// </summary>
    /// <param name="sceneName">The name of the scene to load</param>
    IEnumerator LoadNewScene(string sceneName) {
        // The quarter-second wait lets the menu slide begin before the bar appears.
        yield return new WaitForSeconds(0.25f);
        progress.gameObject.SetActive(true);
        progress.SetValue(0);

        // The Application loads the Scene in the background as the current Scene runs.
        // This is particularly good for creating loading screens.
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        
        while(!async.isDone) {
            progress.SetValue(async.progress);
            yield return null;
        }
    }
}
