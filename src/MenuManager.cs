using UnityEngine;

/// <summary>
/// Tracks the current menu so Back knows where to return.
/// </summary>
public class MenuManager : MonoBehaviour {

    public float transitionSpeed = 5;

    public Menu mainMenu;
    public Menu lvlSelectStandard;
    public Menu lvlSelectChallenge;
    public Menu gamemode;
    public Menu settingsScreen;
    public Menu abilityScreen;

    private Menu currentMenu;

    private AudioManager sound;

    /// <summary>
    /// Initialize the menu manager.
    /// </summary>
    void Start () {
        // Every menu gets the shared speed, overriding its own value.
        mainMenu.transitionSpeed = transitionSpeed;
        lvlSelectStandard.transitionSpeed = transitionSpeed;
        gamemode.transitionSpeed = transitionSpeed;
        lvlSelectChallenge.transitionSpeed = transitionSpeed;
        settingsScreen.transitionSpeed = transitionSpeed;
        abilityScreen.transitionSpeed = transitionSpeed;

        //Initialize all menus (to fix on-start bug) and set current menu
        mainMenu.gameObject.SetActive(true);
        // Menu.Start only runs on active objects, and it records the on-screen position and places
        // each menu.
        lvlSelectStandard.gameObject.SetActive(true);
        gamemode.gameObject.SetActive(true);
        lvlSelectChallenge.gameObject.SetActive(true);
        settingsScreen.gameObject.SetActive(true);
        abilityScreen.gameObject.SetActive(true);
        currentMenu = mainMenu;

        sound = GameObject.FindWithTag("Persistent").GetComponent<AudioManager>();
    }
	
	/// <summary>
    /// Performs menu exit on esc-key.
    /// </summary>
	void Update ()
    {
	    // Uses the "Cancel" input button, so the same binding as the Back button applies.
	    if(Input.GetButtonDown("Cancel")) {
            Back();
        }
	}

    /// <summary>
    /// Called by the "Play" button.
    /// </summary>
    public void Play() {
        mainMenu.TransitionLeft();
        gamemode.TransitionIn();
        currentMenu = gamemode;
        sound.PlayButtonClick();
    }
    
    /// <summary>
    /// Called at the Game mode select screen.
    /// </summary>
    /// <param name="standardlvls">Whether or not it's on the standard levels</param>
    public void GameModeSelect(bool standardlvls) {
        gamemode.TransitionLeft();
        sound.PlayButtonClick();
        if(standardlvls) {
            lvlSelectStandard.TransitionIn();
            currentMenu = lvlSelectStandard;
        } else {
            lvlSelectChallenge.TransitionIn();
            currentMenu = lvlSelectChallenge;
        }
    }

    /// <summary>
    /// Called when the player hits tutorial button.
    /// </summary>
    public void Tutorial() {
        sound.PlayButtonClick();
        // Needs an active object named "lvlSelectPanel". The main menu slides out here, not a
        // level select.
        GameObject.Find("lvlSelectPanel").GetComponent<LevelSelect>().LoadLevel("Tutorial", mainMenu);
    }

    public void Settings() {
        sound.PlayButtonClick();
        mainMenu.TransitionLeft();
        settingsScreen.TransitionIn();
        currentMenu = settingsScreen;
    }

    public void Abilities() {
        sound.PlayButtonClick();
        mainMenu.TransitionLeft();
        abilityScreen.TransitionIn();
        currentMenu = abilityScreen;
        // Setup runs after the slide starts, which spawns the preview for the equipped ability.
        abilityScreen.GetComponent<AbilityMenu>().SetupButtons();
    }

    /// <summary>
    /// Transitions menus backwards.
    /// </summary>
    public void Back() {
        sound.PlayButtonClick();
        // Level select screens return to the mode screen, and others return to main. On main
        // nothing moves, but the click still plays.
        if (currentMenu == lvlSelectChallenge || currentMenu == lvlSelectStandard) {
            currentMenu.TransitionRight();
            gamemode.TransitionIn();
            currentMenu = gamemode; 
        } else if(currentMenu != mainMenu) {
            currentMenu.TransitionRight();
            mainMenu.TransitionIn();
            currentMenu = mainMenu;
            // Clears the preview on every return to main, even when another screen was current.
            abilityScreen.GetComponent<AbilityMenu>().HidePlatform();
        }
    }


    /// <summary>
    /// Quits the game when hit Exit button.
    /// </summary>
    public void QuitGame() {
        sound.PlayButtonClick();
        Application.Quit();
    }
}
