/*
 * Runs the in-level overlays. Escape toggles a pause menu that slides in over a background fade,
 * and ShowVictoryMenu brings in a separate victory menu. Button callbacks respawn the player, go
 * to the next unlocked level, or return to the main menu. Scene changes run through the
 * LoadNewScene coroutine, which feeds load progress to a ProgressBar. Two flags gate the Escape
 * handling: showingMenu tracks the pause menu, and showingSomething tracks whether any overlay is
 * up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameUI : MonoBehaviour {

    public ProgressBar progressBar;
    public Menu menu;
    public BlackScreen blackScreen;
    public Menu victoryMenu;

    private bool showingSomething = false;
    private bool showingMenu = false;

    private AudioManager sound;
	
	void Start () {
        sound = GameObject.FindWithTag("Persistent").GetComponent<AudioManager>();
        
        // Both menus are activated here so their own Start runs and places them at their starting
        // positions.
        menu.gameObject.SetActive(true);
        victoryMenu.gameObject.SetActive(true);
    }
	
	void Update () {
        UpdateControls();
    }

    private void UpdateControls() {
        if (Input.GetKeyDown("escape")) {
            // Escape acts only when nothing is shown or when the pause menu itself is showing, so
            // the same key both opens and closes it.
            if (!showingSomething || showingMenu) {
                showingSomething = true;

                if (!showingMenu) {
                    ShowMenu();
                }
                else {
                    HideMenu();
                }


            }
            
        }
    }

    private void DisablePlayer() {
        GameObject player;
        // The assignment inside the condition uses Unity's object-to-bool test, so nothing happens
        // when no Player-tagged object exists.
        if (player = GameObject.FindWithTag("Player")) {
            player.GetComponent<InputController>().enabled = false;
        }
    }

    private void EnablePlayer() {
        GameObject player;
        if (player = GameObject.FindWithTag("Player")) {
            player.GetComponent<InputController>().enabled = true;
        }
    }

    private void ShowMenu() {
        showingMenu = true;

        menu.TransitionIn();

        //Make background black
        blackScreen.FadeIn(0, 0.5f);
    }

    public void HideMenu() {
        showingSomething = false;
        showingMenu = false;

        // Hiding slides the menu up off screen rather than deactivating it.
        menu.TransitionUp();

        //Make background normal
        blackScreen.FadeOut(0.5f, 1);
    }

    public void ShowVictoryMenu() {
        showingSomething = true;

        // HideMenu clears both flags, so it is the disabling of this component below that stops
        // further Escape handling.
        HideMenu();

        victoryMenu.TransitionIn();

        blackScreen.FadeIn(0, 0.5f);

        // With the component disabled, Update no longer runs and the pause menu cannot open over
        // the victory screen.
        this.enabled = false;
    }

    private void HideVictoryMenu() {
        victoryMenu.TransitionUp();
        blackScreen.FadeOut(0.5f, 1);
    }

    /// <summary>
    /// Resets the player.
    /// </summary>
    public void Respawn() {
        sound.PlayButtonClick();
        GameObject player;
        // The menu is hidden only when a player was found and killed.
        if (player = GameObject.FindWithTag("Player")) {
            player.GetComponent<BallManager>().KillPlayer(true);
            HideMenu();
        }
    }

    /// <summary>
    /// Loads the next unlocked level, or the main menu if there is none.
    /// </summary>
    public void NextLevel() {
        // Reads the level name from the object named "LevelManager"; an empty name falls back to
        // "MainMenu".
        string level = GameObject.Find("LevelManager").GetComponent<LevelManager>().nextLevelUnlocked;
        HideVictoryMenu();
        blackScreen.FadeIn(0.5f, 1);
        if (level.Equals(string.Empty))
            level = "MainMenu";

        StartCoroutine(LoadNewScene(level));
    }

    /// <summary>
    /// Returns to the main menu.
    /// </summary>
    public void ReturnToMain() {
        sound.PlayButtonClick();
        menu.TransitionUp();
        victoryMenu.TransitionUp();
        // The player is destroyed before the load starts.
        Destroy(GameObject.FindWithTag("Player"));
        blackScreen.FadeIn(0.5f, 1);
        StartCoroutine(LoadNewScene("MainMenu"));
    }

    /// <summary>
    /// Loads a new scene, but first displays a progress bar.
    /// </summary>
    IEnumerator LoadNewScene(string sceneName) {
        // A short delay comes first, then the bar starts at 0 and tracks AsyncOperation.progress,
        // which lies between 0 and 1, each frame until the load is done.
        yield return new WaitForSeconds(0.25f);
        progressBar.gameObject.SetActive(true);
        progressBar.SetValue(0);
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);

        while (!async.isDone) {
            progressBar.SetValue(async.progress);
            yield return null;
        }
    }
}
