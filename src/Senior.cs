/*
 * Shows or hides the hat object in Awake according to isHat. Junior calls Win, which plays
 * animator state 3 and reports an achievement only the first time for this instance; senior is the
 * object whose collider Junior tests.
 */
using UnityEngine;

public class Senior : MonoBehaviour {
    public bool isHat;
    public Animator animator;
    public GameObject hat;
    public GameObject senior;
    private bool winReported;
	// Use this for initialization
	void Awake ()
    {
        CheckHat();
    }

    void CheckHat()
    {
        if (isHat)
        {
            hat.SetActive(true);
        }
        else
        {
            hat.SetActive(false);
        }
    }

    public void Win()
    {
        animator.SetInteger("state", 3);
        if (!winReported)
        {
            winReported = true;
            SocialManager.instance.ReportAchievemnt("WakeUp");
        }
    }
}
