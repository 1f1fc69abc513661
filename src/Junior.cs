/*
 * Controls a character that starts either hovering kinematically or falling under physics, and
 * wins the level by coming to rest in contact with a Senior. A tap on a hovering character drops
 * it, spawns a burst effect and counts a pop through Universe.MakePop. Collision handlers record
 * the touched Senior, react to spikes and the DeadLine trigger by setting Universe.isDoings, and
 * track elevator contact. Each Update first runs CheckWin, then applies elevator motion, refreshes
 * the Senior contact flag and steps the tutorial prompt.
 */
using UnityEngine;
using System;

public class Junior : MonoBehaviour {
    public Animator animator;
    public GameObject burstWings_fx;
    public bool isFly;
    private Rigidbody2D rb;
    [HideInInspector]
    public bool isTeleporting;
    public GameObject tutorial;
    public int tutorialQue;
    private bool tutorialShown;
    private bool collSenior;
    private bool spiked;
    private GameObject senior;
    private bool move;
    private Elevator elevator;
    private bool fall;
    // Use this for initialization
    void Awake () {
        rb = gameObject.GetComponent<Rigidbody2D>();
        // A hovering character starts kinematic, so gravity does not act on it until a tap clears
        // isFly.
        if (isFly)
        {
            animator.SetInteger("state", 5);
            rb.isKinematic = true;
        }
        else
        {
            animator.SetInteger("state", 0);
            rb.isKinematic = false;
        }
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.name == "senior"&& !Universe.instance.isAlarmy)
        {
            // The parent is kept because the Senior component lives there; its senior field names
            // the child whose collider Update tests for contact.
            senior = coll.gameObject.transform.parent.gameObject;
        }
        if (coll.gameObject.GetComponent<Spike>() && !Universe.instance.isAlarmy)
        {
            
            Universe.instance.isDoings = true;
            rb.velocity = Vector2.zero;
            float angle = -0.0f;
            // With angle 0 the force is (25·sin 0, 25·cos 0) = (0, 25), a straight upward kick
            // applied at the body's own position right after its velocity is zeroed.
            float AddSpeedVertical = 25f * Mathf.Cos(angle);
            float AddSpeedHorizontal = 25f * Mathf.Sin(angle);
            rb.AddForceAtPosition(new Vector2(AddSpeedHorizontal, AddSpeedVertical), rb.gameObject.transform.position);
            animator.SetInteger("state", -1);
            // The spiked flag limits the achievement report to the first spike hit of this
            // instance, and it is reported only when a GameManager exists.
            if (!spiked)
            {
                spiked = true;
                if (GameManager.instance != null)
                {
                    SocialManager.instance.ReportAchievemnt("Yoggi");
                }
            }
        }
        if (coll.gameObject.GetComponent<Elevator>())
        {
            move = true;
            elevator = coll.gameObject.GetComponent<Elevator>();
        }
    }
    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.GetComponent<Elevator>())
        {
            move = false;
            elevator = null;
        }
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.name== "DeadLine"&& !Universe.instance.isAlarmy)
        {
            animator.SetInteger("state", -1);
            Universe.instance.isDoings = true;
            if (!fall)
            {
                fall = true;
                if (GameManager.instance != null)
                {
                    SocialManager.instance.ReportAchievemnt("Dogged");
                }
            }
        }
    }

    void CheckWin()
    {
        if (collSenior && !Universe.instance.isAlarmy)
        {
            // Rotation is folded so that any near-right angle passes: -91.3 gives 91.3, rounds to
            // 91, and 91 mod 90 = 1, which lies inside 0 to 2.
            double angle = Math.Round(Math.Abs(rb.rotation)) % 90;
            float velDelta = 0.01f;
            // Both velocity components must be within 0.01, so the character has to be at rest
            // before it can win.
            if (Math.Abs(rb.velocity.x)<= velDelta)
            {
                if (Math.Abs(rb.velocity.y) <= velDelta)
                {
                    if (angle >= 88 && angle <= 92 ||
                        angle >= 0 && angle <= 2 ||
                        angle >= 358 && angle <= 362 ||
                        angle >= 178 && angle <= 182 ||
                        angle >= 268 && angle <= 272
                        )
                    {
                        Universe.instance.preWin = true;
                        // Zeroing rotation and going kinematic freezes the character in place for
                        // the win pose.
                        rb.rotation = 0;
                        animator.SetInteger("state", 3);
                        rb.isKinematic = true;
                        senior.GetComponent<Senior>().Win();
                        Universe.instance.isDoings = true;
                    }
                }
            }
        }
    }
	void OnMouseDown () {
        if (Universe.instance != null)
        {
            if (Universe.instance.canTap)
            {
                if (isFly)
                {
                    if (tutorial != null)
                    {
                        // The tutorial is hidden on tap only if it has already been shown.
                        if (tutorialShown)
                        {
                            tutorial.SetActive(false);
                        }
                    }
                    // Only a hovering character reacts to taps; once dropped, isFly stays false
                    // and later taps do nothing.
                    isFly = false;
                    rb.isKinematic = false;

                    animator.SetInteger("state", 0);
                    GameObject cloud = Instantiate(burstWings_fx);
                    cloud.transform.position = gameObject.transform.localPosition;

                    Destroy(cloud, 2);
                    if (Universe.instance != null)
                    {
                        Universe.instance.MakePop();
                    }
                }
            }
        }
    }
    void Update()
    {
        // CheckWin runs before collSenior is refreshed below, so it uses the contact result from
        // the previous frame.
        CheckWin();
        // While on an elevator the velocity is overwritten every frame: speed 2 with isLeft gives
        // (-2, 0), which also cancels any vertical motion.
        if (move)
        {
            if (elevator.isLeft)
            {

                rb.velocity = new Vector2(-1 * elevator.speed, 0);
            }

            else
            {

                rb.velocity = new Vector2(1 * elevator.speed, 0);
            }
        }
        if (senior != null)
        {
            // Contact is polled each frame rather than taken from collision events, so collSenior
            // drops as soon as the two separate.
            if (gameObject.GetComponent<Collider2D>().IsTouching(senior.GetComponent<Senior>().senior.GetComponent<Collider2D>()))
            {
                
                collSenior = true;

            }
            else
            {
                collSenior = false;
            }
        }
        if (tutorial != null)
        {

            // Universe.tutorialQue grows by one per MakePop; with tutorialQue 1 the prompt appears
            // when the counter reaches 1 and is hidden once it reaches 2.
            if (tutorialQue == Universe.instance.tutorialQue && !tutorialShown)
            {
                tutorialShown = true;
                tutorial.GetComponent<Animator>().SetInteger("state", 0);
            }


            if (Universe.instance.tutorialQue > tutorialQue)
            {
                tutorial.SetActive(false);
                tutorialShown = true;
            }

        }
    }
}
