/*
 * Controls the Jenny character. Collisions record the hat she lands on and the elevator she rides;
 * spikes and the DeadLine trigger kill her unless Universe.isAlarmy is set. Each frame Update runs
 * CheckWin, then replaces her velocity with the elevator's direction and speed, then refreshes
 * whether she still touches the hat. CheckWin starts the win jump when she rests on the hat nearly
 * upright. It sets afterWin once hat contact ends, and MakeJennyLaugh switches her to the laugh
 * state.
 */
using UnityEngine;
using DG.Tweening;

public class Jenny : MonoBehaviour {

	public Animator animator;
	
	Rigidbody2D rb;

	[HideInInspector]
	public bool isTeleporting;
	private bool collHat;
	GameObject hat;
	private bool spiked;
	private bool move;
	private Elevator elevator;
	public bool startJump;
	void Awake () {
		rb = gameObject.GetComponent <Rigidbody2D>();
	}

	void OnValidate () {

	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.name == "hat") {			
			if (!Universe.instance.isAlarmy) {
				hat = coll.gameObject;
			}
		}	

		if (coll.gameObject.GetComponent<Spike>()) {
			if (!Universe.instance.isAlarmy) {
				Universe.instance.isDoings = true;
				rb.velocity = Vector2.zero;
				// With angle 0 the force is (0, 25), a straight upward kick applied after her
				// velocity is zeroed.
				float angle = -0f * Mathf.Deg2Rad;
				float y = 25f * Mathf.Cos(angle);
				float x = 25f * Mathf.Sin(angle);
				rb.AddForceAtPosition (new Vector2 (x, y), rb.gameObject.transform.position);
				animator.SetInteger("state",-1);	
				// spiked stops the achievement from being reported more than once per life of this
				// object.
				if (!spiked) {
					spiked = true;
					if (GameManager.instance != null) {
						SocialManager.instance.ReportAchievemnt("Yoggi");						
					}
				}
						SoundManager.instance.PlayFX("jennyDead",SoundManager.SoundFXChannel.Second,false,"sound");		
			}
		}
		
		if (coll.gameObject.GetComponent<Elevator>()) {		
			move = true;
			elevator = coll.gameObject.GetComponent<Elevator>();
		}		
	}
	void OnCollisionExit2D (Collision2D coll) {
		if (coll.gameObject.GetComponent<Elevator>()) {		
			move = false;
			elevator = null;
		}
	}

	void OnTriggerEnter2D (Collider2D coll) {
		if (coll.gameObject.name == "DeadLine") {
			if (!Universe.instance.isAlarmy) {
				animator.SetInteger("state",-1);
				Universe.instance.isDoings = true;
				if (GameManager.instance != null) {
					SocialManager.instance.ReportAchievemnt("Dogged");
				}
								
			}
		}
	}

	void CheckWin () {

		if (collHat) {
			// |rotation| is rounded and reduced mod 90 to the range 0–89, so the checks below pass
			// within about 2 degrees of a multiple of 90. For example, rotation -178.6 gives 179,
			// then 89, which passes.
			double angle = System.Math.Round (System.Math.Abs(rb.rotation)) % 90d;
			float possibleError = 0.01f;
			// She must be practically still, with both velocity components within 0.01.
			if (System.Math.Abs(rb.velocity.x) <= possibleError) {
				if (System.Math.Abs(rb.velocity.y) <= possibleError) {				
						if ((angle >=  (90 - 2)  && 
							 angle <= (90 +  2)    ) 
							||
						   (angle >=  (360 - 2) && 
							 angle <= (360 + 2)   )   
							||
						   (angle >=  (0    - 0)  && 
							 angle <= (0    + 2)   ) 
						   	||
						   (angle >=  (180 - 2) && 
							 angle <= (180 + 2))
							 ||
						   (angle >=  (270 - 2) && 
							 angle <= (270 + 2))   	     
							 ) {
							rb.rotation = 0;
							startJump = true;
							animator.SetInteger("state",3);
							// hat is non-null here because collHat is only set while hat exists,
							// but the hat may already be hidden.
							if (hat.activeSelf) {
								hat.GetComponent<Animator>().SetInteger("state",3);							
							}																
						}
				}
			}		
		}else {			
			// Once hat contact ends after the win jump started, afterWin is set on every later
			// frame until MakeJennyLaugh clears startJump.
			if (startJump) {
					animator.SetBool("afterWin",true);														
			}			
		}
	}

	public void MakeJennyLaugh () {
		startJump = false;
		animator.SetInteger("state",4);		
	}

	void OnMouseDown () {
	}

	void Update () {
		
		// CheckWin runs before the hat contact refresh below, so it sees last frame's collHat.
		CheckWin();
		
		if (move) {
			if (elevator.isLeft) {
				// On an elevator her velocity is overwritten each frame and vertical speed is
				// zeroed.
				rb.velocity = new Vector2 (-1f * elevator.speed, 0f);									
			}else {
				rb.velocity = new Vector2 (1f * elevator.speed, 0f);					
			}
		}	
		if (hat != null) {
			if (gameObject.GetComponent <Collider2D> ().IsTouching (hat.GetComponent <Collider2D> ())) {
				collHat = true;				
			} else {
				collHat = false;
			}
		}
	}
}
