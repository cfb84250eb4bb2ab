/*
 * Sizes the trigger box to run from the pipe down to the SplashBottom child, and kills any
 * collider tagged Player that enters it.
 */
using UnityEngine;

public class DrippingPipe : MonoBehaviour {

	// Use this for initialization
	void Start () {

		Transform splashBottom = transform.FindChild ("WaterDrip").FindChild ("SplashBottom");

		BoxCollider2D bc2d = GetComponent<BoxCollider2D> ();

		float dist = Vector2.Distance (transform.position, splashBottom.position);

		// The offset is half the distance down, so the box spans pivot to splash; for example,
		// dist 4 gives offset -2 and height 4.
		bc2d.offset = new Vector2 (0, -dist/2);
		bc2d.size = new Vector2 (bc2d.size.x, dist);

	}

	void OnTriggerEnter2D(Collider2D other) {

		if (other.tag.Equals ("Player")) {

			other.GetComponent<BallManager> ().KillPlayer (false);

		}
	}

}
