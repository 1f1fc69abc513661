/*
 * Wraps the Heyzap SDK to show interstitial and rewarded video ads and turns their display
 * callbacks into scene events. I_Start starts the SDK and registers the listeners in SetListeners,
 * and five seconds later it pulls delay settings from the remote data. A rewarded request stores
 * the gift name in currentGift. The rewarded listener later uses that name to pick the matching
 * rewardedItem entry and fire its good or bad event. For interstitials, the chosen StateAfterAd is
 * kept in state, and DoNext fires the matching next, restart or exit event. Sound is paused while
 * an ad shows and resumed when it hides or fails.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AdsManager : MonoBehaviour
{

	public bool verbose = false;

	#region fields
	[Header("Ads Manager")]
	public bool isFake = false;

	[Header("Ads Settings")]
	[Tooltip("Enter here the Heyzap Publisher ID")]
	public string HeyZap_ID = "YOUR_HEYZAP_PUBLISHER_ID";

	[Tooltip("Get Ads Rate From Remote Config in Heyzap Servers? Default: true.")]
	public bool getRemoteConfig = true;
	public float invokeTime = 0f;
	/// <summary>
	/// Looked up by Name against currentGift, and the first entry is used when nothing matches.
	/// </summary>
	public AdsGiftMap.AdsGiftEntry[] rewardedItem;
	public static AdsManager instance;

	public enum TypeDelay
	{
		Delay,
		Count
	}

	[Tooltip("Enter here the Applovin Publisher ID")]
	public TypeDelay typeDelay = TypeDelay.Count;
	public int adsDelay = 60;
	public int adsCount = 5;

	public UnityEvent next;
	public UnityEvent restart;
	public UnityEvent exit;
	public UnityEvent noVideoAds, showHalfShutter, hideHalfShutter;

	string crossPromoTag = "startGame";
	string currentGift = string.Empty;
	int countOfAttempts = 0;
	/// <summary>
	/// When true, the next interstitial hide is absorbed instead of running DoNext, and the flag is
	/// then cleared.
	/// </summary>
	bool crosspromoOnScene;

	public enum StateAfterAd { Next, Restart, Exit };
	/// <summary>
	/// Chosen by ShowInterstitial and read by DoNext to decide which follow-up event fires.
	/// </summary>
	StateAfterAd state;

	public bool isShowedAds = false;

	/// <summary>
	/// End of the delay window, set by ResetTimer to the current time plus adsDelay seconds.
	/// </summary>
	System.DateTime startTime;

	#endregion

	#region mono

	void Awake()
	{
		// Static handle used by other scripts such as DebugMenu; the last instance to run Awake is
		// the one kept.
		instance = this;
	}

	void Start()
	{
	}

	void I_Start()
	{
		// Network callbacks are only logged, and only when verbose is on.
		Heyzap.HeyzapAds.SetNetworkCallbackListener(
			delegate (string network, string callback)
			{
				if (verbose)
				{
					Debug.Log("Heyzap [" + network + "]: " + callback);
				}
			}
		);

		int heyZapShowAutomatically = 1; // Should Heyzap Show ads automatically? ( BE <-> UX )

		if (verbose)
		{
			print("HEYZAP INIT");
		}

		Heyzap.HeyzapAds.Start(HeyZap_ID, heyZapShowAutomatically);
		if (verbose)
		{
			print("GDPR IS TRUE");
		}
		Heyzap.HeyzapAds.SetGdprConsent(true);
		SetListeners();
		// The flag is fixed at 1 above, so both ad types are cached right after start.
		if (heyZapShowAutomatically == 1)
		{
			CacheInterstitial();
			CacheRewarded();
		}

		if (getRemoteConfig)
		{
			// Invoked by method name, so renaming getRemoteconfig stops this delayed call without
			// any compile error.
			Invoke("getRemoteconfig", 5f);
		}

		if (typeDelay == TypeDelay.Delay)
		{
			// Only Delay mode sets the window here; Count mode leaves startTime untouched.
			ResetTimer();
		}
	}

	void SetListeners()
	{
		// A failed fetch triggers another cache request, and a hide runs DoNext so the game flow
		// continues after the ad.
		Heyzap.HZInterstitialAd.SetDisplayListener((string adState, string adTag) =>
			{
				if (adState.Equals("fetch_failed"))
				{
					CacheInterstitial();
				}
				if (adState.Equals("didFailToShow"))
				{
					if (SoundManager.instance != null)
					{
						SoundManager.instance.Pause(false);
					}
				}
				if (adState.Equals("show"))
				{
					if (SoundManager.instance != null)
					{
						SoundManager.instance.Pause(true);
					}
				}
				if (adState.Equals("hide"))
				{
					if (SoundManager.instance != null)
					{
						SoundManager.instance.Pause(false);
					}
					if (!crosspromoOnScene)
					{
						DoNext();
					}
					else
					{
						crosspromoOnScene = false;
					}
				}
			}
		);


		Heyzap.HZIncentivizedAd.SetDisplayListener((string adState, string adTag) =>
			{
				// The result callbacks depend on currentGift having been set by ShowRewardedVideo
				// before the video was shown.
				if (adState.Equals("incentivized_result_complete"))
				{
					GetGift();
					// The user has watched the entire video and should be given a reward.
				}
				if (adState.Equals("incentivized_result_incomplete"))
				{
					GetBadGift();
					// The user did not watch the entire video and should not be given a reward.
				}
				if (adState.Equals("show"))
				{
					if (SoundManager.instance != null)
					{
						SoundManager.instance.Pause(true);
					}
				}
				if (adState.Equals("hide"))
				{
					if (SoundManager.instance != null)
					{
						SoundManager.instance.Pause(false);
					}
				}
			}
		);
	}

	void DoNext()
	{
		if (verbose)
		{
			Debug.Log("Do: Next, Exit, Restart");
		}
		// The shutter shown by ShowInterstitial is removed before the follow-up event fires.
		hideHalfShutter.Invoke();

		switch (state)
		{
			case StateAfterAd.Restart:
				restart.Invoke();
				break;
			case StateAfterAd.Next:
				next.Invoke();
				break;
			case StateAfterAd.Exit:
				exit.Invoke();
				break;
			default:
				break;
		}
		// Requests the next interstitial after every follow-up.
		CacheInterstitial();
	}

	public void ShowInterstitial(string _state = "next")
	{
		isShowedAds = false;
		showHalfShutter.Invoke();
		if (verbose)
		{
			Debug.Log("Should show ads or do state:" + _state + " with type of delay: " + typeDelay);
		}
		// An unknown string keeps the previous state, so DoNext repeats the last follow-up; for
		// example "restart" followed by "foo" fires restart again.
		switch (_state)
		{
			case "next":
				state = StateAfterAd.Next;
				break;
			case "restart":
				state = StateAfterAd.Restart;
				break;
			case "exit":
				state = StateAfterAd.Exit;
				break;
			default:
				break;
		}
		DoNext();
	}
	void _ShowInterstitialAd()
	{
		// When no interstitial is loaded, DoNext runs at once, so the flow does not wait on an ad.
		if (Heyzap.HZInterstitialAd.IsAvailable())
		{
			if (verbose)
			{
				Debug.Log("Show interstitial");
			}

			isShowedAds = true;

			Heyzap.HZInterstitialAd.Show();
		}
		else
		{
			isShowedAds = false;
			if (verbose)
			{
				Debug.Log("There is not interstitial");
			}
			if (verbose)
			{
				Debug.Log("Do Next");
			}

			DoNext();
		}
	}

	public void ShowTestAds()
	{
	}

	public void ShowRewardedVideo(string gift)
	{
		// Stored first so that both the fake path and the later SDK callback resolve the same
		// entry.
		currentGift = gift;
		// Fake mode grants the reward immediately, without any SDK call.
		if (isFake)
		{
			showHalfShutter.Invoke();
			GetGift();
			return;
		}
		if (Heyzap.HZIncentivizedAd.IsAvailable())
		{
			showHalfShutter.Invoke();
			Heyzap.HZIncentivizedAd.Show();
		}
		else
		{
			noVideoAds.Invoke();
		}
	}

	public void UnPause()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.Pause(false);
		}
		hideHalfShutter.Invoke();
	}

	public void GetBadGift()
	{
		UnPause();
		// Defaults to entry 0, so an unknown gift name fires the first entry's bad event; an empty
		// array throws.
		int index = 0;
		for (int i = 0; i < rewardedItem.Length; i++)
		{
			if (currentGift == rewardedItem[i].Name)
			{
				index = i;
				break;
			}
		}
		rewardedItem[index].badGiftEvent.Invoke();
	}

	public void GetGift()
	{
		UnPause();
		int index = 0;
		for (int i = 0; i < rewardedItem.Length; i++)
		{
			if (currentGift == rewardedItem[i].Name)
			{
				index = i;
				break;
			}
		}
		rewardedItem[index].giftEvent.Invoke();
		// Each granted reward increments adsCount and restarts the delay window.
		adsCount++;
		ResetTimer();
		// The event name combines stage and level, so stage 2, level 5 gives Skipped_2_5; the
		// total star count is attached.
		string tag = "Skipped_" + GameManager.instance.currentStage + "_" + GameManager.instance.currentLevel;
		Dictionary<string, object> sendData = new Dictionary<string, object> { { "stars", Progress.TotalStars(1) } };
		AnalyticsManager.Send(tag, sendData);
	}

	void ResetTimer()
	{
		// Example: with adsDelay 60 at 12:00:00, the window ends at 12:01:00.
		startTime = System.DateTime.Now.AddSeconds(adsDelay);
	}

	public bool IsRewardedVideoReady()
	{
		return false;
	}

	#endregion

	public void CacheRewarded()
	{
	}

	public void CacheInterstitial()
	{
	}

	public void ShowBanner()
	{
	}

	public void HideBanner()
	{
	}

	void getRemoteconfig()
	{
		try
		{
			string presetingResponse = Heyzap.HeyzapAds.GetRemoteData();

			// A null string, or one of two characters or fewer such as an empty JSON object, is
			// treated as no configuration.
			bool isResponseValid = presetingResponse != null && presetingResponse.Length > 2;
			if (!isResponseValid)
			{
				if (verbose)
				{
					Debug.LogWarning("Ads Had not been setup on Heyzap. Please contact us to setup Ads count of server. This can be ignored. Remoteconfig Response:" + presetingResponse);
				}
			}
			else
			{
				RemoteConfig rc = JsonUtility.FromJson<RemoteConfig>(presetingResponse);
				if (rc.typeOfDelay != null)
				{   // If type of dalay is any of Delay or Count, change it :D
					// Only the exact lowercase values "count" and "delay" switch the mode; any
					// other value keeps the current one.
					if (rc.typeOfDelay == "count")
					{
						typeDelay = TypeDelay.Count;
					}
					else if (rc.typeOfDelay == "delay")
					{
						typeDelay = TypeDelay.Delay;
					}
					if (verbose)
					{
						if (verbose)
						{
							Debug.Log("New Type of delay from Heyzap Servers is:" + rc.typeOfDelay);
						}
					}
				}
				// time and count are applied even when absent from the JSON, in which case
				// JsonUtility leaves them at 0.
				adsDelay = rc.time;
				if (verbose)
				{
					if (verbose)
					{
						Debug.Log("New Dealay for ads from Heyzap Servers is:" + rc.time);
					}
				}
				adsCount = rc.count;
				if (verbose)
				{
					if (verbose)
					{
						Debug.Log("New Count for ads from Heyzap Servers is:" + rc.count);
					}
				}
			}
		}
		catch (System.Exception e)
		{
			// Any parse or SDK exception is swallowed and is logged only in verbose mode.
			if (verbose)
			{
				Debug.LogWarning("Exception getting ads count:" + e);
			}
		}
	}
}
/// <summary>
/// Shape that JsonUtility parses from the remote data, so the field names must match the JSON keys.
/// </summary>
[System.Serializable]
public class RemoteConfig
{
	public string typeOfDelay;
	public int count;
	public int time;
}
