/*
 * Rotates the object every physics step by speed, as Euler degrees per second.
 */
using UnityEngine;

public class Roller : MonoBehaviour {

	public Vector3 speed = Vector3.zero;

	void Start () {
	}

	void FixedUpdate () {
		transform.Rotate(speed * Time.deltaTime);
	}
}
