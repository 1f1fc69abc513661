/*
 * Message popup that freezes time and blocks taps while open. BT_Close restores both and animates
 * out, and A_Hide does the actual hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class InformMenu : Menu
{
    public Animator ani;

    public Text info;
    public Text buttonOk;

    public override void Show()
    {
        ani.SetInteger("state", 0);
        base.Show();
        if (Universe.instance != null)
        {
            Universe.instance.canTap = false;
        }
        Time.timeScale = 0;
    }

    public void BT_Close()
    {
        GameManager.instance.SoundClick();
        ani.SetInteger("state", 1);
        if (Universe.instance != null)
        {
            Universe.instance.canTap = true;
        }
        Time.timeScale = 1;
    }

    public void A_Hide()
    {
        base.Hide();
    }
}
