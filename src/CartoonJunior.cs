/*
 * Component with empty Start and Update; it adds no behaviour.
 */
using UnityEngine;
using DG.Tweening;

public class CartoonJunior : MonoBehaviour {

	void Start () {
		
	}

	void Update () {
	}
}
