/*
 * Panel that opens only while the PlayerPrefs key "edpr" is 0, which is also the value returned
 * for a missing key. Opening it freezes time and writes 0 to "bootup_promo". BT_Ok stores 1, so
 * Show will not open it again. It then restores time and animates out.
 */
using UnityEngine;

public class GDPRMenu : Menu
{
    public Animator ani;

    public override void Show()
    {
        if (PlayerPrefs.GetInt("edpr") == 0)
        {
            Time.timeScale = 0f;
            PlayerPrefs.SetInt("bootup_promo", 0);
            base.Show();
        }
    }

    public void A_Hide()
    {
        base.Hide();
    }

    public void BT_Terms()
    {
        SoundManager.Click();
        LinksManager.TermsConditions();
    }

    public void BT_Privacy()
    {
        SoundManager.Click();
        LinksManager.PrivacyPolicy();
    }

    public void BT_Ok()
    {
        Time.timeScale = 1f;

        PlayerPrefs.SetInt("edpr", 1);
        ani.SetInteger("state", 1);
        SoundManager.Click();
        SoundManager.PlaySfx("MoveOut", 0.5f, "sound", false);

    }
}
