using UnityEngine;

/// <summary>
/// Moves and scales its first child (the lava) to show amount as a fill level above
/// containerBottom.
/// </summary>
public class LavaContainer : MonoBehaviour {

	//the bottom line of the container
	//the lava will rest on top of this, rising with the amount variable
	public Transform containerBottom;

	//the actual transform to use
	private Transform lava;
	private float curAmount;

	//how much lava the container can hold
	public float maxVolume = 10f;

	//amount will be a % of maxVolume
	public float amount;

	//used to alter position and scale for lava
	public float scaleMod = 1f;
	public float posMod = 1f;

	public Transform Lava {
		get { return lava; }
	}

	// Use this for initialization
	void Start () {
		lava = transform.GetChild(0);

		UpdateAmount();
	}
	
	void FixedUpdate () {
		// Change amount at any time; the next physics step applies it.
		if (amount != curAmount) {
			UpdateAmount();
		}
	}

	public void AddAmount(float addedAmount) {
		// Caps the fill at 1 (full); negative additions are not clamped at 0.
		amount = Mathf.Min(amount + addedAmount, 1f);
	}

	private void UpdateAmount() {
		curAmount = amount;

		//calculate amounts
		float height = amount * maxVolume;

		//insert values to scale and position
		Vector2 pos = lava.localPosition;
		// The centre sits half the height above the bottom, e.g. amount 0.5, maxVolume 10 and
		// posMod 1 gives 2.5 above.
		pos.y = containerBottom.localPosition.y + 0.5f * height * posMod;
		lava.localPosition = pos;

		Vector3 scale = lava.localScale;
		scale.y = scaleMod * amount;
		lava.localScale = scale;

		lava.GetComponent<Lava>().UpdateTiling();

		// An empty container disables the collider so zero-height lava cannot kill the player.
		if (amount > 0) {
			lava.GetComponent<BoxCollider2D>().enabled = true;
		} else {
			lava.GetComponent<BoxCollider2D>().enabled = false;
		}
	}
}
