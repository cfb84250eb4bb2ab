/*
 * Turns off the attached Light at start when the quality level is qualityToDisable or lower.
 */
using UnityEngine;

public class DisableLightOnQualitySetting : MonoBehaviour {

	public int qualityToDisable;

	void Start () {
		if(QualitySettings.GetQualityLevel() <= qualityToDisable) {
			GetComponent<Light>().enabled = false;
		}
	}
	
	void Update () {
	
	}
}
