/*
 * Each frame, slides the child named "Gate" toward a target at speed units per second. Open, Close
 * and Toggle only change the target and isOpen. Setting the public toggle flag makes the next
 * Update run Toggle once.
 */
using UnityEngine;

public class GateWay : MonoBehaviour {

	public bool toggle = false;

	Transform gate;

	public Vector3 openPos = Vector3.zero;
	public Vector3 closedPos = Vector3.zero;

	public float speed = 1;

	bool isOpen = true;

	Vector3 targetPos = Vector3.zero;

	// Use this for initialization
	void Start () {

		gate = transform.Find ("Gate");

		if (isOpen) {
			targetPos = openPos;
		}

		// The gate starts snapped to openPos, which matches isOpen starting as true.
		gate.transform.localPosition = openPos;
		
	}
	
	// Update is called once per frame
	void Update () {

		gate.transform.localPosition = Vector3.MoveTowards (gate.transform.localPosition, targetPos, Time.deltaTime * speed);

		// The flag is cleared before Toggle runs, so each time it is set it fires only once.
		if (toggle) {
			toggle = false;
			Toggle ();
		}

	}

	public void Open() {
		targetPos = openPos;
		isOpen = true;
	}

	public void Close() {
		targetPos = closedPos;
		isOpen = false;
	}

	public void Toggle() {
		if (isOpen) {
			Close ();
		} else {
			Open ();
		}
	}
}
