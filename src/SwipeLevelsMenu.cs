/*
 * Drags a horizontal row of level pages with the finger and, when the swipe ends, turns to the
 * next or previous page or returns to the current one. OnEnable subscribes the three swipe
 * handlers and OnDisable removes them. During a drag, On_Swipe moves the menus object relative to
 * the current page read from scriptMenu. On_SwipeEnd picks the page action through the three
 * UnityEvents and starts Canswipe, which blocks the next decision for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SwipeLevelsMenu : MonoBehaviour
{
    /// <summary>
    /// Cleared by Canswipe for 0.5 s after each swipe end; On_Swipe and On_SwipeEnd check it, so
    /// dragging does not move the pages meanwhile.
    /// </summary>
    public bool canSwipe;
    private bool canSwipeManual = true;
    private float time;
    /// <summary>
    /// Screen pixels per menu unit; stays 1 until OnEnable sets it.
    /// </summary>
    private float coefScreen = 1;
    /// <summary>
    /// Page width in menu units; the menus object rests at x = -WW * curToggle.
    /// </summary>
    private int WW;
    private int countOfStages;

    private string typeMenu = "stage";

    public UnityEngine.Events.UnityEvent doTween;
    public UnityEngine.Events.UnityEvent BT_Right;
    public UnityEngine.Events.UnityEvent BT_Left;

    public GameObject menus;
    public LevelsMenu scriptMenu;

    // Use this for initialization
    void Awake()
    {
        // Copied once, so scriptMenu must be assigned in the Inspector before Awake, and later
        // changes to it are not seen here.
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

        // Recomputed on every enable; e.g. a 2160-pixel-wide screen with WW 1080 gives 2, so each
        // screen pixel of drag moves the pages half a unit.
        coefScreen = (float)Screen.width / WW;
   
        // Subscribed here and removed in OnDisable, so re-enabling never adds a second copy of
        // each handler and a disabled menu receives no swipes.
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
    }

    /// <summary>
	/// Unsubscribe to events
	/// </summary>
	private void UnsubscribeEvent()
    {
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    void On_SwipeStart(Gesture gesture)
    {
    }

    void BT_Return()
    {
        doTween.Invoke();
    }

    void On_SwipeEnd(Gesture gesture)
    {
        if (canSwipe && canSwipeManual)
        {
            float length = Mathf.Abs(gesture.startPosition.x - gesture.position.x) / coefScreen;

            // Only drags longer than WW / 2.2 menu units turn the page; with WW 1080 that is
            // about 491 units, and shorter ones go back.
            if (length > WW / 2.2f)
            {
                // A leftward swipe reveals the page to the right, hence the crossed event names;
                // up, down or other directions fall through to BT_Return.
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
            // Finger travel since the swipe began, in menu units, positive when the finger moves
            // right; e.g. coefScreen 2 and a 400-pixel drag to the left give -200.
            float realPosition = -(gesture.startPosition.x - gesture.position.x) / coefScreen;

            // Divided by coefScreen a second time and halved, so with coefScreen 2 the -200 above
            // becomes -50; used to resist dragging past the ends.
            float realLimitedPosition = ((realPosition / coefScreen) / 2);

            float dragDistance = gesture.startPosition.x - gesture.position.x;

            // Shrinks from 1 toward 0 as the drag grows and is floored at 0.5; e.g. WW 1080 and an
            // 810-pixel drag give 0.25, raised to 0.5.
            time = ((WW - Mathf.Abs(dragDistance)) / WW);

            if (time < 0.5f)
            {
                time = 0.5f;
            }

            // Moves only for a recognized direction and while the rightward offset stays under one
            // page width.
            if (gesture.swipe != EasyTouch.SwipeDirection.Other && realPosition < WW)
            {
                if(scriptMenu.curToggle == 0)
                {
                    // On the first page a rightward drag (dragDistance < 0) has no page to reveal, so it
                    // uses the reduced offset; a leftward drag follows the finger.
                    if (dragDistance< 0)
                    {
                        menus.transform.localPosition = new Vector3(-WW * scriptMenu.curToggle + realLimitedPosition, menus.transform.localPosition.y, menus.transform.localPosition.z);
                    }
                    else
                    {
                        menus.transform.localPosition = new Vector3(-WW * scriptMenu.curToggle + realPosition, menus.transform.localPosition.y, menus.transform.localPosition.z);
                    }
                }
                else if(scriptMenu.curToggle == countOfStages - 1)
                {
                    // On the last page, index countOfStages - 1, the leftward drag is the one held
                    // back.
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
                    // Middle pages follow the finger fully; e.g. curToggle 2, WW 1080 and an
                    // offset of -200 place the menus at x = -2360.
                    menus.transform.localPosition = new Vector3(-WW * scriptMenu.curToggle + realPosition, menus.transform.localPosition.y, menus.transform.localPosition.z);
                }
            }
        }
    }
}
