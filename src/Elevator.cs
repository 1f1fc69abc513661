/*
 * Tappable elevator whose isLeft flag selects its Animator state, and which Jenny reads to move
 * left or right at speed. A tap flips the direction, calls Universe.MakePop and plays a sound.
 * Update shows the tutorial hint when Universe's tutorial step equals tutorialQue, and hides it
 * once the step is past.
 */
using UnityEngine;
using DG.Tweening;

public class Elevator : MonoBehaviour {
	public Animator animator;

	public bool isLeft = true;
	public float speed = 2f;
	public GameObject tutorial;
	public int tutorialQue; 
	bool tutorialShown;
    
	void Awake () {
		CheckElevator();
	}

	void CheckElevator () {
		
		if (isLeft) {
			animator.SetInteger("state",0);
		}else {
			animator.SetInteger("state",1);
		}

	}

	void OnMouseDown () {
		if (tutorial != null && tutorialShown) {
			tutorial.SetActive(false);
		}
        Universe.instance.MakePop();
				SoundManager.instance.PlayFX("elevator",SoundManager.SoundFXChannel.First,false,"sound");
        isLeft = !isLeft;
        CheckElevator();         
	}

	void Update () {
		if (tutorial != null) {
			if (tutorialQue == Universe.instance.tutorialQue && !tutorialShown) {
				tutorialShown = true;
				tutorial.GetComponent<Animator>().SetInteger("state",0);
			}

			if (Universe.instance.tutorialQue > tutorialQue) {
				tutorial.SetActive (false);
				tutorialShown = true;
			}
		}	
	}
}
