/*
 * Dialog offering to skip the level for a rewarded video. Showing it blocks tapping, OK closes it
 * and requests the "skip" rewarded video, and Close re-enables tapping and restores normal time.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipLevelMenu : Menu
{
    public Animator ani;
    public Text description;
    public Text buttonOk;
    public Text buttonCancel;

    public override void Show()
    {
        ani.SetInteger("state", 0);
        base.Show();
        ManualUpdate();
        Universe.instance.canTap = false;
    }

    private void ManualUpdate()
    {
    }

    public void BT_Ok()
    {
        // Closing first restores tapping and time scale before the video is requested.
        BT_Close();
        AdsManager.instance.ShowRewardedVideo("skip");
    }

    public void BT_Close()
    {
        GameManager.instance.SoundClick();
        ani.SetInteger("state", 1);
        if (Universe.instance != null)
            Universe.instance.canTap = true;
        Time.timeScale = 1f;
    }

    public void A_Hide()
    {
        base.Hide();
    }
}
