/*
 * Shows a powered flag by setting the PowerIndicator child's emission color to onCol or offCol.
 */
using UnityEngine;

public class PowerContainer : MonoBehaviour {
	private GameObject indicator;
	public bool powered = false;
	public Color offCol = Color.black;
	public Color onCol = Color.white;

	// Use this for initialization
	void Start () {
		indicator = transform.FindChild("PowerIndicator").gameObject;

		// Applies the inspector value once so the indicator matches it from the start.
		SetPowered(powered);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetPowered(bool isPowered) {
		if (isPowered) {
			indicator.GetComponent<Renderer>().material.SetColor("_EmissionColor", onCol);
		} else {
			indicator.GetComponent<Renderer>().material.SetColor("_EmissionColor", offCol);
		}

		powered = isPowered;
	}
}
