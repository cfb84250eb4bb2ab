using UnityEngine;

/*
	This class contains tutorial-specific functionality
 */

public class GoalTutorial : GoalPoint {
	/// <summary>
	/// Pause and Unpause only set this flag; nothing here reads it.
	/// </summary>
	private bool paused = false;

	// we need reference to the tutorial manager
	public Tutorial tut;

	public void Pause() {
		paused = true;
	}

	public void Unpause() {
		paused = false;
	}

	//handle tutorial when triggered
	public override void PlayerTriggered (Transform player) {
		base.PlayerTriggered(player);
	}
	
	//pull the player toward this goal point instead of having the player do it manually
	public override void PullPlayer () {
		// Nothing to pull until a player has triggered the goal.
		if (playerTrans == null) { return; }

		//calculate the point to reach
		//we don't want to actually move the player to the goal point, as it will be set in the ground
		Vector3 finalPos = new Vector3(transform.position.x, transform.position.y, playerTrans.position.z);
		
		//while their distance from one another is greater than 0.1
		//because Vectors are never 100% equal
		if(Vector2.Distance(playerTrans.position, finalPos) > 0.1f) {
			//get the direction to our goal point
			Vector3 toGoal = (finalPos - playerTrans.position).normalized;

			//calculate thrust vector
			playerTrans.GetComponent<Rigidbody2D>().velocity = Vector3.Lerp(playerRB.velocity, toGoal * pullSpeed, Time.deltaTime * accelFactor);
		} else {
			//goal reached. Disable Player movement
			pullingPlayer = false;

			if (Debug.isDebugBuild) {
				Debug.Log("Goal reached!");
			}
			Instantiate(completedEffect, playerTrans.position, Quaternion.identity);

			// Closing the level gates before the player is destroyed keeps the area shut while the
			// tutorial message shows.
			foreach (GameObject gate in levelGates) {
				gate.GetComponent<GateWay>().Close();
			}
			//destroy the powerball we got earlier
			Destroy(powerBall);
			//destroy the player
			Destroy(playerTrans.gameObject);


			//show the tutorial message for the goal that was reached
			if (subLevelNumber == 0) {
				tut.FirstGoalReached();
			} else {
				tut.SecondGoalReached();
			}
		}
	}
}
