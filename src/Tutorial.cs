/*
 * Runs the tutorial's scripted messages. Start closes both gates and begins PhaseOne, and each
 * goal's GoalTutorial calls FirstGoalReached or SecondGoalReached. ShowTut freezes player input
 * and shows a message. The phase coroutines then wait on tutOpen until TutClosed hides it, so a
 * sequence only moves on when the player dismisses each message. The second goal ends on the
 * victory screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

	public Menu tutScreen;
	public Text tutText;
	public BlackScreen blackScreen;
	public InGameUI ui;
	public Menu controlIndicators;
	public Menu victoryScreen;
	private bool tutOpen = false;
	public GoalTutorial goal1;
	public GoalTutorial goal2;
	public GateWay gate1;
	public GateWay gate2;
	private AudioManager sound;
	private GameObject player;

	void Start () {
		sound = GameObject.FindWithTag("Persistent").GetComponent<AudioManager>();

		gate1.Close();
		gate2.Close();

		tutScreen.enabled = true;

		player = GameObject.FindWithTag("Player");

		//wait for fade
		StartCoroutine(PhaseOne());
	}

	void Update () {
	}

	void CheckPlayer() {
		// GoalTutorial destroys the player on reaching a goal, and Unity's null check then reports
		// the object as null, so it is looked up again by tag.
		if (player == null){
			player = GameObject.FindWithTag("Player");
		}
	}


	void ShowTut(string text) {
		CheckPlayer();
		tutOpen = true;
		// The input changes are skipped when no player is found.
		if (player) {
			player.GetComponent<InputController>().enabled = false;
			player.GetComponent<Magnetism4>().Activated = false;
		}
		ui.GetComponent<InGameUI>().HideMenu();
		ui.enabled = false;
		tutText.text = text;
		tutScreen.TransitionIn();
		blackScreen.FadeIn(0, 0.5f);
	}


	void HideTut() {
		tutOpen = false;
		if (player) {
			player.GetComponent<InputController>().enabled = true;
		}
		ui.enabled = true;
		tutScreen.TransitionUp();
		blackScreen.FadeOut(0.5f, 1f);
	}

	IEnumerator PhaseOne() {
		yield return new WaitForSeconds(1.5f);

		ShowTut("This is the plasmoid. It has the ability to levitate over any surface.");
		// Polls each frame until TutClosed clears tutOpen.
		while (tutOpen) {
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		controlIndicators.TransitionIn();

		// Keeps the control hints up until the player reaches y 10 or ten one-second checks pass.
		int secs = 0;
		while (secs < 10) {
			CheckPlayer();
			if (player && player.transform.position.y >= 10f) {
				break;
			}
			yield return new WaitForSeconds(1);
			secs++;
		}

		controlIndicators.TransitionUp();
	}

	public void TutClosed() {
		sound.PlayButtonClick();
		HideTut();
	}

	public void FirstGoalReached() {
		sound.PlayGoalReached();
		StartCoroutine(PhaseTwo());
	}

	public void SecondGoalReached() {
		sound.PlayGoalReached();
		ui.GetComponent<InGameUI>().HideMenu();
		ui.GetComponent<InGameUI>().enabled = false;
		blackScreen.FadeIn(0, 0.5f);
		victoryScreen.TransitionIn();
	}

	IEnumerator PhaseTwo() {
		ShowTut("This is a goal point.\nThere are usually 4 per level. ");
		while (tutOpen) {
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		ShowTut("Reaching 2 goal points will unlock the next level.");
		while (tutOpen) {
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		ShowTut("Reaching all 4 points will unlock a challenge level.");
		while (tutOpen) {
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		GameObject.Find("LevelManager").GetComponent<LevelManager>().PlayerDied(0f, false);

		yield return new WaitForSeconds(5);
		gate1.Open();
		gate2.Open();

		ShowTut("Progress is saved after each goal, so you can quit and resume a level later.");
		while (tutOpen) {
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);

		// This last message is not waited on; the coroutine ends while it is still open.
		ShowTut("Once you are familiar with the controls, reach the second goal to complete the tutorial.");

	}
}
