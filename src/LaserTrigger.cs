using UnityEngine;

public class LaserTrigger : MonoBehaviour {

	public LaserGate gate;

	/*the object that the trigger is looking for.
	  if the name of the triggering object contains this string, it will be a valid trigger
	 */
	public string targetName;

	// true = activate laser gate on trigger exit
	// false = activate laser gate on trigger enter
	public bool invert = false;

	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// Any collider whose name contains targetName counts; an empty targetName matches every
	/// object.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.name.Contains(targetName)) {
			// Enter sets the gate to !invert and exit sets it to invert, so the two states are
			// always opposite.
			gate.SetActivated(!invert);
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.gameObject.name.Contains(targetName)) {
			gate.SetActivated(invert);
		}
	}
}
