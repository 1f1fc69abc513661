/*
 * Confirmation dialog for quitting: OK closes it, schedules a local notification and quits the
 * application, while Close plays a click, starts the hide animation, re-enables tapping and
 * restores normal time.
 */
using UnityEngine;

public class QuitMenu : Menu
{
    public Animator ani;

    public override void Show()
    {
        ani.SetInteger("state", 0);
        base.Show();
    }

    public void BT_Ok()
    {
        BT_Close();
        LocalNotification.instance.SetNotification();
        Application.Quit();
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
