using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Демо скрипт ачивок и лидерборда
/// </summary>
public class SocialManager : MonoBehaviour {
	/// <summary>
	/// Флаг локальных ачивок
	/// </summary>
	public bool isLocal=true;
	/// <summary>
	/// Спиок ачивок
	/// </summary>
	public AchievementMap.AchievementEntry[] achievements;
	Dictionary<string, IAchievement> _achievementDict = new Dictionary<string, IAchievement>();
	/// <summary>
	/// ИД лидерборда
	/// </summary>
	public string boardID = string.Empty;
	public string bestScore_ios="";
	public string bestScore_android="";
	public string bestScore_amazon="";
	/// <summary>
	/// Флаг подробной отладки
	/// </summary>
	public bool verbose;
	public float invokeTime=10f;
	bool _update=true;
	public bool isLocalised;
	public bool isUseNativeBanner;
	/// <summary>
	/// Связанные объекты
	/// </summary>
	public static SocialManager instance;
	void Awake () {
		instance =this;
		if (verbose) print("Game has " + achievements.Length + " achievements");
	}
	void Start () {
		if (!isLocal) {
			if (PlayerPrefs.GetInt ("GameCenter") == 1) {
				StartCoroutine (c_Authenticate (0.1f));
			}
		}else{
			for (int i=0;i< achievements.Length;i++){
				int step=PlayerPrefs.GetInt(achievements[i].Name);
				if (step>=achievements [i].countOfSteps) {
					achievements[i].isOpen = true;
				}
			}
		}
	}
	public AchievementMap.AchievementEntry getAchievementByNumber(int i){
		return achievements [i - 1];
	}
	public AchievementMap.AchievementEntry getAchievementByName(string name){
		AchievementMap.AchievementEntry res = null;
		for (int i = 0; i < achievements.Length; i++) {
			if (achievements [i].Name == name) {
				res = achievements [i];
			}
		}
		return res;
	}
	void onAchievementsLoadComplete(IAchievement[] Achievements) {
		if (verbose) print("OnAchievementsLoadComplete");
		// Since the API will not return game achievements that have been hidden by the developer unless they are unlocked by the user, 
		// we need to be sure we have the latest copy of achievements. Otherwise if a player unlocks an achievement that the developer
		// has chosen to hide and then if they hit the Load Achievements button without having logged out since, it will not show up to them.
		if (verbose) print("Got " + Achievements.Length + " achievements");
		// Map achievements for easy lookup later.
		foreach (IAchievement achievement in Achievements) {
			_achievementDict.Add(achievement.id, achievement);
		}
		// Update any achievements that haven't been touched to create them and report 0%.
		for (int i = 0; i < achievements.Length; ++i) {
			AchievementMap.AchievementEntry entry = achievements[i];
			if (!_achievementDict.ContainsKey(entry.ID_android)) {
				IAchievement achievement = Social.CreateAchievement();
				achievement.id = entry.ID_android;
				_achievementDict.Add(achievement.id, achievement);
			}
		}
	}

	void i_Start () {
		
		StartCoroutine(c_Authenticate(0.1f));
	}
	/// <summary>
	/// Производит авторизацию пользователя
	/// </summary>
	public void LogIn(){
		StartCoroutine(c_Authenticate(0.1f));
	}
	/// <summary>
	/// Производит авторизацию пользователя
	/// </summary>
	public void BT_Authenticate () {
		StartCoroutine(c_Authenticate(0.1f));
	}
	//Авторизация пользователя
	IEnumerator c_Authenticate(float time) {
		yield return new WaitForSeconds(time);
		Social.localUser.Authenticate(onProcessAuthentication); 
	}
	public void Reset() {
	}
	void Update(){
		if (Social.localUser.authenticated && _update) {
			_update = false;
			PlayerPrefs.SetInt ("GameCenter", 1);


			if (Application.platform==RuntimePlatform.Android) {
				Social.LoadAchievements (onAchievementsLoadComplete);
			} else {
				Social.LoadAchievements (ProcessLoadedAchievements);
			}
		}
	}
	void onProcessAuthentication(bool success){
		Debug.Log("OnProcessAuthentication: " + success);
	}
	void ProcessLoadedAchievements (IAchievement[] achievements) {
		if (achievements.Length == 0)
			Debug.Log("Error: no achievements found");
		else {
			int counter=0;
			foreach (IAchievement achiv in achievements) {
				counter++;
			}
		}
	}

	/// <summary>
	/// Показывает лидерборд
	/// </summary>
	public static void BT_ShowLiderboard(string ID_board=""){
		if (ID_board == string.Empty) {
			ID_board = instance.bestScore_android;
		}
		Social.ShowLeaderboardUI ();

	}
	/// <summary>
	/// Показывает окно с ачивками
	/// </summary>
	public static void BT_ShowAchievements(){
		if (!Social.localUser.authenticated) {
			instance.LogIn ();
		}else{
			
			Social.ShowAchievementsUI ();
		}
	}
	/// <summary>
	/// Вызыввает окно с ачивками
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	public void onProcessAuthenticationAchievements(bool success){
		if (verbose) Debug.Log("onProcessAuthentication: " + success);
		Social.ShowAchievementsUI ();
	}
	/// <summary>
	/// Засабмитить результат с заданым ИД доски
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="ID_board">ID board.</param>
	public void ReportScore(long score,string ID_board=""){
		if (ID_board == string.Empty) {
			ID_board = bestScore_android;
		}
		Social.ReportScore(score,ID_board,onReportProgressComplete);
	}
	/// <summary>
	/// Дает ачивку с задержкой
	/// </summary>
	/// <param name="id">Идентификатор</param>
	public void ReportDelayedAchievement(string id){
		StartCoroutine(c_ReportAchievemnt(id));
	}
	/// <summary>
	/// Дает ачивку с задержкой
	/// </summary>
	/// <returns>The report delayed achievement.</returns>
	/// <param name="id">Identifier.</param>
	IEnumerator c_ReportAchievemnt(string id){
		yield return new WaitForSeconds(2f);
		ReportAchievemnt (id);
	}
	/// <summary>
	/// Дает ачивку по заданому имени, сама вытаскивает ID
	/// </summary>
	/// <param name="name">Name.</param>
	public void ReportAchievemnt(string name){
		if (!isLocal) {
			if (Social.localUser.authenticated) {
				string id=string.Empty;
				foreach (AchievementMap.AchievementEntry ae in achievements) {
					if (ae.Name == name) {
						id = ae.ID_android;
						break;
					}
				}
				if (getAchievementData (id)?.countOfSteps == 1) {
					
				}
			}
		} else {
		
			foreach (AchievementMap.AchievementEntry entry in achievements) {
				if (entry.Name == name && !entry.isOpen) {
					int step = PlayerPrefs.GetInt (name);
					step++;
					PlayerPrefs.SetInt (name, step);
					if (step >= entry.countOfSteps) {
						entry.isOpen = true;
						if (!isLocalised) {
							MenuManager.instance.awardGUI.ShowAward (LocalisationManager.GetValue ("got_award"), entry.localName, entry.localImage);
						} else {
							MenuManager.instance.awardGUI.ShowAward (LocalisationManager.GetValue ("got_award"), LocalisationManager.GetValue(entry.localised_Name), entry.localImage);
						}
					}
				}
			}
		}
				
	}
	/// <summary>
	/// Вытаскивает данные ачивки по ИД
	/// </summary>
	/// <returns>The achievement data.</returns>
	/// <param name="id">Identifier.</param>
	public AchievementMap.AchievementEntry getAchievementData(string id){
		for (int i = 0; i < achievements.Length; i++) {
			AchievementMap.AchievementEntry entry = achievements [i];
			if (entry.ID_android == id) {
				return entry;
			}
		}
		return null;
	}
	/// <summary>
	/// Вытаскивает ачивку по ИД
	/// </summary>
	/// <returns>The achievement.</returns>
	/// <param name="id">Identifier.</param>
	public IAchievement getAchievement(string id){
		return _achievementDict[id];
	}

	void onReportProgressComplete(bool result) {
		if (result)
			Debug.Log("successful");
		else
			Debug.Log("failed");
	}



}
