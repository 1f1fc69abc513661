/*
 * Credits panel. Show resets the logo tap count and animates in with state 0. BT_Close animates
 * out with state 1, and A_Hide does the actual hide.
 */
using UnityEngine;

public class CreditsMenu : Menu {
    public Animator ani;
    private int countLogo;

    public override void Show()
    {
        countLogo = 0;
        ani.SetInteger("state", 0);
        base.Show();
        ManualUpdate();
    }

    private void ManualUpdate()
    {
      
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

    public void BT_Logo()
    {
        // The count restarts on each Show. Exactly 11 taps opens the debug menu on hide, and 12 or
        // more do not.
        countLogo++;
    }

    public void BT_Close()
    {
        GameManager.instance.SoundClick();
        ani.SetInteger("state", 1);
    }

    public void A_Hide()
    {
        base.Hide();
        if(countLogo == 11)
        {
            MenuManager.instance.debugMenu.Show();
        }
    }
}
