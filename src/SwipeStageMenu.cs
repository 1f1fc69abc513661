/*
 * Lets a finger drag the stage pages sideways and, on release, either advances, goes back, or
 * returns to the page it started on. The handlers are attached to EasyTouch only between OnEnable
 * and OnDisable. On_Swipe recomputes the menus position on every drag update from the page index
 * in scriptMenu, with softened movement beyond the first and last page. On_SwipeEnd hands the
 * outcome to the Inspector-wired events, then Canswipe holds further page turns off for 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SwipeStageMenu : MonoBehaviour
{
    /// <summary>
    /// Public, so other components can read or set it; Canswipe toggles it around each page
    /// decision.
    /// </summary>
    public bool canSwipe;
    private bool canSwipeManual = true;
    private float time;
    private float coefScreen = 1;
    /// <summary>
    /// Width of one page in the menus object's local units, copied from scriptMenu.
    /// </summary>
    private int WW;
    /// <summary>
    /// Page index treated as the right edge: curToggle equal to it selects the held-back branch.
    /// </summary>
    private int countOfStages;

    private string typeMenu = "stage";

    public UnityEngine.Events.UnityEvent doTween;
    public UnityEngine.Events.UnityEvent BT_Right;
    public UnityEngine.Events.UnityEvent BT_Left;

    public GameObject menus;
    public StageMenu scriptMenu;

    // Use this for initialization
    void Awake()
    {
        // Read once here; if StageMenu fills these values in its own Awake, the order between the
        // two objects decides what is copied.
        WW = scriptMenu.WW;
        countOfStages = scriptMenu.countOfStages;
        time = scriptMenu.time;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnEnable()
    {
        canSwipe = true;

        // Cast to float so a screen narrower than WW gives a fraction, e.g. 720 / 1080 ≈ 0.67,
        // rather than 0.
        coefScreen = (float)Screen.width / WW;
   
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
    }

    /// <summary>
	/// Unsubscribe to events
	/// </summary>
	private void UnsubscribeEvent()
    {
        // Must remove the same method groups that OnEnable added, or EasyTouch keeps calling into
        // this component.
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    void On_SwipeStart(Gesture gesture)
    {
    }

    void BT_Return()
    {
        // Fires doTween, the event used whenever a swipe does not change page: too short or not
        // horizontal.
        doTween.Invoke();
    }

    void On_SwipeEnd(Gesture gesture)
    {
        // Releases during Canswipe's half-second pause are ignored entirely.
        if (canSwipe && canSwipeManual)
        {
            // Horizontal distance in local units regardless of sign; the direction comes from
            // gesture.swipe instead.
            float length = Mathf.Abs(gesture.startPosition.x - gesture.position.x) / coefScreen;

            if (length > WW / 2.2f)
            {
                // Compared by enum name; Left moves on to the next page through BT_Right.
                if (gesture.swipe.ToString() == "Left")
                {
                    BT_Right.Invoke();
                    StartCoroutine(Canswipe());
                }
                else if (gesture.swipe.ToString() == "Right")
                {
                    BT_Left.Invoke();
                    StartCoroutine(Canswipe());
                }
                else
                {
                    BT_Return();
                    StartCoroutine(Canswipe());
                }
            }
            else
            {
                BT_Return();
                StartCoroutine(Canswipe());
            }
        }
    }

    IEnumerator Canswipe()
    {
        canSwipe = false;
        yield return new WaitForSeconds(0.5f);
        canSwipe = true;
    }

    private void On_Swipe(Gesture gesture)
    {
        if (canSwipe && canSwipeManual)
        {
            // Negated so a rightward drag gives a positive offset, matching the menus moving right
            // to show earlier pages.
            float realPosition = -(gesture.startPosition.x - gesture.position.x) / coefScreen;

            // Damped offset realPosition / coefScreen / 2; e.g. coefScreen 1 halves the drag,
            // coefScreen 2 quarters it.
            float realLimitedPosition = ((realPosition / coefScreen) / 2);

            float dragDistance = gesture.startPosition.x - gesture.position.x;

            // Remaining fraction of one page width, floored at 0.5 below.
            time = ((WW - Mathf.Abs(dragDistance)) / WW);

            if (time < 0.5f)
            {
                time = 0.5f;
            }

            // The realPosition < WW test stops a rightward drag from reaching a full page or more;
            // leftward drags are not bounded here.
            if (gesture.swipe != EasyTouch.SwipeDirection.Other && realPosition < WW)
            {
                if(scriptMenu.curToggle == 0)
                {
                    if (dragDistance< 0)
                    {
                        menus.transform.localPosition = new Vector3(-WW * scriptMenu.curToggle + realLimitedPosition, menus.transform.localPosition.y, menus.transform.localPosition.z);
                    }
                    else
                    {
                        menus.transform.localPosition = new Vector3(-WW * scriptMenu.curToggle + realPosition, menus.transform.localPosition.y, menus.transform.localPosition.z);
                    }
                }
                else if(scriptMenu.curToggle == countOfStages)
                {
                    // At the right edge a leftward drag (dragDistance > 0) uses the damped offset, so the
                    // last page moves only part of the finger's distance.
                    if (dragDistance > 0)
                    {
                        menus.transform.localPosition = new Vector3(-WW * scriptMenu.curToggle + realLimitedPosition, menus.transform.localPosition.y, menus.transform.localPosition.z);
                    }
                    else
                    {
                        menus.transform.localPosition = new Vector3(-WW * scriptMenu.curToggle + realPosition, menus.transform.localPosition.y, menus.transform.localPosition.z);
                    }
                }
                else
                {
                    // The base position -WW * curToggle keeps the current page in view, and the
                    // finger offset is added on top.
                    menus.transform.localPosition = new Vector3(-WW * scriptMenu.curToggle + realPosition, menus.transform.localPosition.y, menus.transform.localPosition.z);
                }
            }
        }
    }
}
