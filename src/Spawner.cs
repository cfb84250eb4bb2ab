using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour {
	//the prefab to spawn
	public GameObject pref;

	//the waypoints for the spawned object
	public Transform waypointsToFollow;
	
	//number of objects spawned per second
	public float rate = 0.1f;

	float delay = 1f;

	// Use this for initialization
	void Start () {
		// Without waypoints the component is disabled, and the coroutine's loop then exits before
		// its first spawn.
		if (waypointsToFollow == null) {
			enabled = false;
		}
		//begin spawning at the start
		StartCoroutine(Spawn());
	}
	
	IEnumerator Spawn() {
		while (enabled) {
			//create a copy of the prefab
			GameObject spawned = Instantiate(pref, transform.position, pref.transform.rotation);
			if (waypointsToFollow != null) {
				spawned.GetComponent<WaypointFollower>().waypointList = waypointsToFollow;
			}
			// rate is spawns per second, e.g. 0.1 gives one every 10 seconds; 0 makes the delay
			// infinite.
			delay = 1f / rate;
			//wait for the time specified
			yield return new WaitForSeconds(delay);
		}
	}
}
