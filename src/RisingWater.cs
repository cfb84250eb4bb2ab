using UnityEngine;

public class RisingWater : MonoBehaviour {
	
	//the set height positions for the extremities
	public float topHeight;
	public float bottomHeight;

	//amount will not exceed the min or max amount
	public float maxAmount = 1f;
	public float minAmount = 0.2f;
	public float amount;
	private float curAmount;

	//the distance between the top and bottom of the water range
	private float height;

	void Start() {
		// Height is taken once here; later changes to topHeight or bottomHeight need Start again.
		height = topHeight - bottomHeight;
		UpdateWater();
	}

	void FixedUpdate() {
		if (amount != curAmount) {
			UpdateWater();
		}
	}

	public void SetAmount(float newAmount) {
		// Clamps to [minAmount, maxAmount] so WaterRoom's exact equality checks can end rising and
		// lowering.
		amount = Mathf.Min(maxAmount, Mathf.Max(minAmount, newAmount));
		UpdateWater();
	}

	void UpdateWater() {
		curAmount = amount;
		
		//set new height value
		transform.position = new Vector3(transform.position.x, amount * (height/2f) + bottomHeight, transform.position.z);
		
		Vector3 scale = transform.localScale;
		// Scale y equals the filled height, with the position at its centre so the bottom stays at
		// bottomHeight.
		scale.y = height * amount;
		
		transform.localScale = scale;
		
		//also need to update lava's tiling
		GetComponent<Lava>().UpdateTiling();
	}
}
