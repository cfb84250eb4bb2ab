/*
 * Uses the same right-half activation as the parent. A left-half touch instead freezes
 * ChargedAbility when it begins and unfreezes it when it ends, so the ball stays frozen while the
 * touch is held.
 */
using UnityEngine;

public class InputControllerCharged : InputController {
	void Update() {
		bool touching = false;
		if(Input.touchCount > 0) {
			foreach(Touch t in Input.touches) {
				if(t.position.x >= Screen.width/2f) {
					touching = true;
					GetComponent<Magnetism4>().Activated = true;
				} else if(t.phase == TouchPhase.Began) {
					GetComponent<ChargedAbility>().FreezePos();
				} else if(t.phase == TouchPhase.Ended) {
					GetComponent<ChargedAbility>().UnfreezePos();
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
