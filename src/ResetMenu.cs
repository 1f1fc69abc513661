/*
 * Confirmation dialog that wipes saved progress. OK closes it and clears progress, and Close
 * re-enables tapping and restores normal time.
 */
using UnityEngine;

public class ResetMenu : Menu
{
    public Animator ani;

    public override void Show()
    {
        ani.SetInteger("state", 0);
        base.Show();
    }

    private void ManualUpdate()
    {

    }

    public void BT_Ok()
    {
        BT_Close();
        // Sound and music settings are read before Progress.Clear and written back after it, so a
        // reset keeps them.
        int sound = PlayerPrefs.GetInt("sfx");
        int music = PlayerPrefs.GetInt("music");
        Progress.Clear();
        PlayerPrefs.SetInt("sfx", sound);
        PlayerPrefs.SetInt("music", music);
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
