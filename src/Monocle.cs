/*
 * Lets this object ride elevators: while it touches one, Update sets the body's velocity to the
 * elevator's speed along x, leftward when isLeft, with y zeroed, and leaving the elevator stops
 * this. The isTeleporting flag is set and cleared by Portal to block repeat teleports.
 */
using UnityEngine;

public class Monocle : MonoBehaviour {

    private Rigidbody2D rb;
    [HideInInspector]
    public bool isTeleporting;
    private bool move;
    private Elevator elevator;
    // Use this for initialization
    void Awake()
    {       
        rb = gameObject.GetComponent<Rigidbody2D>();
    }
    // Update is called once per frame
    void Update()
    {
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
    void OnCollisionEnter2D(Collision2D coll)
    {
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
            // The reference and the move flag are cleared together, so Update never reads elevator
            // after the contact ends.
            elevator = null;
        }
    }
}
