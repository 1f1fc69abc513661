/*
 * Collectible cookie whose sprite depends on the stage. The first touch by an object named Junior
 * or Jenny marks it collected in Universe, stops its movement, refreshes the game menu and plays a
 * sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cookie : MonoBehaviour {
	public Animator animator;
	public List<Sprite> cookies = new List<Sprite>();
	private bool collected;
	// Use this for initialization
	void Awake () {

		if (GameManager.instance == null) {
			GetComponent<SpriteRenderer>().sprite = cookies[0];	
		}else {
			// currentStage counts from 1, so stage 1 uses cookies[0]; the list needs a sprite for
			// every stage.
			GetComponent<SpriteRenderer>().sprite = cookies[GameManager.instance.currentStage - 1];	
		}		
	}

	void OnTriggerEnter2D (Collider2D coll) {
		if (coll.gameObject.name == "Junior" || coll.gameObject.name == "Jenny") {
			if (!collected) {
				collected = true;
				animator.SetInteger("state",1);
				gameObject.GetComponent<MoveObjectByPoints> ().enabled = false;
				Universe.instance.cookieCollected = true;

				if (GameManager.instance != null) {
					(MenuManager.instance.gameMenu as GameMenu).ManualUpdateCookie();	
				}
				SoundManager.instance.PlayFX("cookie",SoundManager.SoundFXChannel.First,false,"sound");	
			}
		}
	}

	void Update () {
		if (Universe.instance.preWin) {
				animator.SetInteger("state",-1);
				gameObject.GetComponent<MoveObjectByPoints> ().enabled = false;
		}
	}
}
