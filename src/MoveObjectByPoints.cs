/*
 * Moves a Rigidbody2D through a list of waypoints, pausing delayInPoint seconds at each, then back
 * to where it started, and repeats. Awake hides the waypoint objects and drops null entries.
 * FixedUpdate asks UpdateVelocity for a velocity and moves the body by one fixed step of it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveObjectByPoints : MonoBehaviour {
    public List<GameObject> points = new List<GameObject>();
    public float delayInPoint;
    public float speed = 5f;
    private Vector3 startPosition;
    private Vector3 heading;
    private float distance;
    private Vector3 directions;
    private Vector3 velocity;
    private Rigidbody2D rb;
    private Vector3 nextPoint;
    private int currPoint;
    private bool inPont;
	// Use this for initialization
	void Awake () {
        rb = gameObject.GetComponent<Rigidbody2D>();
        startPosition = gameObject.transform.position;
        if (points.Count > 0)
        {
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i] != null)
                {
                    points[i].gameObject.SetActive(false);
                }
                else
                {
                    // Stepping i back keeps the entry that shifts into slot i from being skipped:
                    // [A, null, B] becomes [A, B], and B is still checked.
                    points.Remove(points[i]);
                    i--;
                }
            }
        }
    }

    void UpdateVelocity()
    {
        if (inPont)
        {
            velocity = Vector3.zero;
        }
        else
        {
            Moving();
        }
    }
    void Moving()
    {
        // A currPoint of -1 marks the return leg, whose target startPosition was already placed in
        // nextPoint.
        if (currPoint >= 0)
        {
            nextPoint = points[currPoint].transform.position;
        }

        heading = nextPoint - transform.position;
        distance = heading.magnitude;

        directions = heading / distance;

        velocity = directions * speed;

        // Within 0.1 units the target advances; with two points the order is 0, 1, then -1 for the
        // start, then 0 again.
        if (distance <= 0.1f)
        {
            currPoint++;
            if(currPoint== points.Count)
            {
                nextPoint = startPosition;
                currPoint = -1;
            }
            // While the pause runs, inPont makes UpdateVelocity return zero, so the body waits at
            // the point.
            StartCoroutine(ChangeInPoint());
        }
    }
    IEnumerator ChangeInPoint()
    {
        inPont = true;
        yield return new WaitForSeconds(delayInPoint);
        inPont = false;
    }
    void FixedUpdate()
    {
        if (points.Count > 0)
        {
            UpdateVelocity();
            Vector2 pos =transform.position + velocity * Time.fixedDeltaTime;
            Vector2 position = new Vector2(pos.x + 0.001f, pos.y + 0.001f);
            rb.MovePosition(position);
        }
    }

    // Update is called once per frame
    void Update () {

	}
}
