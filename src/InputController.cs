/*
 * Maps touches to the ball's magnet each frame. Any touch on the right half of the screen
 * activates Magnetism4, and a touch beginning on the left half calls FlipDirection. When there are
 * no right-half touches, or no touches at all, it is deactivated.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
	public float flipCD = 0.25f;
	private float lastLeftTouchTime;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		bool touching = false;
		if(Input.touchCount > 0) {
			foreach(Touch t in Input.touches) {
				if(t.position.x >= Screen.width/2f) {
					touching = true;
					GetComponent<Magnetism4>().Activated = true;
				} else if(t.phase == TouchPhase.Began) {
					GetComponent<Magnetism4>().FlipDirection();
				}
			}
			if(!touching) {
				GetComponent<Magnetism4>().Activated = false;
			}
		} else {
			GetComponent<Magnetism4>().Activated = false;
		}
	}
}
