/*
 * Drives a tappable creature that is either ice or normal. Awake uses the BoxCollider2D if one is
 * present, otherwise the CircleCollider2D, gives it the ice or dynamic physics material, and
 * starts the animator in state 5 for ice or 0 otherwise. A normal creature idles through a random
 * animation loop and bursts, playing animator state 3, when tapped or when it touches a spike; an
 * ice one only plays a tap sound. Elevator contact makes Update drive its horizontal velocity, and
 * Update also steps its tutorial prompt against Universe.tutorialQue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Monster : MonoBehaviour
{
    public bool isIce;
    public Animator animator;
    public GameObject burst_fx;
    public PhysicsMaterial2D iceMaterial;
    public PhysicsMaterial2D dynamicMaterial;
    private Rigidbody2D rb;
    private BoxCollider2D bc;
    private bool stopAnimate;
    private bool isCircle;
    private CircleCollider2D cc;
    [HideInInspector]
    public bool isTeleporting;
    public GameObject tutorial;
    public int tutorialQue;
    private bool tutorialShown;
    private bool move;
    private Elevator elevator;
    // Use this for initialization
    void Awake()
    {

        bc = gameObject.GetComponent<BoxCollider2D>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        if (bc == null)
        {
            cc = gameObject.GetComponent<CircleCollider2D>();
            // isCircle decides which collider later material changes go to, since bc is null in
            // this case.
            isCircle = true;
        }
        CheckIce();
        ChangeToIce();
    }
    void Start()
    {
        // Ice creatures get no idle loop.
        if (!isIce)
        {
        StartCoroutine(ChangeStates());
        }
    }
    IEnumerator ChangeStates()
    {

        // The float Random.Range gives a pause anywhere from 0 to 4 seconds before state 1, then 0
        // to 2 seconds before returning to state 0.
        yield return new WaitForSeconds(Random.Range(0f, 4f));

        if (!stopAnimate)
        { 
            animator.SetInteger("state", 1);
        }

        yield return new WaitForSeconds(Random.Range(0f, 2f));

        if (!stopAnimate)
        { 
            animator.SetInteger("state", 0);
        }

        // Each pass starts a fresh copy of itself, so the idle cycle repeats for the object's
        // life; stopAnimate only gates the two state changes.
        StartCoroutine(ChangeStates());
    }
    void CheckIce()
    {
        if (isIce)
        {
            animator.SetInteger("state", 5);
        }
        else
        {
            animator.SetInteger("state", 0);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Ice creatures ignore spikes.
        if (coll.gameObject.GetComponent<Spike>()&&!isIce)
        {
            stopAnimate = true;
            StopCoroutine(ChangeStates());
            DoBurst();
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
    void ChangeToIce()
    {
        if (isIce)
        {
            if (isCircle)
            {
                cc.sharedMaterial = iceMaterial;
            }
            else
            {
                bc.sharedMaterial = iceMaterial;
            }
        }
        else
        {
            if (isCircle)
            {
                cc.sharedMaterial = dynamicMaterial;
            }
            else
            {
                bc.sharedMaterial = dynamicMaterial;
            }
        }
    }

    void OnMouseDown()
    {
        if (tutorial != null)
        {
            if (tutorialShown)
            {
                tutorial.SetActive(false);
            }
        }

        if (Universe.instance != null)
        {

            // With a Universe present, taps act only while canTap is set and a burst also counts a
            // pop; without one, a normal creature bursts with no pop counted.
            if (Universe.instance.canTap)
            {
                if (!isIce)
                {

                    stopAnimate = true;
                    StopCoroutine(ChangeStates());
                    DoBurst();
                    Universe.instance.MakePop();
                }
                else
                {
                    SoundManager.instance.PlayFX("tapByOther", SoundManager.SoundFXChannel.First);
                }
            }
        }
        else
        {
            if (!isIce)
            {
                stopAnimate = true;
                StopCoroutine(ChangeStates());
                DoBurst();
            }
            else
            {
                SoundManager.instance.PlayFX("tapByOther", SoundManager.SoundFXChannel.First);
            }
        }
    }
    /// <summary>
    /// DoJump and ReturnDefaultState form a pair: the first pauses the idle changes and sets state
    /// 2, the second resumes them at state 0.
    /// </summary>
    public void DoJump()
    {
        stopAnimate = true;
        StopCoroutine(ChangeStates());
        animator.SetInteger("state", 2);

    }
    void ReturnDefaultState()
    {
        stopAnimate = false;
        animator.SetInteger("state", 0);
    }

    void Update()
    {
        if (tutorial != null)
        {
           
                // The prompt is shown when Universe.tutorialQue equals this object's value and
                // hidden once the counter passes it.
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
        // Elevator motion overwrites the velocity each frame, moving the body at elevator.speed
        // along x with y set to 0.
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
    }

    void DoBurst()
    {
        animator.SetInteger("state", 3);
    }

    /// <summary>
    /// Hides the creature and leaves a burst effect at its position, which is destroyed after 2
    /// seconds.
    /// </summary>
    void DoCloud()
    {
        gameObject.SetActive(false);
        GameObject cloud = Instantiate(burst_fx);
        cloud.transform.position = gameObject.transform.position;

        Destroy(cloud, 2);
    }
}
