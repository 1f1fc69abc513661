/*
 * Opens external pages and store listings: each static method builds one URL and passes it to
 * Application.OpenURL. The URLs and game IDs live on the instance assigned in Awake, so a
 * LinksManager must have run Awake before any of these calls.
 */
using UnityEngine;

public class LinksManager : MonoBehaviour {
    
    public string idGame_iOS = string.Empty;
    public string idGame_android = string.Empty;

    #region fields
    static LinksManager instance;
	[HideInInspector]
	public string urlFacebook = "https://facebook.com/samplestudio";
	[HideInInspector]
	public string urlTwitter = "https://twitter.com/sample_studio";
	[HideInInspector]
	public string android_urlMoreGames = "market://search?q=pub:Sample%20Studio";
	[HideInInspector]
	public string iOS_urlMoreGames = "itms-apps://geo.itunes.apple.com/developer/id0000000000";
	[HideInInspector]
	public string urlSite = "http://samplestudio.example";

    public string id_game_2_iOS = string.Empty;
    public string id_game_2_android = string.Empty;
    #endregion
    
	#region mono

	void Awake()
	{
		instance = this;
	}

	#endregion


    #region events
    public static void Facebook()
    {
        Application.OpenURL(instance.urlFacebook);
    }

    public static void Twitter()
	{
		Application.OpenURL (instance.urlTwitter);
    }

    public static void Game_2()
    {
        // Appends the second game's Android package id and a fixed referrer query to the store
        // details address.
        Application.OpenURL("market://details?id=" + instance.id_game_2_android 
            + "&referrer=utm_source%3Dgame_promo%26utm_medium%3Dsecond_part%26utm_campaign%3Dmonsterland_1");
    }

	public static void MoreGames()
	{
		Debug.Log("MoreGames");
		// Opens the Android more-games address.
		Application.OpenURL (instance.android_urlMoreGames);
	}

    public static void Site()
    {
        Application.OpenURL(instance.urlSite);
    }

	public static void RateIt()
	{
        // Store details address built from this game's Android package id.
        string path = "market://details?id=" + instance.idGame_android;
        Application.OpenURL(path);
	}

    public static void TermsConditions()
    {
        // Fixed address that reads no field.
        Application.OpenURL("http://www.samplepublisher.example/public/user_agreement.html");
    }

    public static void PrivacyPolicy()
    {
        Application.OpenURL("http://www.samplepublisher.example/public/fq/privacy_policy_fq_zsxcl_20211022.html");
    }

    #endregion
}
