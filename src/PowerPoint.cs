using UnityEngine;

/**
	This class handles the spawning of powerballs.
 */


public class PowerPoint : MonoBehaviour {
	//reference the object to spawn
	public GameObject powerBallPref;
	//create empty object in scene and link here
	public Transform powerBallSpawnPoint;

	//the spawned gameObject, so we have reference to it.
	protected GameObject powerBall;

	// track if we should be spawning powerOrbs
	protected bool isActivated = false;

	//isActivated is changed based on whether we can spawn the ball
	//used to track when we can re-spawn the ball
	protected float cooldown = 0f;

	//handle the point indicator
	protected GameObject indicator;
	public Color OnColor = Color.white;
	public Color OffColor = Color.black;
	public float ColorChangeRate = 1f;


	//customize variables in editor
	public float CoolDownTime = 5f;

	protected Color currentCol = Color.white;

	//return whether or not the powerPoint is on
	public bool IsActivated {
		get { return isActivated; }
	}


	// Use this for initialization
	public virtual void Start () {
		// Needs a child named PowerPointBase.
		indicator = transform.Find("PowerPointBase").gameObject;

		SetIndicatorColor(OffColor);
		//kickstart the spawning
		Activate();
	}

	/// <summary>
	/// The indicator eases toward currentCol every physics step; the cooldown runs only while
	/// deactivated.
	/// </summary>
	public virtual void FixedUpdate() {
		LerpIndicatorColor(currentCol, ColorChangeRate);

		//when point is not active, handle the countdown
		if (!isActivated) {
			UpdateCooldown();
		}
	}

	//updates the cooldown timer, re-activating the point when the timer reaches CoolDownTime
	private void UpdateCooldown() {
		cooldown += Time.deltaTime;

		// After CoolDownTime seconds deactivated the point reactivates and spawns a new ball.
		if (cooldown >= CoolDownTime) {
			Activate();
		}
	}

	//instantly changes the material's emission color to the provided colour
	private void SetIndicatorColor(Color col) {
		// Re-finds the indicator in case this runs before Start.
		if (indicator == null) {
			indicator = transform.Find("PowerPointBase").gameObject;
		}

		Renderer pointRender = indicator.GetComponent<Renderer>();
		Material pointMat = pointRender.material;

		pointMat.SetColor("_EmissionColor", col);
	}

	//Lerps the material's emission color to current
	//used to lerp to toCol
	private void LerpIndicatorColor(Color toCol, float rate) {
		if (indicator == null) {
			indicator = transform.Find("PowerPointBase").gameObject;
		}

		Renderer pointRender = indicator.GetComponent<Renderer>();
		Material pointMat = pointRender.material;

		Color fromCol = pointMat.GetColor("_EmissionColor");

		// Moves a fraction rate*deltaTime of the remaining gap each step, so the colour approaches
		// the target without a fixed end time.
		Color lerpCol = Color.Lerp(fromCol, toCol, rate * Time.deltaTime);
		pointMat.SetColor("_EmissionColor", lerpCol);
	}

	public virtual void Activate () {
		// The guard stops a second ball spawning while one is still waiting.
		if (isActivated) { return; }
		isActivated = true;

		//spawn a "copy" at the spawn point
		powerBall = Instantiate(powerBallPref, powerBallSpawnPoint.position, Quaternion.identity);
		currentCol = OnColor;
	}

	public virtual void Deactivate () {
		isActivated = false;
		currentCol = OffColor;
		// Restarts the countdown from zero on every deactivation.
		cooldown = 0f;
	}

	//is triggered when the powerball collides with this object
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag.Equals("Player") || other.tag.Equals("PowerContainer")) {
			/* to allow multiple power points to be collided with the powerball
			   we will check whether this particular PowerPoint is the spawning object */
			if (isActivated) {
				PlayerTriggered(other.transform);
			}
		}
	}

	//chases the triggering object with the PowerBall
	public virtual void PlayerTriggered(Transform player) {
		//notify and start the PowerBall to chase toward the player
		powerBall.GetComponent<PowerBall>().StartChasing(player);
		// Deactivates after handing over the ball, starting the respawn countdown.
		Deactivate();
	}
}
