/*
 * Spawns a copy of the assigned prefab at this object's current position.
 */
using UnityEngine;
using DG.Tweening;

public class Attachment : MonoBehaviour {

	public GameObject attachement;

	public void AddAttachementOnScene () {
		GameObject spawned = Instantiate(attachement);
		spawned.transform.position = gameObject.transform.position;
	}
}
