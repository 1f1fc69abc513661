/*
 * Hat that plays a tap sound while tapping is allowed; Destroy reports an achievement, hides the
 * hat and spawns an effect at its position that is removed after one second.
 */
using UnityEngine;
using DG.Tweening;

public class Hat : MonoBehaviour {
	public GameObject hat_destroing_fx;
	private bool hatSocial;
	void Start () {
		
	}

	public void Destroy () {
		SocialManager.instance.ReportAchievemnt("MadHat");
		gameObject.SetActive(false);
		GameObject fx = Instantiate(hat_destroing_fx);
		fx.transform.position = gameObject.transform.position;
		Destroy(fx,1f);
	}

	void OnMouseDown () {
		if (Universe.instance.canTap) {
			SoundManager.instance.PlayFX("tapByOther",SoundManager.SoundFXChannel.First,false,"sound");		
		}
	}
}
