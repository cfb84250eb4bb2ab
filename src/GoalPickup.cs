/*
 * A power ball that, when killed, closes each of its gates and reports its subLevelNumber as
 * complete to the LevelManager.
 */
using UnityEngine;

public class GoalPickup : PowerBall{

	public GameObject[] levelGates;

	public int subLevelNumber = -1;

	public override void KillThis() {

		Debug.Log ("Goal reached!");

		Instantiate (deathEffect, transform.position, Quaternion.identity);

		// GoalPoint.Activate fills these gates and subLevelNumber in.
		foreach (GameObject gate in levelGates) {

			gate.GetComponent<GateWay> ().Close ();

		}

		GameObject level = GameObject.Find ("LevelManager");
		level.GetComponent<LevelManager> ().CompleteGoal (subLevelNumber);

		Destroy (gameObject);
	}
}
