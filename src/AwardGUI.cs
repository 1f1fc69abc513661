/*
 * The award pop-up that SocialManager opens when a local achievement is reached: it shows the
 * title, the award's name and its image, and after showTime real seconds plays its hide state,
 * whose animation event A_Hide closes it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AwardGUI : MonoBehaviour
{
    public Animator ani;
    public Text header;
    public Text awardName;
    public Image awardImage;
    public float showTime = 3f;

    public void ShowAward(string title, string name, Sprite sprite)
    {
        header.text = title;
        awardName.text = name;
        awardImage.sprite = sprite;
        Debug.Log("award:" + title + ": " + name);
        gameObject.SetActive(true);
        ani.SetInteger("state", 0);
        StopCoroutine("c_Hide");
        StartCoroutine("c_Hide");
    }

    IEnumerator c_Hide()
    {
        yield return new WaitForSecondsRealtime(showTime);
        ani.SetInteger("state", 1);
    }

    public void A_Hide()
    {
        gameObject.SetActive(false);
    }
}
