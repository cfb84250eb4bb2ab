/*
 * Fades a UI Image between transparent and opaque black. FadeIn or FadeOut sets the end colours
 * and a progress range, and Update moves progress by deltaTime times fadeSpeed until it reaches
 * the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackScreen : MonoBehaviour {
	private Image image;
	private Color targColor = Color.black, fromColor = Color.black;
	private bool fading = false;
	public float fadeSpeed = 1;
	private float fadeProgress, fadeTarg = 1;

	// Start is called before the first frame update
	void Start() {
		image = GetComponent<Image>();
	}

	// Update is called once per frame
	void Update() {
		if (fading) {
			fadeProgress += Time.deltaTime * fadeSpeed;
			// Lerp clamps progress to 0..1, so with fadeSpeed 1 from 0 the fade finishes in one
			// second.
			image.color = Color.Lerp(fromColor, targColor, fadeProgress);
			if (fadeProgress >= fadeTarg) fading = false;
		}
	}

	public void FadeIn(float fromVal = 0, float toVal = 1) {
		targColor = Color.black;
		fromColor = targColor;
		// Only alpha differs between the end colours, so the fade stays black throughout.
		fromColor.a = 0;
		fadeProgress = fromVal;
		fadeTarg = toVal;
		fading = true;
	}

	public void FadeOut(float fromVal = 0, float toVal = 1) {
		targColor = Color.black;
		fromColor = targColor;
		targColor.a = 0;
		fadeProgress = fromVal;
		fadeTarg = toVal;
		fading = true;
	}
}
