using UnityEngine;

public class WaterRoom : MonoBehaviour {

	public GateWay[] gates;
	public RisingWater water;
	private bool trapped = false;

	/*whether the water should start rising,
	  depends on gameplay design
	*/
	public bool trigger = false;

	//controls speed at which the water raises
	public float riseSpeed = 1f;

	//controls speed at which the water lowers
	public float lowerSpeed = 1;

	//wait for the specified time at the top of the room
	public float delayAtTop = 2f;

	//is the water still rising toward the top of the room?
	private bool rising = true;

	//countdown for the delayAtTop
	private float cd = 0;

	// Use this for initialization
	void Start () {
	}

	void FixedUpdate () {
		// trigger lets the inspector or another script start the trap once; it clears itself.
		if (trigger) {
			trigger = false;
			ActivateTrap();
		}
		
		if (trapped) {
			if (rising) {
				//rise the water
				RiseWater();
			} else {
				// Holds the water at the top for delayAtTop seconds before lowering.
				if (cd < delayAtTop) {
					cd += Time.deltaTime;
				} else {
					//lower the water
					LowerWater();
				}
			}
		}
	}

	void RiseWater() {
		//set amount properly
		water.SetAmount(water.amount + (Time.deltaTime * riseSpeed));

		//check boundaries
		if (water.amount == water.maxAmount) {
			//stop rising and start countdown
			rising = false;
			cd = 0;
		}
	}

	void LowerWater() {
		//lower water
		water.SetAmount(water.amount - (Time.deltaTime * lowerSpeed));
		
		//check boundaries
		if (water.amount == water.minAmount) {
			trapped = false;

			//channel opened
			OpenGates();
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag.Equals("Player")) {
			Debug.Log("Trapped");
			ActivateTrap();
		}
	}

	/// <summary>
	/// Entering again while trapped restarts the rise from the current level.
	/// </summary>
	void ActivateTrap() {
		trapped = true;
		rising = true;
		ShutGates();
	}

	void ShutGates() {
		foreach(GateWay gate in gates) {
			gate.Close();
		}
	}

	void OpenGates() {
		foreach (GateWay gate in gates) {
			gate.Open();
		}
	}
}
