/*
 * Slides a UI panel by lerping its anchoredPosition each frame toward targPos; the Transition
 * methods only change the target. Start records the panel's initial position as its on-screen spot
 * and moves panels not marked isOnScreen off screen, above or to the right. Start overwrites
 * targPos, so a Transition call made before Start has no lasting effect.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

    public float transitionSpeed = 10;

    public float offScreenDist = 1000;

    public bool isOnScreen;

    public bool isVertical;

    private RectTransform thisMenu;

    private Vector2 targPos = Vector3.zero;

    private Vector2 onScreenPos = Vector3.zero;

    void Start() {
        thisMenu = GetComponent<RectTransform>();
        onScreenPos = thisMenu.anchoredPosition;

        if (isOnScreen) {
            targPos = onScreenPos;
        } else {
            if(isVertical)
                targPos = new Vector2(0, offScreenDist);
            else
                targPos = new Vector2(offScreenDist, 0);

            thisMenu.anchoredPosition = targPos;
        }
    }

    void Update() {
        UpdateTransition();
    }

    /// <summary>
    /// Updates the menu transition.
    /// </summary>
    private void UpdateTransition() {
        // Movement stops within 0.1 units; at speed 10 and 60 fps, each frame covers about a sixth
        // of the remaining distance.
        if(Vector2.Distance(thisMenu.anchoredPosition, targPos) > 0.1f)
            thisMenu.anchoredPosition = Vector2.Lerp(thisMenu.anchoredPosition, targPos,
                Time.deltaTime * transitionSpeed);
    }

    public void TransitionIn() {
        targPos = onScreenPos;
    }

    public void TransitionLeft() {
        // Off-screen targets are absolute positions on one axis, not offsets from onScreenPos.
        targPos = new Vector2(-offScreenDist, 0);
    }

    public void TransitionRight() {
        targPos = new Vector2(offScreenDist, 0);
    }

    public void TransitionDown() {
        targPos = new Vector2(0, -offScreenDist);
    }

    public void TransitionUp() {
        targPos = new Vector2(0, offScreenDist);
    }
}
