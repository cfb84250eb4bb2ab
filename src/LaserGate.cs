/*
 * Draws a laser between two child emitters using two line renderers, and kills a Player-tagged
 * object its beam hits. Start reads the emitters, colors them and fits the trigger box between
 * them. Each physics step, UpdateBeam redraws the beams. While the trigger count is zero, the main
 * beam spans the full gap. Once anything is inside, each emitter raycasts toward the other and its
 * beam stops at the first hit.
 */
using UnityEngine;

public class LaserGate : MonoBehaviour {
	//use 2 line renderers to draw the straight lines
	public LineRenderer mainBeam;
	public LineRenderer secBeam;

	//the lines will be drawn from the sources
	private Transform emitter1;
	private Transform emitter2;

	private Transform emitFlash1;
	private Transform emitFlash2;

	public GameObject flashEffect1;
	public GameObject flashEffect2;

	public float widthNoise = 0.2f;
	public float beamWidth = 1f;
	public float beamSpeed = 1f;
	
	public Color beamColor = Color.white;
	
	/// <summary>
	/// Vertex count of each beam; with 3, StretchAccross puts points at 0, 0.5 and 1 of the way.
	/// </summary>
	public int segments = 2;

	/// <summary>
	/// UpdateBeam overwrites this every step from the trigger count, so its inspector value does
	/// not last.
	/// </summary>
	public bool raycasting = false;

	/* when raycasting, the laser beam will end with the 1st collider - the object we pointed at.
	   instead of creating lines to represent light rays.
	   this is MORE accurate and could help players rotate before they burn themselves with the beam.
	 */

	public bool activated = true;

	/// <summary>
	/// Goes up on each trigger enter and down on each exit; above zero it switches the gate to
	/// raycasting.
	/// </summary>
	private int objsInTrigger;
	public int initObjsInTrigger = 0;

	void Start() {
		// Child order matters: children 0 and 1 are the emitters, and each emitter's child 0 is
		// its flash.
		emitter1 = transform.GetChild(0);
		emitter2 = transform.GetChild(1);

		emitFlash1 = emitter1.GetChild(0);
		emitFlash2 = emitter2.GetChild(0);

		SetupBeam(mainBeam);
		SetupBeam(secBeam);

		emitFlash1.GetComponent<Renderer>().material.SetColor("_Color", beamColor * 2f);
		emitFlash2.GetComponent<Renderer>().material.SetColor("_Color", beamColor * 2f);

		flashEffect1.GetComponent<Renderer>().material.SetColor("_Color", beamColor * 2f);
		flashEffect2.GetComponent<Renderer>().material.SetColor("_Color", beamColor * 2f);

		//set collider position and scale to move it to the middle of the beam(s)

		BoxCollider2D bCol = GetComponent<BoxCollider2D>();
		// Halving the sum of the local y values gives their midpoint, e.g. emitters at y 4 and -2
		// with equal x give center 1 and height 6.
		float yDist = emitter1.localPosition.y + emitter2.localPosition.y;
		bCol.offset = new Vector2(0, yDist / 2f);
		yDist = Vector2.Distance(emitter1.localPosition, emitter2.localPosition);
		bCol.size = new Vector2(bCol.size.x, yDist);




		objsInTrigger = initObjsInTrigger;

		// Only stores the flag; the beams change on the next FixedUpdate.
		SetActivated(activated);
	}

	void SetupBeam(LineRenderer beam) {
		StretchAccross(beam, emitter1.position, emitter2.position);
		
		beam.SetColors(beamColor, beamColor);
	}

	void StretchAccross(LineRenderer beam, Vector2 fromPos, Vector2 endPos) {
		beam.SetVertexCount(segments);

		for (int i = 0; i < segments; i++) {
			//this will give us a 0 -> 1 value once every segment
			float progress = (float)i / (segments - 1);
			Vector3 tP = fromPos;
			Vector3 nP = endPos;
			nP.z = -0.1f;
			tP.z = -0.1f;
			beam.SetPosition(i, tP * (1f - progress) + nP * progress);
		}
	}

	void UpdateBeam() {
		if (!activated) {
			mainBeam.gameObject.SetActive(false);
			secBeam.gameObject.SetActive(false);
			raycasting = false;
			emitFlash1.gameObject.SetActive(false);
			emitFlash2.gameObject.SetActive(false);
			return;
		}

		emitFlash1.gameObject.SetActive(true);
		emitFlash2.gameObject.SetActive(true);
		mainBeam.gameObject.SetActive(true);

		if (objsInTrigger > 0) {
			raycasting = true;
		} else {
			raycasting = false;
		}


		if (raycasting) {
			RaycastHit2D hit = new RaycastHit2D();

			// The ray length is the emitter gap, so nothing past the far emitter is hit.
			Vector2 dir = (emitter2.position - emitter1.position).normalized;
			float mag = Vector2.Distance(emitter1.position, emitter2.position);
			Vector2 start = (Vector2)emitter1.position + dir * 0.1f;
			
			// The assignment inside the condition relies on RaycastHit2D converting to true only
			// when a collider was hit.
			if (hit = Physics2D.Raycast(start, dir, mag)) {
				if (hit.transform.tag.Equals("Player")) {
					hit.transform.gameObject.GetComponent<BallManager>().KillPlayer(false);
				}
				StretchAccross(mainBeam, emitter1.position, hit.point);
				flashEffect1.SetActive(true);
				flashEffect1.transform.position = hit.point;
			} else {
				flashEffect1.SetActive(false);
				StretchAccross(mainBeam, emitter1.position, emitter2.position);
			}

			// The reverse beam is only traced while the second emitter is active.
			if (emitter2.gameObject.activeSelf) {
				dir = (emitter1.position - emitter2.position).normalized;
				start = (Vector2)emitter2.position + dir * 0.1f;

				if (hit = Physics2D.Raycast(start, dir, mag)) {
					if (hit.transform.tag.Equals("Player")) {
						hit.transform.gameObject.GetComponent<BallManager>().KillPlayer(false);
					}

					secBeam.gameObject.SetActive(true);
					StretchAccross(secBeam, emitter2.position, hit.point);
					flashEffect2.SetActive(true);
					flashEffect2.transform.position = hit.point;
				} else {
					flashEffect2.SetActive(false);
					secBeam.gameObject.SetActive(false);
				}
			}
		} else {
			// With nothing in the trigger, no ray is cast and the main beam alone spans emitter to
			// emitter.
			flashEffect1.SetActive(false);
			flashEffect2.SetActive(false);
			secBeam.gameObject.SetActive(false);
			StretchAccross(mainBeam, emitter1.position, emitter2.position);
		}
	

		//scroll the main beam's texture
		mainBeam.gameObject.GetComponent<Renderer>().material.SetFloat("_AddTex", Time.frameCount * -0.05f * beamSpeed * 10);

		//set working width
		mainBeam.SetWidth(beamWidth, beamWidth);
		secBeam.SetWidth(beamWidth, beamWidth);
	}

	void FixedUpdate() {
		UpdateBeam();
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		objsInTrigger++;
	}
	
	
	void OnTriggerExit2D(Collider2D other) {
		objsInTrigger--;
	}


	public void SetActivated(bool isOn) {
		activated = isOn;
	}
}
