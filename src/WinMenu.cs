/*
 * Win screen that turns the level's star count into lit stars, a message and a coin reward, then
 * saves progress and reports analytics and achievements. Show pauses the game with timeScale 0 and
 * blocks taps, so CheckAwards waits in real time, and A_Hide restores timeScale. Coins are added
 * only for the part of the reward above what the level already saved. A rewarded-video offer can
 * add one star through GetOneMoreStar, which saves the level again. The leave buttons clear
 * spawned effects and advance a stored counter that periodically shows a rewarded video.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class WinMenu : Menu
{

	public Animator ani;
	public GameObject starPosition1, starPosition2, starPosition3;
	public Animator star1;
	public Animator star2;
	public Animator star3;
	public Text completeText;
	public GameObject burst_fx;
	public CoinsAnimation coinAnimation;
	/// <summary>
	/// Stars earned this play, 0–3; GetOneMoreStar raises it by one.
	/// </summary>
	public int countOfStars;
	public GameObject plateWinMenu;
	public GameObject plateTimerAds;
	public Text timerAds;
	private int coins;
	private int savedCoins;
	private bool shouldStar1, shouldStar2, shouldStar3;
	public GameObject oneMoreStar;
	private bool disabled;
	public GameObject buttoNoAds;


	private List<GameObject> fxs = new List<GameObject>();
	public override void Show ()
	{		
		// One flag per star slot, 1 for earned and 0 for not.
		List<int> stars = new List<int>();
		Universe.instance.canTap = false;
		Time.timeScale = 0f;
		savedCoins = Progress.LoadLevel(GameManager.instance.currentStage,GameManager.instance.currentLevel,"coins");	
		oneMoreStar.SetActive(false);
		// countOfStars must be 0–3: any other value leaves the list empty and the stars[0] check
		// below would throw.
		if (countOfStars == 0) {
			stars.Add(0);
			stars.Add(0);
			stars.Add(0);
			// Reward table: 0 stars give 0 coins, 1 gives 2, 2 give 6, 3 give 10. The extra-star
			// offer is checked only when fewer than three stars were earned.
			coins = 0;
			completeText.text = LocalisationManager.GetValue("win_0");
			ShowOneMoreStar();
		} else if (countOfStars == 1) {
			stars.Add(1);
			stars.Add(0);
			stars.Add(0);
			completeText.text = LocalisationManager.GetValue("win_1");
			coins = 2;
			ShowOneMoreStar();
		} else if (countOfStars == 2) {
			stars.Add(1);
			stars.Add(1);
			stars.Add(0);
			completeText.text = LocalisationManager.GetValue("win_2");
			coins = 6;
			ShowOneMoreStar();
		} else if (countOfStars == 3) {
			stars.Add(1);
			stars.Add(1);
			stars.Add(1);
			completeText.text = LocalisationManager.GetValue("win_3");
			coins = 10;
		}					
		// A shouldStar flag is true only for a star earned now that the saved level lacks. For
		// example, with star1 saved and two stars now, shouldStar1 is false and shouldStar2 is
		// true.
		if (Progress.LoadLevel(GameManager.instance.currentStage,GameManager.instance.currentLevel,"star1") == 0 && stars[0] == 1) {
			shouldStar1 = true;
		}else {
			shouldStar1 = false;
		}
		if (Progress.LoadLevel(GameManager.instance.currentStage,GameManager.instance.currentLevel,"star2") == 0 && stars[1] == 1) {
			shouldStar2 = true;
		}else {
			shouldStar2 = false;
		}
		if (Progress.LoadLevel(GameManager.instance.currentStage,GameManager.instance.currentLevel,"star3") == 0 && stars[2] == 1) {
			shouldStar3 = true;
		}else {
			shouldStar3 = false;
		}
		
		base.Show();
		int coinsCount = 0;
		// Only the difference is paid out. With 2 saved and 6 earned, 4 coins are added; with 10
		// saved and 6 earned, none are.
		if (savedCoins < coins) {			
		  coinsCount = coins - savedCoins;
			Progress.Coins += coinsCount;

		}
		
		// The coin animation shows the amount actually added, not the full reward.
		coinAnimation.countOfCoins = coinsCount;

		coinAnimation.delay = 1f;
		coinAnimation.time = 0.5f;
		coinAnimation.Reset();

		Progress.SaveLevel(GameManager.instance.currentStage,GameManager.instance.currentLevel,true,stars,0,coins);
		// Runs after the Progress.Coins update above, so the coin totals sent include this win.
		SendAnalytics();		

		ManualUpdate();
		// Must use real time because Show has just set timeScale to 0.
		StartCoroutine(CheckAwards());

		// The child named PlateMoreGames is always hidden on this screen.
		transform.Find("PlateMoreGames").gameObject.SetActive(false);
	}

	public void BT_OneMoreStar() {
		GameManager.instance.SoundClick();
	}

    /// <summary>
    /// Builds flags for countOfStars + 1 stars, lights the next star and saves the level with the
    /// same coins, so the extra star adds no coins. At two stars it also hides the offer, because
    /// three is the maximum.
    /// </summary>
    public void GetOneMoreStar() {
    	List<int> stars = new List<int>();
		if (countOfStars == 0) {
			stars.Add(1);
			stars.Add(0);
			stars.Add(0);				
			star1.SetInteger("state",1);			
			DoEffect(star1.gameObject);
		}else if (countOfStars == 1) {
			stars.Add(1);
			stars.Add(1);
			stars.Add(0);		
			star2.SetInteger("state",1);			
			DoEffect(star2.gameObject);		

		}else if (countOfStars == 2) {
			stars.Add(1);
			stars.Add(1);
			stars.Add(1);			
			star3.SetInteger("state",1);			
			DoEffect(star3.gameObject);
			oneMoreStar.SetActive(false);
		}
			
		Progress.SaveLevel(GameManager.instance.currentStage,GameManager.instance.currentLevel,true,stars,0,coins);
		// Counted after saving, so a later ShowStars call can light the new star.
		countOfStars++;
	    StartCoroutine(CheckAwards());	 
    }

	public void BT_Shop() {
		SoundManager.Click ();		
		StoreManager.instance.Buy ("noads");	
	}

	/// <summary>
	/// In stage 1 the offer needs level 8 or later; in other stages it needs only a ready rewarded
	/// video.
	/// </summary>
	void ShowOneMoreStar () {
		if (AdsManager.instance.IsRewardedVideoReady()) {
             

            if (GameManager.instance.currentStage == 1) {
				if (GameManager.instance.currentLevel > 7) {                    
                    oneMoreStar.SetActive (true);
                }
            }else {
                oneMoreStar.SetActive(true);
            }

        }else { 
        	oneMoreStar.SetActive(false);
        }
	}


	/// <summary>
	/// Sends tutorial completion at stage 1 level 7 with energy, stage 1 completion at level 15,
	/// and stages 2–5 completion at level 30 with the coin total.
	/// </summary>
	void SendAnalytics () {            

		if (GameManager.instance.currentStage == 1) {
			if (GameManager.instance.currentLevel == 7) {
					string sendTutComplete = "tutorial_Complete";							
		            Dictionary<string, object> dictTutComplete = new Dictionary<string, object>();		            
		            dictTutComplete.Add("energy",Progress.Energy);
		            AnalyticsManager.Send(sendTutComplete,dictTutComplete);
			}

			if(GameManager.instance.currentLevel == 15) {
					string stage1_Complete = "stage1_Complete";							
		            Dictionary<string, object> dictStage1 = new Dictionary<string, object>();		            
		            dictStage1.Add("coins",Progress.Coins);
		            AnalyticsManager.Send(stage1_Complete,dictStage1);
			}

		}
		
		if (GameManager.instance.currentStage == 2 && GameManager.instance.currentLevel == 30) {
			string stage2_Complete = "stage2_Complete";							
		    Dictionary<string, object> dictStage2 = new Dictionary<string, object>();		            
		    dictStage2.Add("coins",Progress.Coins);
		    AnalyticsManager.Send(stage2_Complete,dictStage2);
		}

		if (GameManager.instance.currentStage == 3 && GameManager.instance.currentLevel == 30) {
			string stage3_Complete = "stage3_Complete";							
		    Dictionary<string, object> dictStage3 = new Dictionary<string, object>();		            
		    dictStage3.Add("coins",Progress.Coins);
		    AnalyticsManager.Send(stage3_Complete,dictStage3);
		}

		if (GameManager.instance.currentStage == 4 && GameManager.instance.currentLevel == 30) {
			string stage4_Complete = "stage4_Complete";							
		    Dictionary<string, object> dictStage4 = new Dictionary<string, object>();		            
		    dictStage4.Add("coins",Progress.Coins);
		    AnalyticsManager.Send(stage4_Complete,dictStage4);
		}

		if (GameManager.instance.currentStage == 5 && GameManager.instance.currentLevel == 30) {
			string stage5_Complete = "stage5_Complete";							
		    Dictionary<string, object> dictStage5 = new Dictionary<string, object>();		            
		    dictStage5.Add("coins",Progress.Coins);
		    AnalyticsManager.Send(stage5_Complete,dictStage5);
		}
	}

	IEnumerator CheckAwards () {
	  yield return new WaitForSecondsRealtime(.5f);
		// World 1 needs 37 stars and worlds 2–5 need 90 each; the short real-time pauses space the
		// reports apart.
		if (Progress.TotalStars(1) >= 37) {
			SocialManager.instance.ReportAchievemnt("world1");
		}
	  yield return new WaitForSecondsRealtime(.01f);
		if (Progress.TotalStars(2) >= 90) {
			SocialManager.instance.ReportAchievemnt("world2");
		}
	  yield return new WaitForSecondsRealtime(.01f);
	    if (Progress.TotalStars(3) >= 90) {
			SocialManager.instance.ReportAchievemnt("world3");
		}
	  yield return new WaitForSecondsRealtime(.01f);
	    if (Progress.TotalStars(4) >= 90) {
			SocialManager.instance.ReportAchievemnt("world4");
		}
	  yield return new WaitForSecondsRealtime(.01f);
		if (Progress.TotalStars(5) >= 90) {
			SocialManager.instance.ReportAchievemnt("world5");
		}
	  yield return new WaitForSecondsRealtime(.01f);
		// Pupil is reported on any stage 1 win at level 6 or later.
		if (GameManager.instance.currentStage == 1 && GameManager.instance.currentLevel >= 6) {
			SocialManager.instance.ReportAchievemnt("Pupil");
		}

	}



	void ManualUpdate() {
	}

	/// <summary>
	/// Lights star n only if at least n stars were earned, so ShowStars(3) does nothing with two
	/// stars.
	/// </summary>
	public void ShowStars (int star) {
		if (star == 1 && countOfStars > 0) {						
			star1.SetInteger("state",1);			
			DoEffect(star1.gameObject);
		}
		if (star == 2 && countOfStars > 1) {						
			star2.SetInteger("state",1);			
			DoEffect(star2.gameObject);
		}
		if (star == 3 && countOfStars > 2) {						
			star3.SetInteger("state",1);		
			DoEffect(star3.gameObject);
		}
	}

	void DoCoinAnimation () {
		coinAnimation.ManualStart();
	}
	/// <summary>
	/// Effects are tracked so DestroyFX can remove them before their 2-second self-destruction.
	/// </summary>
	private void DoEffect (GameObject s) {
		GameObject fx = Instantiate(burst_fx);
		fx.transform.position = s.transform.position;
		fxs.Add(fx);
		Destroy(fx,2f);
	}

	public void BT_RemoveAds () {
		GameManager.instance.SoundClick();
		MenuManager.instance.removeAdsMenu.Show();
	}

	/// <summary>
	/// Effects are cleared before the ad calls; the same order is used by the restart and levels
	/// buttons.
	/// </summary>
	public void BT_Next () {	
		DestroyFX();				
		GameManager.instance.SoundClick();		
		ShowAds();		
		AdsManager.instance.ShowInterstitial("next");		

	}
	public void BT_Restart () {
		DestroyFX();				
		GameManager.instance.SoundClick();
		ShowAds();
		GameManager.instance.ads_Restart();		

	}
	public void BT_LevelsMenu () 
	{
		DestroyFX();				
		GameManager.instance.SoundClick();
		ShowAds();
		AdsManager.instance.ShowInterstitial("exit");		

	}

	void DestroyFX () {
		coinAnimation.Destroy();
		for (int i = 0; i < fxs.Count; i++) {
			Destroy(fxs[i]);
		}
		fxs.Clear();
		ani.StopPlayback();
	}

	/// <summary>
	/// Undoes the timeScale 0 set in Show before hiding.
	/// </summary>
	public void A_Hide() {
		Time.timeScale = 1f;		
		Hide();	
	}		

	/// <summary>
	/// After Progress.Ads is 1 the no-ads button stays hidden; otherwise stage 1 shows it only
	/// after level 7.
	/// </summary>
	void Update () {	
		if (Progress.Ads == 1) {
			buttoNoAds.SetActive(false);
			return;
		}	      

       if (GameManager.instance.currentStage == 1) {
       		if (GameManager.instance.currentLevel > 7) {
	       		buttoNoAds.SetActive(true);
	       	}else {
	       		buttoNoAds.SetActive(false);
	       	}
       }else {
       		buttoNoAds.SetActive(true);
       }		
	}

	void ShowAds () {		
			// Exit counter kept in PlayerPrefs across sessions. Up to level 9 every third exit
			// shows a video, and after that every second one. For example, stored 1 at level 12
			// gives 2, so the video shows and 0 is stored.
			int count = PlayerPrefs.GetInt("winmenuads" ,0);
			count = count + 1;
            Debug.Log("ShowAds:winmenuads " + GameManager.instance.currentLevel + " " + count);
			if (GameManager.instance.currentLevel <= 9) {
				if (count >= 3) {
					count = 0;
					ADHelper.Instance.ShowRewardVideo("winmenuads");
				}
			}else {
				if (count >= 2) {
					count = 0;
					ADHelper.Instance.ShowRewardVideo("winmenuads");
				}	
			}		
			
			PlayerPrefs.SetInt("winmenuads",count);			
			PlayerPrefs.Save();
	}
}
