using UnityEngine;
using DG.Tweening;

public class Attachment : MonoBehaviour {

	public GameObject attachement;

	public void AddAttachementOnScene () {
		GameObject temp = Instantiate(attachement);
		temp.transform.position = gameObject.transform.position;
	}
}
