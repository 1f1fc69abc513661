/*
 * Bounces this body off objects tagged jumper. The collision records the jumper, Update checks
 * each frame that the two still touch, and DoJump calls the jumper's Monster.DoJump and pushes
 * this body along the jumper's rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class JumperChecker : MonoBehaviour {

    private bool collJumper;

	private GameObject jumper;

	Rigidbody2D rb;
    

    public int powerOfJump = 55;
	private bool jumped;

	

	void Awake () {		
		rb = gameObject.GetComponent <Rigidbody2D> ();
	}		

	void CheckJumper () {						
		if (collJumper) {
			DoJump();								
		}	
		
	}

    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag == "jumper") {
				jumper = coll.gameObject;						
        }		  
    }

	void DoJump () {
		if (!jumped ) {			
			StartCoroutine(Jumped());		
			jumper.GetComponent <Monster>().DoJump();						
			rb.velocity = Vector2.zero;
			// The force follows the jumper's tilt. At rotation 30 the angle is -0.52 rad, so x =
			// 55·sin(-30°) = -27.5 and y ≈ 47.6.
			float angle = -Mathf.Deg2Rad * jumper.GetComponent <Rigidbody2D>().rotation;			
			float y = powerOfJump * Mathf.Cos(angle);
			float x = powerOfJump * Mathf.Sin(angle);

			rb.AddForceAtPosition (new Vector2 (x, y), rb.gameObject.transform.position);
		}
	}

	/// <summary>
	/// jumped blocks repeats for 0.1 s, so lasting contact does not fire a jump every frame.
	/// </summary>
	IEnumerator Jumped () {
		jumped = true;		
		yield return new WaitForSeconds(0.1f);
		jumped = false;
	}

	void Update () {	    		

		if (jumper != null) {
			if ((gameObject.GetComponent <Collider2D> ().IsTouching (jumper.GetComponent <Collider2D> ()))) {
				collJumper = true;
			} else {
				collJumper = false;
			}
		}

		CheckJumper();
	}
} 
