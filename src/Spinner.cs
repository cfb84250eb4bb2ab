using UnityEngine;

public class Spinner : MonoBehaviour {

    public float spinSpeed = 1.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void FixedUpdate ()
    {
        float oldAngle = this.GetComponent<Rigidbody2D>().rotation;
        // spinSpeed is degrees per second; MoveRotation keeps the turn inside the physics step.
        float newAngle = oldAngle + spinSpeed * Time.deltaTime;
        this.GetComponent<Rigidbody2D>().MoveRotation(newAngle);
    }
}
