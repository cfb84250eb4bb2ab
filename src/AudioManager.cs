/*
 * Plays looping music and one-shot sound effects through two AudioSources that Awake adds to this
 * GameObject. It keeps one volume for both sources, saved in PlayerPrefs under "audioVol". The
 * sources only exist once Awake has run, so every Play and SetVolume call depends on Awake having
 * run first. All effects share the single sfx source, so starting a new effect cuts off whichever
 * one is playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioClip menuMusic;
	public AudioClip gameMusic;

	public AudioClip buttonClick;
	public AudioClip playerDeath;
	public AudioClip goalReached;
	public AudioClip playerRespawn;

	AudioSource music;
	AudioSource sfx;

	void Awake() {
		music = gameObject.AddComponent<AudioSource> ();
		sfx = gameObject.AddComponent<AudioSource> ();

		music.loop = true;
		sfx.loop = false;

		SetVolume (GetSavedVolume ());
	}

	public void PlayGameTrack() {
		music.clip = gameMusic;
		music.Play ();
	}

	public void PlayerRespawn() {
		sfx.clip = playerRespawn;

		// Skips the first 0.7 seconds of the respawn clip; the other effect methods set the time
		// back to 0 before they play.
		sfx.time = 0.7f;

		sfx.Play ();
	}

	public void PlayGoalReached() {

		sfx.time = 0;

		sfx.clip = goalReached;
		sfx.Play ();
	}

	public void PlayMenuTrack() {
		if (Debug.isDebugBuild) {
			Debug.Log ("Playing menu track");
		}
		music.clip = menuMusic;
		music.Play ();
	}

	public void PlayButtonClick() {

		sfx.time = 0;

		sfx.clip = buttonClick;
		sfx.Play ();
	} 

	public void PlayPlayerDeath() {

		sfx.time = 0;

		sfx.clip = playerDeath;
		sfx.Play ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetVolume(float vol) {
		music.volume = vol;
		sfx.volume = vol;
		PlayerPrefs.SetFloat ("audioVol", vol);
	}
	public float GetSavedVolume() {
		// Falls back to 1, full volume, when no volume has been saved yet.
		return PlayerPrefs.GetFloat ("audioVol", 1);
	}
}
