/*
 * Opening the awards popup resets the stored newItem value to 0 and drives its animator between
 * open and close states.
 */
using UnityEngine;

public class AwardsMenu : Menu
{
	public Animator ani;

	public override void Show()
	{
		base.Show();
		PlayerPrefs.SetInt("newItem", 0);
		ani.SetInteger("state", 0);
	}

	public void BT_Close()
	{
		    SoundManager.Click();
		ani.SetInteger("state", 1);
	}

	public void A_Hide()
	{
		base.Hide();
	}
}
