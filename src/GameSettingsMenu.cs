/*
 * Settings panel. Awake hides the restore-purchases, EULA, language and credits entries, so those
 * buttons stay off unless something enables them again. Show refreshes the sound button before
 * animating in. The other buttons pass on to localisation, the reset menu, the store restore,
 * credits or an external page. BT_Close animates out with state 1, and A_Hide does the actual
 * hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettingsMenu : Menu
{
    public GameObject _RestorePurchases;
    public GameObject _RestoreGifts;
    public GameObject _ClearProgress;
    public GameObject _Awards;
    public GameObject _Eula;

    public Animator ani;

    public SoundButton soundButton;

    int trick;

    private void Awake()
    {
        _RestorePurchases.SetActive(false);
        _Eula.SetActive(false);
        // Children are found by path under this transform. Renaming or moving them makes Find
        // return null, and the SetActive call then throws.
        transform.Find("Plate/Plate/Language").gameObject.SetActive(false);
        transform.Find("Plate/Plate/ButtonCredits").gameObject.SetActive(false);
    }

    public void OnEnable()
    {
    }

    public override void Show()
    {
        soundButton.ManualUpdate();
        ani.SetInteger("state", 0);
        base.Show();
        ManualUpdate();
    }

    private void ManualUpdate()
    {
        
    }

    public void BT_NextLanguage()
    {
        GameManager.instance.SoundClick();

        LocalisationManager.NextLangugage();
    }

    public void BT_PrevLanguage()
    {
        GameManager.instance.SoundClick();

        LocalisationManager.PrevLangugage();
    }

    public void BT_ClearProgress()
    {
        GameManager.instance.SoundClick();

        // The onScene check keeps the reset menu from opening a second time while it is already
        // shown.
        if (MenuManager.instance.resetMenu.onScene == false)
        {
            MenuManager.instance.resetMenu.Show();
        }
    }

    public void BT_RestorePurchases()
    {
        GameManager.instance.SoundClick();

        StoreManager.instance.RestorePurchases();
    }

    public void BT_Credits()
    {
        GameManager.instance.SoundClick();
        // Hides at once, without the close animation, so that credits replace this panel.
        A_Hide();
        MenuManager.instance.creditsMenu.Show();
    }

    public void BT_Awards()
    {
        GameManager.instance.SoundClick();
    }

    public void BT_EULA()
    {
        GameManager.instance.SoundClick();

        Application.OpenURL("http://dalvetix.com/PrivacyPolicy.html");
    }

    public void BT_Close()
    {
        GameManager.instance.SoundClick();
        ani.SetInteger("state", 1);
    }


    public void A_Hide()
    {
        base.Hide();
    }
}
