/*
 * Scrolls and tiles this object's material and, if it has a child, the first child's material too,
 * and kills a Player-tagged object entering its trigger. Scripts that rescale it call UpdateTiling
 * afterward.
 */
using UnityEngine;
using System;

public class Lava : MonoBehaviour {
	private Material mainMat;
	private Material subMat;

	public Vector2 mainScroll = Vector2.zero;
	public Vector2 subScroll = Vector2.zero;
	public float tileSize = 0.5f;

	private Vector2 mainOff = Vector2.zero;
	private Vector2 subOff = Vector2.zero;

	private bool hasSubMat = true;

	void Start () {
		mainMat = GetComponent<Renderer>().material;
		if (transform.childCount > 0) {
			subMat = transform.GetChild(0).GetComponent<Renderer>().material;
		} else {
			hasSubMat = false;
		}
		
		UpdateTiling();
	}

	public void UpdateTiling() {
		try {
			// Tiling follows the local scale, e.g. scale (4, 2) with tileSize 0.5 gives (2, 1), so
			// the texture keeps its size as the object stretches.
			mainMat.SetTextureScale("_MainTex", new Vector2(transform.localScale.x * tileSize, transform.localScale.y * tileSize));

			if (hasSubMat) {
				subMat.SetTextureScale("_MainTex", new Vector2(transform.localScale.x * tileSize, transform.localScale.y * tileSize));
			}
		} catch (Exception) {
			Debug.LogWarning("Couldn't update material for " + gameObject.name);
		}
	}

	void FixedUpdate() {
		ScrollTexture();
	}

	void ScrollTexture() {
		mainOff += mainScroll * Time.deltaTime;
		mainMat.SetTextureOffset("_MainTex", mainOff);

		if (hasSubMat) {
			subOff += subScroll * Time.deltaTime;
			subMat.SetTextureOffset("_MainTex", subOff);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag.Equals("Player")) {
			//kill player
			other.GetComponent<BallManager>().KillPlayer(false);
		}
	}
}
