/*
 * Runs a single level scene. Awake keeps one shared instance, reads the pop budget from a
 * CountOfPops object if one exists, notes whether a Cookie exists, and starts looping sounds.
 * Gameplay code calls MakePop for each pop and sets isWin, isLose or cookieCollected. Update
 * checks these flags and settles the outcome once, guarded by stateDone. When a GameManager
 * exists, the level runs under the shared menus and managers; without one it runs standalone and R
 * reloads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Stores;


public class Universe : MonoBehaviour {

	int countOfPops;
	int madeCountOfPops;
	[HideInInspector]
	public bool cookieCollected;
	public int countOfCandies = 10;
	public bool isWin;
	public bool isLose;
	public Camera mainCamera;
	public bool firstTap;

	public bool canTap;
	public static Universe instance;

	public bool preWin;

	public bool isPopStar;
	public bool isCookieStar;
	public int tutorialQue;

	public bool isAlarmy;
	public bool isDoings;

	bool stateDone;

	/// <summary>
	/// The first instance becomes the shared one; any later copy destroys its own GameObject.
	/// </summary>
	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}

		// Under a GameManager only depth is cleared, so what was drawn before stays visible;
		// standalone, the camera clears to a solid colour.
		if (GameManager.instance != null) {
			mainCamera.clearFlags = CameraClearFlags.Depth;
		} else {
			mainCamera.clearFlags = CameraClearFlags.SolidColor;
		}

		// Clearing bit 11 keeps the main camera from ever rendering layer 11.
		mainCamera.cullingMask &= ~(1 << 11);

		// The budget is read once and its source object is then deactivated; a level without one
		// offers no pop star and starts at 0.
		if (FindObjectOfType<CountOfPops> () != null) {
			isPopStar = true;
			CountOfPops countOfPopsObject = FindObjectOfType<CountOfPops> ();
			countOfPops = countOfPopsObject.countOfPop;
			countOfPopsObject.gameObject.SetActive (false);
		} else {
			isPopStar = false;
			countOfPops = 0;
		}
		if (FindObjectOfType<Cookie> () != null) {
			isCookieStar = true;
		} else {
			isCookieStar = false;
		}

		// The game menu is given the starting pop budget before the first tap.
		if (MenuManager.instance != null) {
			(MenuManager.instance.gameMenu as GameMenu).ManualUpdate ();
			(MenuManager.instance.gameMenu as GameMenu).ManualUpdateLevel ();
			(MenuManager.instance.gameMenu as GameMenu).ManualUpdateCount (countOfPops);
		}

		FoundLoopSounds ();

	}

	/// <summary>
	/// All loops play on the first channel with looping on; any elevator in the scene adds two
	/// layered loops.
	/// </summary>
	void FoundLoopSounds () {
		if (FindObjectsOfType<Elevator> ().Length > 0) {
			SoundManager.instance.PlayFX ("elevator_loop", SoundManager.SoundFXChannel.First, true, "sound", Vector3.zero, 1f);
			SoundManager.instance.PlayFX ("elevator_loop_2", SoundManager.SoundFXChannel.First, true, "sound", Vector3.zero, 1f);
		}
		if (FindObjectsOfType<Portal> ().Length > 0) {
			SoundManager.instance.PlayFX ("portal_loop", SoundManager.SoundFXChannel.First, true, "sound", Vector3.zero, 1f);
		}
	}

	void Start () {

		
		if (GameManager.instance != null) {
			GameManager.instance.SetActiveScene ();
			MenuManager.instance.shutter.Hide (0f);
			// For example, stage 2 level 5 gives the event name "Level_2_5".
			string eventName = "Level_" + GameManager.instance.currentStage + "_" + GameManager.instance.currentLevel;
			Dictionary<string, object> par = new Dictionary<string, object> ();
			par.Add("stars", Progress.TotalStars(1));
			AnalyticsManager.Send(eventName, par);

			canTap = true;
			Time.timeScale = 1f;
		} else {
			canTap = true;
			Time.timeScale = 1f;
		}
	}

	IEnumerator c_ShowAlarmy () {
		yield return new WaitForSeconds (0.5f);
		MenuManager.instance.newBoostersMenu.Show ();
		canTap = false;
	}

	IEnumerator c_ShowRateMenu () {
		yield return new WaitForSeconds (0.5f);
		canTap = false;
		MenuManager.instance.feedbackMenu.Show ();
	}

	IEnumerator c_ShowNotificationMenu () {
		yield return new WaitForSeconds (0.5f);
		Progress.Notification++;
		MenuManager.instance.notificationMenu.Show ();
		canTap = false;
	}

	/// <summary>
	/// The delay runs on scaled time and is followed by a timeScale of 0, so gameplay is frozen
	/// while the energy menu is open.
	/// </summary>
	IEnumerator c_ShowEnergyMenu (float time) {
		yield return new WaitForSeconds (time);
		Time.timeScale = 0f;
		(MenuManager.instance.energyMenu as EnergyMenu).typeOfMenu = 1;
		MenuManager.instance.energyMenu.Show ();
		MenuManager.instance.gameMenu.Hide ();
	}

	/// <summary>
	/// With menus present the remaining budget counts down and can drop below zero; standalone,
	/// pops are counted up instead.
	/// </summary>
	public void MakePop () {
		firstTap = true;
		tutorialQue++;
		StartCoroutine (CheckAchievement());
		if (MenuManager.instance != null) {
			countOfPops--;
			(MenuManager.instance.gameMenu as GameMenu).ManualUpdateCount (countOfPops);
		} else {
			madeCountOfPops++;
		}
	}

	/// <summary>
	/// Reports the three pop achievements one fixed step apart.
	/// </summary>
	IEnumerator CheckAchievement () {
		if (GameManager.instance != null) {
			SocialManager.instance.ReportAchievemnt("pop1");
		}
		yield return new WaitForFixedUpdate ();
		if (GameManager.instance != null) {
			SocialManager.instance.ReportAchievemnt("pop2");
		}
		yield return new WaitForFixedUpdate ();
		if (GameManager.instance != null) {
			SocialManager.instance.ReportAchievemnt("pop3");
		}
		yield return new WaitForFixedUpdate ();
	}

	/// <summary>
	/// Clears playing sounds before the active scene is reloaded by name.
	/// </summary>
	void Restart () {
		print ("------");
		SoundManager.instance.ClearSounds ();
		string currSceneName = SceneManager.GetActiveScene().name;
		SceneManager.UnloadSceneAsync (currSceneName);
		SceneManager.LoadScene (currSceneName);
	}

	void Update () {

		if (GameManager.instance == null && Input.GetKeyDown(KeyCode.R)) {
			Restart ();
		}

		// stateDone makes the outcome run once; lose is checked first, so if both flags are set
		// the level counts as lost.
		if (!stateDone) {

			if (isLose) {
				stateDone = true;
				if (GameManager.instance != null) {
					GameManager.instance.ads_Restart();
					GameManager.instance.DeductEnergy();
				}
			}
			else
			if (isWin) {

				if (GameManager.instance != null) {
					instance.canTap = false;
					// A star slot is shown only if the level offers it: slot 3 for a cookie, slot
					// 2 for a pop budget.
					if (isCookieStar == false) {
						(MenuManager.instance.winMenu as WinMenu).starPosition3.SetActive (false);
					} else {
						(MenuManager.instance.winMenu as WinMenu).starPosition3.SetActive (true);
					}
					if (isPopStar == false) {
						(MenuManager.instance.winMenu as WinMenu).starPosition2.SetActive (false);
					} else {
						(MenuManager.instance.winMenu as WinMenu).starPosition2.SetActive (true);
					}

					// One star for winning, one if the budget was kept and one for the cookie.
					// Budget 5 with 5 pops leaves 0, which earns the star; 7 pops leaves -2, which
					// does not.
					int stars = 1;
					if (countOfPops >= 0) {
						stars++;
					}
					if (cookieCollected) {
						stars++;
					}
					(MenuManager.instance.winMenu as WinMenu).countOfStars = stars;
					
					MenuManager.instance.winMenu.Show ();
					MenuManager.instance.gameMenu.Hide ();
				}
				// This is set even without a GameManager, so a standalone win is also handled only
				// once.
				stateDone = true;
			}
		}
	}
}
