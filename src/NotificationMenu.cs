/*
 * Asks the player to allow notifications: Show resets the animator to state 0, fills fixed texts
 * and sends an analytics event with the current stage and level. OK closes the popup first, then
 * registers notifications and logs a second event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NotificationMenu : Menu
{
	public Animator ani;
	public Text handler;
	public Text description;
	public Text buttonOk;
	public Text buttonCancel;
	public override void Show()
	{
		ani.SetInteger("state", 0);
		base.Show();
		ManualUpdate();
		AnalyticsManager.Send("notification_Show", new Dictionary<string, object>(){
			{"stage",GameManager.instance.currentStage},
			{"level",GameManager.instance.currentLevel}
		});
	}
	void ManualUpdate()
	{
		buttonOk.text = "Okay";
		buttonCancel.text = "Not Now";
		handler.text = "Let Junior notify you?";
		description.text = "We will send notifications when energy is full and Junior is ready to play again.";
	}
	public void BT_Ok()
	{
		BT_Close();
		LocalNotification.instance.RegisterForNotif();
		AnalyticsManager.Send("notification_Registered", new Dictionary<string, object>(){
			{"stage",GameManager.instance.currentStage},
			{"level",GameManager.instance.currentLevel}
		});
	}
	public void BT_Close()
	{
		GameManager.instance.SoundClick();
		ani.SetInteger("state", 1);
		Universe.instance.canTap = true;
		// Closing always restores normal time scale and tapping, whichever button was pressed.
		Time.timeScale = 1;
	}


	/// <summary>
	/// The close animation ends here with the real Hide.
	/// </summary>
	public void A_Hide()
	{
		Hide();
	}
}
