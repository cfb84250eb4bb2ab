using UnityEngine;

public class KillZone : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other) {

		// Any player entering the zone is killed.
		if (other.tag.Equals ("Player")) {
			other.GetComponent<BallManager> ().KillPlayer (false);
		}
	}
}
