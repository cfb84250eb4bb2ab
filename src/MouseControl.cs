using UnityEngine;

public class MouseControl : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// A left click moves the body straight to the cursor's world point through the rigidbody
		// rather than the transform.
		if (Input.GetMouseButtonDown (0)) {
			GetComponent<Rigidbody2D>().MovePosition (Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}

		if (Input.GetMouseButtonDown (1)) {
			// A right click flips the sign of the magnet strength, so repeated clicks alternate
			// between attracting and repelling.
			GetComponent<MagnetPrototype> ().strength *= -1;
			Debug.Log ("Inverting");
		}
	
	}
}
