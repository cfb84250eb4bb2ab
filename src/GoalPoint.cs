/*
 * A PowerPoint that, once triggered by the player, disables the player's Magnetism4, deactivates
 * itself and pulls the player toward its centre on each physics step. On arrival it plays the goal
 * sound, spawns completedEffect, closes its gates, destroys the ball and the player, and reports
 * subLevelNumber to the LevelManager. Activate passes the gates and subLevelNumber on to a spawned
 * GoalPickup or Checkpoint ball. SetAsCompleted restores a finished goal when a level loads.
 */
using UnityEngine;

public class GoalPoint : PowerPoint {

	protected bool pullingPlayer = false;
	protected Transform playerTrans;
	protected Rigidbody2D playerRB;

	public GameObject[] levelGates;
	public GameObject completedEffect;

	public int subLevelNumber = -1;

	public float pullSpeed = 1;
	public float accelFactor = 1;

	AudioManager sound;

	// Use this for initialization
	public override void Start () {
		base.Start ();
		// Needs an object tagged "Persistent" that has an AudioManager; PullPlayer plays the goal
		// sound through it.
		sound = GameObject.FindWithTag ("Persistent").GetComponent<AudioManager> ();

	}


	public override void Activate() {
		base.Activate ();


		if (powerBall.GetComponent<GoalPickup> ()) {
			// An empty levelGates array leaves whatever gates the ball already has.
			if (levelGates.Length > 0) {
				powerBall.GetComponent<GoalPickup> ().levelGates = levelGates;
			}
			powerBall.GetComponent<GoalPickup> ().subLevelNumber = subLevelNumber;
		}

		if (powerBall.GetComponent<Checkpoint> ()) {
			if (levelGates.Length > 0) {
				powerBall.GetComponent<Checkpoint> ().levelGates = levelGates;
			}
			powerBall.GetComponent<Checkpoint> ().subLevelNumber = subLevelNumber;
		}
	}


	public override void FixedUpdate() {
		base.FixedUpdate ();

		if (pullingPlayer) {
			PullPlayer ();
		}

	}

	public virtual void SetAsCompleted() {
		foreach (GameObject gate in levelGates) {

			gate.GetComponent<GateWay> ().Close ();

		}

		GameObject level = GameObject.Find ("LevelManager");
		level.GetComponent<LevelManager> ().SetGoalComplete (subLevelNumber);
	}

	public override void PlayerTriggered (Transform player) {
		pullingPlayer = true;
		playerTrans = player;
		player.GetComponent<Magnetism4> ().enabled = false;
		playerRB = player.GetComponent<Rigidbody2D> ();
		Deactivate ();
	}

	public virtual void PullPlayer() {

		if (playerTrans == null) {
			return;
		}

		// The target keeps the player's own z, so the pull steers only x and y.
		Vector3 targetPos = new Vector3 (transform.position.x, transform.position.y, playerTrans.position.z);

		// Within 0.1 units the player counts as arrived and the pull stops.
		if (Vector2.Distance (playerTrans.position, targetPos) > 0.1f) {

			Vector3 targetDirection = (targetPos - playerTrans.position).normalized;

			// Blends the current velocity toward pullSpeed along the direction, using t =
			// deltaTime*accelFactor. For example, 0.02*5 = 0.1 closes a tenth of the gap each
			// step. Vector3.Lerp clamps t at 1.
			playerTrans.GetComponent<Rigidbody2D> ().velocity = Vector3.Lerp(playerRB.velocity, targetDirection * pullSpeed, Time.deltaTime * accelFactor);



		} else {
			pullingPlayer = false;

			if (Debug.isDebugBuild) {
				Debug.Log ("Goal reached!");
			}

			sound.PlayGoalReached ();

			Instantiate (completedEffect, playerTrans.position, Quaternion.identity);

			foreach (GameObject gate in levelGates) {

				gate.GetComponent<GateWay> ().Close ();

			}

			// After the player is destroyed, playerTrans compares equal to null, so any further
			// PullPlayer call returns at the guard.
			Destroy (powerBall);
			Destroy (playerTrans.gameObject);
			GameObject level = GameObject.Find ("LevelManager");
			level.GetComponent<LevelManager> ().CompleteGoal (subLevelNumber);
		}
	}
}
