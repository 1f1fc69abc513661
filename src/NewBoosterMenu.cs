/*
 * Popup announcing an unlocked booster; Show fills fixed English texts and plays a click.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewBoosterMenu : Menu
{
	public Animator ani;
	public Text Header_text;
	public Text Description_text;
	public Text Bt1_text;

	public override void Show()
	{
		base.Show();
		ManualUpdate();
		GameManager.instance.SoundClick();
	}

	void ManualUpdate()
	{
		Header_text.text = "Booster is unlocked!";
		Description_text.text = "When you are stuck you can use Alarmy - most energetic alarm clock in the World. He immediately will wake Senior!";
		Bt1_text.text = "Okay";
	}

	/// <summary>
	/// OK makes the booster available, starts the close animation (state 1), restores tapping and
	/// refreshes the game menu; A_Hide does the actual Hide.
	/// </summary>
	public void BT_Ok()
	{
		GameManager.instance.SoundClick();
		Progress.IsAlarmyAvailable = true;
		ani.SetInteger("state", 1);
		Universe.instance.canTap = true;
		(MenuManager.instance.gameMenu as GameMenu).ManualUpdate();
	}

	public void A_Hide()
	{
		Hide();
	}
}
