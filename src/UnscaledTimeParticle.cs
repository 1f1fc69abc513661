/*
 * Keeps a particle system moving while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;


public class UnscaledTimeParticle : MonoBehaviour {

	void Update () {
		// Steps by real time only when timeScale is below 0.01.
		if (Time.timeScale < 0.01f) {
			gameObject.GetComponent<ParticleSystem> ().Simulate (Time.unscaledDeltaTime, true, false);
		}
	}
}
