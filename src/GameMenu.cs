/*
 * In-level overlay. Show picks the cookie sprites for the current stage, and the ManualUpdate
 * methods toggle the star-condition icons and their texts on request. ShowAlarmy spends one
 * Progress.Alarmy to complete the level: it sets a senior animation, tweens the camera onto the
 * senior and zooms it, then c_BT_SkipLevel waits 3 seconds and shows the win menu with zero stars.
 * Update shows the skip button once countOfRestarts reaches 3 and a rewarded video is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : Menu {
    public Animator ani;
    public Text levelText;

    public GameObject iconTap;
    public Text iconTapText;
    public GameObject iconCookie;
    public GameObject iconCookieUp;
    public GameObject iconCookieDown;

    public List<Sprite> cookies = new List<Sprite>();

    public Text countOfBoosters;

    public GameObject skipButton;
    public GameObject skipText;

    GameObject cm;

    bool skiped;

    public override void Show()
    {
        base.Show();
        ani.SetInteger("state", 0);

        skiped = false;

        // currentStage counts from 1, so stage 1 uses cookies[0]. The list needs one sprite per
        // stage.
        iconCookieUp.GetComponent<Image>().sprite = cookies[GameManager.instance.currentStage - 1];
        iconCookieDown.GetComponent<Image>().sprite = cookies[GameManager.instance.currentStage - 1];
    }

    public void BT_Pause()
    {
        GameManager.instance.SoundClick();
        MenuManager.instance.pauseMenu.Show();
        // The Hide override plays the out animation and then hides.
        MenuManager.instance.gameMenu.Hide();
    }

    public void BT_SkipLevel()
    {
        MenuManager.instance.skipLevelMenu.Show();
        if(Universe.instance != null)
        {
            Universe.instance.canTap = false;
        }
        // The skip dialog opens with time frozen and taps blocked.
        Time.timeScale = 0;
    }

    public void ShowAlarmy()
    {
        // skiped blocks a second use until the coroutine clears it. Taps are turned off before the
        // isDoings check, so a call while isDoings is true blocks taps without skipping.
        if (skiped == false)
        {
            Universe.instance.canTap = false;
            if (Universe.instance.isDoings == false)
            {
                GameManager.instance.SoundClick();
                // Zeroing the restart count makes Update hide the skip button.
                GameManager.instance.countOfRestarts = 0;
                skiped = true;

                Progress.Alarmy--;
                Senior senior = FindObjectOfType<Senior>();
             
                cm = GameObject.FindGameObjectWithTag("MainCamera");

                Jenny jenny = FindObjectOfType<Jenny>();
                
                // State 10 is used unless the senior has the hat and jenny has not started
                // jumping, in which case state 11 is used.
                if (senior.isHat == false)
                {
                    senior.animator.SetInteger("state", 10);
                }
                else
                {
                    if (jenny.startJump)
                    {
                        senior.animator.SetInteger("state", 10);
                    }
                    else
                    {
                        senior.animator.SetInteger("state", 11);
                    }
                    
                }
                
                // Moves the camera to 0.5 units above the senior over 0.5 seconds.
                iTween.MoveTo(cm, iTween.Hash("position", new Vector3(senior.transform.position.x, senior.transform.position.y + 0.5f, senior.transform.position.z),
                                                                                    "time", 0.5f,
                                                                                    "easetype", iTween.EaseType.spring));

                cm.GetComponent<Camera>().nearClipPlane = 0;

                float tempOrt = cm.GetComponent<Camera>().orthographicSize;

                // Tweens the orthographic size from its current value to 5 + coefCamera and calls
                // OsUpdate each step. OsUpdate writes through cm, which is set earlier in this
                // method.
                iTween.ValueTo(gameObject, iTween.Hash("from", tempOrt,
                                                                "to", 5f + GameManager.instance.coefCamera,
                                                                "time", 0.5f,
                                                                "easetype", iTween.EaseType.spring,
                                                                "onupdate", "OsUpdate"));
                Universe.instance.isAlarmy = true;

                StartCoroutine(c_BT_SkipLevel());
                
                (MenuManager.instance.gameMenu as GameMenu).ManualUpdate();
            }
        }
    }

    void OsUpdate(float os)
    {
        cm.GetComponent<Camera>().orthographicSize = os;
    }

    IEnumerator c_BT_SkipLevel()
    {
        AnalyticsManager.Send("booster_Used", new System.Collections.Generic.Dictionary<string, object>() { { "stage", GameManager.instance.currentStage }, { "level", GameManager.instance.currentLevel } });

        // WaitForSeconds runs on scaled time, so the 3 seconds pass only while the game is not
        // paused.
        yield return new WaitForSeconds(3);

        // The win menu shows the third star marker only if the cookie star was earned, and the
        // second only if the pop star was.
        if (Universe.instance.isCookieStar == false)
        {
            (MenuManager.instance.winMenu as WinMenu).starPosition3.SetActive(false);
        }
        else
        {
            (MenuManager.instance.winMenu as WinMenu).starPosition3.SetActive(true);
        }
        if (Universe.instance.isPopStar == false)
        {
            (MenuManager.instance.winMenu as WinMenu).starPosition2.SetActive(false);
        }
        else
        {
            (MenuManager.instance.winMenu as WinMenu).starPosition2.SetActive(true);
        }
        (MenuManager.instance.winMenu as WinMenu).countOfStars = 0;
        MenuManager.instance.winMenu.Show();
        MenuManager.instance.gameMenu.Hide();

        // Cleared only after the win menu is shown, so ShowAlarmy stays locked for the whole
        // sequence.
        skiped = false;
    }

    public void BT_Magnet()
    {
    }

    public void Update()
    {
        // The button appears only at 3 or more restarts with a video ready. While the count stays
        // at 3 or more, it is not hidden again if the video stops being ready.
        if(GameManager.instance.countOfRestarts >= 3)
        {
            if(AdsManager.instance.IsRewardedVideoReady())
            {
                skipButton.SetActive(true);
                skipText.SetActive(true);
            }
        }else 
        {
            skipButton.SetActive(false);
            skipText.SetActive(false);
        }
    }

    public void ManualUpdate()
    {
        // for things
        if (Universe.instance != null)
        {
            // Showing iconCookie hides iconCookieUp, and ManualUpdateCookie turns iconCookieUp
            // back on.
            if (Universe.instance.isCookieStar)
            {
                iconCookie.SetActive(true);
                iconCookieUp.SetActive(false);
            }
            else
            {
                iconCookie.SetActive(false);
            }

            if (Universe.instance.isPopStar)
            {
                iconTap.SetActive(true);
            }
            else
            {
                iconTap.SetActive(false);
            }
        }
        
    }

    public void ManualUpdateLevel()
    {
        levelText.text = "Level " + GameManager.instance.currentLevel;
    }
    public void ManualUpdateCookie()
    {
        iconCookieUp.SetActive(true);
    }
    public void ManualUpdateCount(int count)
    {
        iconTapText.text = count.ToString();
    }

    /// <summary>
    /// Plays the out animation, then hides without waiting for it.
    /// </summary>
    public override void Hide()
    {
        ani.SetInteger("state", 1);
        base.Hide();
    }

    public void A_Hide()
    {
        base.Hide();
    }
}
