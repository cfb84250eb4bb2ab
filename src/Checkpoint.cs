/*
 * Reuses the goal pull from GoalPoint but changes what happens on arrival. Instead of playing a
 * sound and closing gates, it moves the object named "LevelManager" to the position of the object
 * named "NewSpawnPoint", then reports the goal complete. SetAsCompleted makes the same move when a
 * finished checkpoint is restored on load.
 */
using UnityEngine;

public class Checkpoint : GoalPoint {

	public override void PullPlayer() {

		if (playerTrans == null) {
			return;
		}

		Vector3 targetPos = new Vector3 (transform.position.x, transform.position.y, playerTrans.position.z);

		// Arrival means being within 0.1 units in x and y; Vector2.Distance ignores z.
		if (Vector2.Distance (playerTrans.position, targetPos) > 0.1f) {

			Vector3 targetDirection = (targetPos - playerTrans.position).normalized;

			playerTrans.GetComponent<Rigidbody2D> ().velocity = Vector3.Lerp(playerRB.velocity, targetDirection * pullSpeed, Time.deltaTime * accelFactor);

		} else {
			pullingPlayer = false;

			Debug.Log ("Checkpoint reached!");

			Instantiate (completedEffect, playerTrans.position, Quaternion.identity);

			GameObject levelManager = GameObject.Find("LevelManager");
			levelManager.transform.position = GameObject.Find ("NewSpawnPoint").transform.position;

			// The ball and the player are both destroyed before CompleteGoal runs.
			Destroy (powerBall);
			Destroy (playerTrans.gameObject);
			GameObject level = GameObject.Find ("LevelManager");
			level.GetComponent<LevelManager> ().CompleteGoal (subLevelNumber);
		}
	}

	public override void SetAsCompleted() {
		base.SetAsCompleted ();

		GameObject levelManager = GameObject.Find("LevelManager");
		levelManager.transform.position = GameObject.Find ("NewSpawnPoint").transform.position;
	}
}
