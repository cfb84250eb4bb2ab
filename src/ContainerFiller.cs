/*
 * Fills a container when a collider tagged "CrateBottom" enters the trigger. After delay seconds
 * it turns the pump on and raises the container's amount each frame, with the pump height
 * following the amount, until the amount reaches 1. After a second delay it hands the container to
 * its WaypointFollower.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContainerFiller : MonoBehaviour {

	public LavaPump pump;

	LavaContainer currentContainer;

	public float fillRate = 0.1f;

	public float delay = 2;

	// Use this for initialization
	void Start () {

		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other) {

		if (other.tag.Equals ("CrateBottom")) {
			currentContainer = other.GetComponent<LavaContainer> ();
			StartCoroutine(FillContainer ());
		}
	}

	IEnumerator FillContainer() {

		yield return new WaitForSeconds (delay);

		pump.SetHeight(0);
		pump.isOn = true;


		// Adds fillRate per second, one frame at a time; for example, fillRate 0.1 fills an empty
		// container in about 10 seconds.
		while (currentContainer.amount < 1) {
			currentContainer.AddAmount (fillRate * Time.deltaTime);
			pump.SetHeight (currentContainer.amount);
			yield return null;
		}

		pump.isOn = false;

		yield return new WaitForSeconds (delay);

		// Passes this transform to the follower, marks it to destroy at the end, and enables it.
		currentContainer.GetComponent<WaypointFollower> ().AddNewWayPointList (transform);
		currentContainer.GetComponent<WaypointFollower> ().destroyAtEnd = true;
		currentContainer.GetComponent<WaypointFollower> ().enabled = true;
	}
}
