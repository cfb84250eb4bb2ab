/*
 * Applies the saved quality level on start and disables the button for the active level. It loads
 * the saved volume into the slider. The UI callbacks forward volume to AudioManager and save and
 * apply the graphics level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour {

    public Button gfxLow;
    public Button gfxMed;
    public Button gfxHigh;

    public Slider audioSlider;

    private AudioManager audioSrc;

	// Use this for initialization
	void Start () {
        int lvl = PlayerPrefs.GetInt("gfxlvl", -1);

        // A missing key reads as -1 and falls back to level 1.
        if (lvl < 0)
            lvl = 1;

        QualitySettings.SetQualityLevel(lvl, true);

        if(Debug.isDebugBuild)
            Debug.Log("Current quality level: " + lvl);

        // A stored value outside 0–2 is still applied as the quality level, but every button stays
        // enabled.
        switch (lvl) {
            case 0:
                gfxLow.interactable = false;
                break;
            case 1:
                gfxMed.interactable = false;
                break;
            case 2:
                gfxHigh.interactable = false;
                break;
        }

        audioSrc = GameObject.FindGameObjectWithTag("Persistent").GetComponent<AudioManager>();
        float vol = audioSrc.GetSavedVolume();
        audioSlider.value = vol;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetAudioVolume(float vol) {
        audioSrc.SetVolume(vol);
    }

    public void SetGraphicsLevel(int lvl) {
        audioSrc.PlayButtonClick();
        // The value is saved before the switch; only 0, 1 and 2 change the quality level and
        // button states.
        PlayerPrefs.SetInt("gfxlvl", lvl);

        switch(lvl) {
            case 0:
                gfxLow.interactable = false;
                gfxMed.interactable = true;
                gfxHigh.interactable = true;
                QualitySettings.SetQualityLevel(0, true);
                break;
            case 1:
                gfxLow.interactable = true;
                gfxMed.interactable = false;
                gfxHigh.interactable = true;
                QualitySettings.SetQualityLevel(1, true);
                break;
            case 2:
                gfxLow.interactable = true;
                gfxMed.interactable = true;
                gfxHigh.interactable = false;
                QualitySettings.SetQualityLevel(2, true);
                break;
        }
    }
}
