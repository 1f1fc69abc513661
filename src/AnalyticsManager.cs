/*
 * Forwards custom game events to Unity Analytics and Flurry, and starts the Flurry session on
 * Start. Send is static but reads verbose through instance, so an AnalyticsManager must have run
 * Awake first.
 */
using UnityEngine;
using UnityEngine.Analytics;
using KHD;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour
{

	public bool verbose = false;

	#region fields
	public static AnalyticsManager instance;
	[Space(10)]

	public string IOS_FLURRY_ID = string.Empty;
	public string ANDROID_FLURRY_ID = string.Empty;
	public string AMAZON_FLURRY_ID = string.Empty;

	#endregion


	#region statics

	public static void Send(string name, Dictionary<string, object> data)
	{
		if (instance.verbose) {
			Debug.Log ("Send Log: " + name + ", " + data);
		}
		Analytics.CustomEvent(name, data);
		
		Dictionary<string, string> dataForFlurry = new Dictionary<string, string>();
		foreach (var item in data)
		{
			// Flurry takes only string values, so each value is converted with ToString, and a
			// null becomes an empty string.
			dataForFlurry.Add(item.Key, item.Value != null ? item.Value.ToString() : string.Empty);
		}
		FlurryAnalytics.Instance.LogEventWithParameters(name, dataForFlurry);
	}

	#endregion

	#region mono

	void Awake()
	{
		instance = this;
	}

	void Start()
	{

		// Flurry Analytics
		FlurryAnalytics.Instance.SetDebugLogEnabled(verbose);
		// Needs GameManager.instance to be assigned by the time Start runs.
		FlurryAnalytics.Instance.SetAppVersion(GameManager.instance.version);
		FlurryAnalytics.Instance.StartSession(IOS_FLURRY_ID, ANDROID_FLURRY_ID, true);
	}

	#endregion
}
