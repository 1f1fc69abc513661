/*
 * Pause overlay: Show labels the stage and level, freezes time, blocks taps and pauses sound, and
 * A_Hide undoes all of this before returning to the game menu. Each of the three buttons first
 * runs ShowAds, whose press counter lives in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;


public class PauseMenu : Menu
{
	public Animator ani;
	public SoundButton soundButton;
	public Text currentLevel;
	public GameObject buttoNoAds;

	public override void Show()
	{
		// Stage 2, level 5 shows "2-5".
		currentLevel.text = GameManager.instance.currentStage + "-" + GameManager.instance.currentLevel;
		Time.timeScale = 0.0f;
		Universe.instance.canTap = false;
		SoundManager.instance.Pause(true);
		base.Show();
		soundButton.ManualUpdate();
	}
	void Update()
	{
		if (Progress.Ads == 1)
		{
			buttoNoAds.SetActive(false);
		}
		else
		{
			buttoNoAds.SetActive(true);
		}
	}
	public void BT_Play()
	{
		GameManager.instance.SoundClick();
		ShowAds();
		// Resuming only starts the close animation; A_Hide does the restore.
		ani.SetInteger("state", 1);
	}

	public void BT_Exit()
	{
		GameManager.instance.SoundClick();
		ShowAds();
		AdsManager.instance.ShowInterstitial("exit");
	}

	public void BT_Restart()
	{
		GameManager.instance.SoundClick();
		ShowAds();
		GameManager.instance.ads_Restart();
		
	}
	public void A_Hide()
	{
		SoundManager.instance.Pause(false);
		Time.timeScale = 1;
		Universe.instance.canTap = true;
		Hide();
		MenuManager.instance.HUDMenu.Hide();
		MenuManager.instance.gameMenu.Show();
	}

	void ShowAds(){
		// The counter survives restarts; a reward video plays on every 3rd press up to level 9 and
		// every 2nd press after, then the count returns to 0, so at level 12 the 2nd press shows
		// it.
		int countPressed = PlayerPrefs.GetInt("pausemenuads", 0);
		countPressed++;
		Debug.Log("ShowAds:pausemenuads " + GameManager.instance.currentLevel + " " + countPressed);
		if(GameManager.instance.currentLevel <= 9){
			if(countPressed >= 3){
				countPressed = 0;
				ADHelper.Instance.ShowRewardVideo("pausemenuads");
			}
		}
		else
		{
			if(countPressed >= 2){
				countPressed = 0;
				ADHelper.Instance.ShowRewardVideo("pausemenuads");
			}
		}
		PlayerPrefs.SetInt("pausemenuads",countPressed);
		PlayerPrefs.Save();
	}
}
