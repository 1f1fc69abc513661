using UnityEngine;
using UnityEngine.UI;
using SimpleTween;
using System.Collections;

public class Shutter : MonoBehaviour
{
    CanvasGroup screenFade = null;
    public bool startStateIsHidden = false;   //Set this to be showing or hidden
    [Range(0, 5)]
    public float timeToHide = 0.5f;     //move to 0 alpha over this time
    [Range(0, 5)]
    public float timeToShow = 0.5f;     //move to 1 alpha over this time
    public Text textField;              //any text you want to display
    public GameObject logo;
    public bool isShowLogo = false;

    public Image bg;

    void Awake()                                    //initialisation
    {
        screenFade = this.gameObject.GetComponent<CanvasGroup>();   //get the CanvasGroup
        if (startStateIsHidden)                                     //set the inital state of the CanvasGroup
            screenFade.alpha = 0;                                   //invisible
        else
            screenFade.alpha = 1;                                   //fully visible
    }

    public void Show(SimpleTween.Callback onCompletedCB, float delay = 0f)
    {
        if(logo!=null)
        {
            if(isShowLogo)
            {
                logo.SetActive(true);
            }
            else
            {
                logo.SetActive(false);
            }
        }
        gameObject.SetActive(true);                                     //make sure the Image is visible to the player
        screenFade.alpha = 0;                                           //make it transparent

        SimpleTweener.AddTween<float>(
                () => screenFade.alpha,
                x => screenFade.alpha = x,
                1,
                timeToShow).OnCompleted(onCompletedCB).Delay(delay);    //Will call when finished
    }

    public void Hide(float delay = 0f, SimpleTween.Callback beforeComplete = null, float delayBeforeStart = 0f)
    {
        if (beforeComplete != null)
            beforeComplete();
        if (delay > 0f)
            StartCoroutine(ShutterCoroutine(delay, timeToHide));
        else if (gameObject.activeSelf)
        {
            SimpleTweener.AddTween<float>(() => screenFade.alpha, x => screenFade.alpha = x, 0, timeToHide)
                    .OnCompleted(() => gameObject.SetActive(false))
                    .Delay(delayBeforeStart);
        }
    }

    IEnumerator ShutterCoroutine(float delay, float time)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (gameObject.activeSelf)
        {
            SimpleTweener.AddTween<float>(() => screenFade.alpha, x => screenFade.alpha = x, 0, time)
                    .OnCompleted(() => gameObject.SetActive(false));
        }
    }
}
