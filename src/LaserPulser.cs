/*
 * Turns the LaserGate on this object on for onTime seconds, then off for offTime seconds,
 * repeating while the component stays enabled.
 */
using UnityEngine;
using System.Collections;

public class LaserPulser : MonoBehaviour {

	private LaserGate gate;

	//times are in seconds
	public float onTime = 1f;
	public float offTime = 1f;

	void Start () {
		gate = GetComponent<LaserGate>();
		StartCoroutine(Pulse());
	}

	void Update () {
	}

	IEnumerator Pulse () {
		while (enabled) {
			gate.SetActivated(true);
			yield return new WaitForSeconds(onTime);
			gate.SetActivated(false);
			yield return new WaitForSeconds(offTime);
		}
	}

}
