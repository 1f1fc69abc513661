/*
 * Runs the title menu: Show also opens the GDPR menu and hides the Facebook and rate buttons, and
 * the buttons open other menus through MenuManager, a leaderboard, the debug menu or a store
 * search page, most after a click sound. A pair of press counters gates a hidden trick button, and
 * OnGUI draws a fixed support label in the lower-right corner every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : Menu {
	public SoundButton soundButton;
	public Animator ani;
	public GameObject trickButton;
	public GameObject trickFPS;
	int pressedTrick;
	int pressedTrick2;
	/// <summary>
	/// OnGUI label style, 35 px white text, set up in the constructor.
	/// </summary>
	GUIStyle style = new GUIStyle();
	public MainMenu()
	{
		style.fontSize = 35;
		style.normal.textColor = Color.white;
	}

	/// <summary>
	/// trickButton appears only once pressedTrick2 reaches 2; PressTrick turns each 3 counted
	/// presses into one pressedTrick2 step.
	/// </summary>
	public void BT_Trick()
	{
		pressedTrick += 1;
		if (pressedTrick2 == 2)
		{
			GameManager.instance.SoundClick();
			trickButton.SetActive(true);
		}
	}
	void PressTrick()
	{
		if (pressedTrick == 3)
		{
			pressedTrick2 += 1;
			pressedTrick = 0;
		}
	}

	public override void Show()
	{
		base.Show();
		ManualUpdate();
		MenuManager.instance.shutter.Hide();
		MenuManager.instance.gdprMenu.Show();
		transform.Find("ButtonFacebook").gameObject.SetActive(false);
		transform.Find("ButtonRate").gameObject.SetActive(false);
	}

	public void BT_Ads()
	{
		MenuManager.instance.debugMenu.Show();
	}

	public void BT_Play()
	{
		// The menu hides at once, and the stage menu opens in the shutter callback.
		Hide();
		GameManager.instance.SoundClick();
		MenuManager.instance.shutter.Show(sh_BT_Play);
	}

	void sh_BT_Play()
	{
		MenuManager.instance.stageMenu.Show();
	}


	public void BT_Liderboard()
	{
		GameManager.instance.SoundClick();
		SocialManager.BT_ShowLiderboard("");
	}
	public void BT_Awards()
	{
		GameManager.instance.SoundClick();
		MenuManager.instance.awardsMenu.Show();
	}
	public void BT_RateMe()
	{
		GameManager.instance.SoundClick();
		MenuManager.instance.rateMenu.Show();
	}
	public void BT_FacebookLogin()
	{
		GameManager.instance.SoundClick();
		LinksManager.Facebook();
		SocialManager.instance.ReportDelayedAchievement("Follower");
	}
	public void BT_MoreGames()
	{
		Debug.Log("BT_MoreGames");
		// curSt counts stages 1 to 5 with more than one star, and curLvl is the star total of the
		// stage with that number; three such stages send stage 3 and TotalStars(3).
		int curSt = 0;
		for (int i = 1; i <= 5; i++)
		{
			if (Progress.TotalStars(i) > 1)
				curSt++;
		}
		int curLvl = Progress.TotalStars(curSt);
		AnalyticsManager.Send("moreGames", new Dictionary<string, object>(){
			{"stage", curSt},
			{"level",curLvl}
		});

		Application.OpenURL("market://search?q=pub:SOLROZO%20Games");
	}

	public void BT_Credits()
	{
		MenuManager.instance.creditsMenu.Show();
	}


    public void BT_Settings()
    {
        GameManager.instance.SoundClick();
        MenuManager.instance.gameSettingsMenu.Show();
    }

    void ManualUpdate()
	{
	}

	public void A_Hide()
	{
		Hide();
	}

	private void OnGUI()
	{
		// The label box starts 400 px from the right edge and 80 px above the bottom.
		GUI.Label(new Rect(Screen.width - 400, Screen.height - 80, 600, 100),"客服QQ：1000000001", style);
	}
}
