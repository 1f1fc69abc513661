/*
 * Finds the object named Jenny once and forwards MakeJennyLaugh to its Jenny component.
 */
using UnityEngine;

public class JennyLaugh : MonoBehaviour {
	GameObject jenny;

	void Awake () {
		jenny = GameObject.Find("Jenny");
	}

	public void MakeJennyLaugh () {		
		if (jenny != null) {
			jenny.GetComponent<Jenny>().MakeJennyLaugh();
		}
	}
}
