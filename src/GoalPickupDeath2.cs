using UnityEngine;

public class GoalPickupDeath2 : MonoBehaviour {

	public float spinSpeed = 1;
	public float shrinkSpeed = 1;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		UpdateParticles ();


	}

	void UpdateParticles() {

		// Spins and shrinks each frame until the scale falls below 0.1, then removes itself.
		if (transform.localScale.magnitude < 0.1f) {
			Destroy (gameObject);
		} else {
			transform.Rotate (new Vector3 (0, 0, 1), Time.deltaTime * spinSpeed);
			transform.localScale -= Vector3.one * Time.deltaTime * shrinkSpeed;
		}
	}
}
