/*
 * Raises the Universe win or lose flag when a Universe instance exists.
 */
using UnityEngine;

public class CheckStates : MonoBehaviour {

	public void DoLose () {
		if (Universe.instance != null) {
			Universe.instance.isLose = true;
		}
	}

	public void DoWin () {
		if (Universe.instance != null) {
			Universe.instance.isWin = true;
		}
	}
}
