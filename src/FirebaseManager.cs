/*
 * Keeps ad, rating and star settings in sync with Firebase Remote Config, and logs a login event
 * to Firebase Analytics. InitRemoteConfig registers the current field values as defaults and
 * applies them. FetchDataAsync then requests fresh values, and on success FetchComplete activates
 * them and GrabData copies them into the fields. Each path ends in ChangeGameData, which shifts
 * GameManager's stage star thresholds by starCoef. starCoef is also stored in PlayerPrefs, so the
 * next launch starts from the last fetched value.
 */
using System;
using UnityEngine;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using System.Collections.Generic;

public class FirebaseManager : MonoBehaviour
{
	public static FirebaseManager instance;

	private bool isReady;

	public bool isVerbose = false;

	[Space(10)]

	public bool adsDisable = false;

	/// <summary>
	/// Extra stars added to each stage threshold; appliedStarCoef records the amount already added.
	/// </summary>
	public int starCoef = 0;

	private int appliedStarCoef = 0;

	public int adsWaitTime = 60;

	public int adsRewardedDay = 5;

	public int rateWaitTime = 3;

	void Awake()
	{
		instance = this;
	}

	void Init()
	{
	}

	void Start()
	{
	}

	void InitRemoteConfig()
	{
		if (isVerbose)
		{
			Debug.Log("Firebase - Remote");
		}

		// A stored 0 reads the same as a missing entry, so it leaves the inspector value in place.
		if (PlayerPrefs.GetInt("starCoef") != 0)
		{
			starCoef = PlayerPrefs.GetInt("starCoef");
		}

		Dictionary<string, System.Object> defaults = new Dictionary<string, System.Object>
		{
			{ "ads_disabled", adsDisable },
			{ "count_of_rewarded_ads_day", adsRewardedDay },
			{ "time_before_next_ads", adsWaitTime },
			{ "time_before_rate", rateWaitTime },
			{ "count_of_trick_star", starCoef },
		};

		FirebaseRemoteConfig.SetDefaults(defaults);

		if (isVerbose)
		{
			Debug.Log("RemoteConfig configured and ready!");
		}

		ChangeGameData();
	}

	void GrabData()
	{
		adsDisable = FirebaseRemoteConfig.GetValue("ads_disabled").BooleanValue;
		// Remote numbers arrive as long values and are cast to int.
		adsRewardedDay = (int)FirebaseRemoteConfig.GetValue("count_of_rewarded_ads_day").LongValue;
		adsWaitTime = (int)FirebaseRemoteConfig.GetValue("time_before_next_ads").LongValue;
		rateWaitTime = (int)FirebaseRemoteConfig.GetValue("time_before_rate").LongValue;
		starCoef = (int)FirebaseRemoteConfig.GetValue("count_of_trick_star").LongValue;
		// Persisted so that InitRemoteConfig can restore it before the next fetch.
		PlayerPrefs.SetInt("starCoef", starCoef);

		if (isVerbose)
		{
			Debug.Log("Current Data:");
			Debug.Log("ads_disabled: " + adsDisable.ToString());
			Debug.Log("count_of_rewarded_ads_day: " + adsRewardedDay);
			Debug.Log("time_before_next_ads: " + adsWaitTime);
			Debug.Log("time_before_rate: " + rateWaitTime);
			Debug.Log("count_of_trick_star: " + starCoef);
		}

		ChangeGameData();
	}

	void ChangeGameData()
	{
		for (int i = 0; i < GameManager.instance.starsForOpenStage.Count; i++)
		{
			// Adds only the change since the last call, so repeated calls don't stack: a threshold
			// of 10 with starCoef 2 becomes 12, and a later starCoef of 3 gives 12 + 3 - 2 = 13.
			GameManager.instance.starsForOpenStage[i] = GameManager.instance.starsForOpenStage[i] + starCoef - appliedStarCoef;
		}
		appliedStarCoef = starCoef;
	}

	System.Threading.Tasks.Task FetchDataAsync()
	{
		if (isVerbose)
		{
			Debug.Log("Fetching data...");
		}

		var fetchTask =
		FirebaseRemoteConfig.FetchAsync(System.TimeSpan.Zero);
		// FetchComplete is scheduled on the caller's synchronization context, so it runs back on
		// the calling thread's context rather than on a worker thread.
		return fetchTask.ContinueWith(FetchComplete, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
	}

	void FetchComplete(System.Threading.Tasks.Task fetchTask)
	{
		if (fetchTask.IsCanceled)
		{
			if (isVerbose)
			{
				Debug.Log("Fetch canceled.");
			}
		}
		else if (fetchTask.IsFaulted)
		{
			if (isVerbose)
			{
				Debug.Log("Fetch encountered an error.");
			}
		}
		else if (fetchTask.IsCompleted)
		{
			if (isVerbose)
			{
				Debug.Log("Fetch completed successfully!");
			}
		}

		var info = FirebaseRemoteConfig.Info;
		// Values are applied only on Success; Pending and Failure only log, so the fields keep
		// their previous values.
		switch (info.LastFetchStatus)
		{
			case LastFetchStatus.Success:
				FirebaseRemoteConfig.ActivateFetched();

				if (isVerbose)
				{
					Debug.Log(String.Format("Remote data loaded and ready (last fetch time {0}).",info.FetchTime));
				}

				GrabData();
				break;
			case LastFetchStatus.Pending:
				if (isVerbose)
				{
					Debug.Log("Latest Fetch call still pending.");
				}
				break;
			case LastFetchStatus.Failure:
				switch (info.LastFetchFailureReason)
				{
					case FetchFailureReason.Error:
						if (isVerbose)
						{
							Debug.Log("Fetch failed for unknown reason");
						}
						break;
					case FetchFailureReason.Throttled:
						if (isVerbose)
						{
							Debug.Log("Fetch throttled until " + info.ThrottledEndTime);
						}
						break;
				}
				break;
		}
	}

	void InitAnalytics()
	{
		if (isVerbose)
		{
			Debug.Log("Firebase - Analytics");
		}
		FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);

	}
}
