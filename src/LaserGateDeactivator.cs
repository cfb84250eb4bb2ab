using UnityEngine;

/*
	This class keeps a LaserGate active only while one of its PowerPoints is active
 */

public class LaserGateDeactivator : MonoBehaviour {

	public PowerPoint[] powerPoints;

	/// <summary>
	/// With no power points the component turns itself off and the gate keeps whatever state it
	/// had.
	/// </summary>
	void Start () {
		if (powerPoints.Length == 0) {
			enabled = false;
		}
	}

	void FixedUpdate () {
		// The gate is on if any listed point is activated and off when none are, overriding other
		// callers every physics step.
		bool isOn = false;
		foreach (PowerPoint point in powerPoints) {
			if (point.IsActivated) {
				isOn = true;
				break;
			}
		}

		GetComponent<LaserGate>().SetActivated(isOn);
	}
}
