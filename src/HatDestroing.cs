/*
 * Hat-break effect that spins and pushes each piece on Start, then fades the pieces and disables
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class HatDestroing : MonoBehaviour {
	public List<GameObject> partsOfHat = new List<GameObject>();
	void Start () {

		foreach (var r in partsOfHat) {			
			r.GetComponent<Rigidbody2D>().AddTorque(Random.Range (1,360));			
			r.GetComponent<Rigidbody2D>().AddForce(transform.forward*2f);
		}

		StartCoroutine(CrossFadeAlpha());			
	}

	IEnumerator CrossFadeAlpha () {
		// 30 steps of 0.01 lower alpha by 0.3 in total, so an opaque piece ends at 0.7 alpha.
		for (int i = 0; i < 30; i++) {
			foreach (var r in partsOfHat) {
				Color t = r.GetComponent<SpriteRenderer>().color;
				t.a -= 0.01f;
				r.GetComponent<SpriteRenderer>().color = t;
			}
			yield return new WaitForFixedUpdate();
		}
		gameObject.SetActive(false);
	}
	
	void Update () {
	}
}
