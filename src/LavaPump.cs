/*
 * Widens or narrows its first child, a Lava stream, each physics step toward maxWidth or zero
 * depending on isOn, and sets its height with SetHeight.
 */
using UnityEngine;

public class LavaPump : MonoBehaviour {

	public float bottomHeight;
	public float topHeight;
	public float maxWidth = 1f;
	public bool isOn = false;
	public float activateSpeed = 1f;

	private Transform stream;

	// Use this for initialization
	void Start () {
		stream = transform.GetChild(0);
	}
	
	void FixedUpdate () {
		UpdateStream();
	}

	public void SetHeight(float heightPercent) {
		Vector2 pos = stream.localPosition;
		// Interpolates from bottomHeight at 0 to topHeight at 1, e.g. bottom 0, top 10 and 0.3
		// give 3.
		pos.y = topHeight * heightPercent + bottomHeight * (1f - heightPercent);
		stream.localPosition = pos;
	}

	private void UpdateStream() {
		if (isOn) {
			if (stream.localScale.x == maxWidth) {
				return;
			}
			Vector3 scale = stream.localScale;
			// Each physics step adds a fixed activateSpeed, not scaled by time.
			scale.x = Mathf.Min(scale.x + activateSpeed, maxWidth);
			stream.localScale = scale;
		} else {
			if (stream.localScale.x == 0) {
				return;
			}
			Vector3 scale = stream.localScale;
			scale.x = Mathf.Max(scale.x - activateSpeed, 0);
			stream.localScale = scale;
		}

		stream.GetComponent<Lava>().UpdateTiling();
		if (stream.localScale.x > 0) {
			stream.GetComponent<BoxCollider2D>().enabled = true;
		} else {
			stream.GetComponent<BoxCollider2D>().enabled = false;
		}
	}
}
