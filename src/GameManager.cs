/*
 * Central game controller reached through a static instance. It holds tuning values for prices,
 * packs and timers, sizes the canvas for phone or tablet, and loads level and cartoon scenes
 * additively as Level_{stage}_{level} and Cartoon_{stage}. Transitions go through the shutter: a
 * shutter callback hides menus and starts an unload, CheckIfUnloaded polls until the unload
 * finishes, then it hides the shutter and loads the level named by currentStage and currentLevel.
 * countOfRestarts counts restarts of one level and goes back to 0 on next, exit or skip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	[Header("Project Settings")] [Space(10)]
	public bool debugMode
		= false;

	public bool enableAnalytics;

	[Space(10)]
	public int countOfStartBoosters;

	public int countOfBoosters_Pack1;
	public int countOfBoosters_Pack2;

	public int price_countOfBoosters_Pack1;
	public int price_countOfBoosters_Pack2;

	[Space(10)]
	public int countOfEnergy;

	public int timeToRestoreEnergy;

	[Space(10)]
	public int incraseTimerOfAds;

	public int timeAdsVideo;
	public int timeAdsVideo2;
	public int timeAdsCoins;

	[Space(10)]
	public int packOfCoins1;

	public int packOfCoins2;
	public int packOfFreeCoins;

	[Space(10)]
	public int priceOfEnergy;

	public int priceOfSkipLevel;
	public int priceOfUnlockStage;

	[Space(10)]
	public bool debugTablet;

	private Scene activeScene;
	public CanvasScaler mainCanvas;
	[HideInInspector] public float scaleOfScreen = 0.75f;
	public float coefCamera;
	public string infoText;
	public bool shoudShowInfo;

	[Space(10)]
	public List<int> starsForOpenStage = new List<int>();

	public float tabletCoefWidth = 900;
	[HideInInspector] public int currentLevel;
	[HideInInspector] public int currentStage;
	private bool inLevel;
	public int countOfRestarts;
	public string version = "0.0.1";

	private void Awake()
	{
		instance = this;
		Progress.Init();
		SetQuality();
		DetectDevice();
		// With more than 300 coins stored, the version gets a .C suffix, tales 2 and 3 are set
		// through Progress, and coins drop to 0.
		if (Progress.Coins > 300)
		{
			version += ".C";
			Progress.SetTale(2);
			Progress.SetTale(3);
			Progress.Coins = 0;
		}
	}

	public void ShowHalfShutter()
	{
		MenuManager.instance.processingMenu.Show();
	}

	public void HideHalfShutter()
	{
		MenuManager.instance.processingMenu.Hide();
	}

	public void BT_Buy_Ads()
	{
		Progress.Ads = 1;
	}

	public void BT_Buy_World2()
	{
		Progress.SetTale(2);
		var stage = MenuManager.instance.stageMenu as StageMenu;
		stage.ManualUpdate();
	}

	public void BT_Buy_World3()
	{
		Progress.SetTale(3);
		var stage = MenuManager.instance.stageMenu as StageMenu;
		stage.ManualUpdate();
	}

	public void BT_Buy_World4()
	{
		Progress.SetTale(4);
		var stage = MenuManager.instance.stageMenu as StageMenu;
		stage.ManualUpdate();
	}

	public void BT_Buy_World5()
	{
		Progress.SetTale(5);
		var stage = MenuManager.instance.stageMenu as StageMenu;
		stage.ManualUpdate();
	}

	private void Test()
	{
	}

	private void DetectDevice()
	{
		debugTablet = false;
		Application.targetFrameRate = 60;
		// debugTablet is cleared just above, so only an Android screen with a diagonal over 6.5
		// inches picks the 1000-unit canvas and coefCamera 1.
		if ((Application.platform == RuntimePlatform.Android && DeviceDiagonalSizeInInches() > 6.5f) || debugTablet)
		{
			coefCamera = 1;
			tabletCoefWidth = 1000;
		} else
		{
			coefCamera = 0;
			tabletCoefWidth = 900;
		}

		// Only the width changes, and the canvas keeps its reference height.
		mainCanvas.referenceResolution = new Vector2(tabletCoefWidth, mainCanvas.referenceResolution.y);
	}

	public static float DeviceDiagonalSizeInInches()
	{
		// Pixels divided by dots per inch give inches. For example, 1080 x 1920 at 400 dpi is 2.7
		// x 4.8, so the diagonal is about 5.5 inches and the device counts as a phone.
		float screenWidth = Screen.width / Screen.dpi;
		float screenHeight = Screen.height / Screen.dpi;
		float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

		return diagonalInches;
	}

	private void SetQuality()
	{
		Application.targetFrameRate = 60;
	}


	public void Start()
	{
		Invoke("PlayMusic", 2);
		MenuManager.instance.ShowMainMenu();
		MenuManager.instance.shutter.Hide(0f);
		MenuManager.instance.shutter.isShowLogo = false;
	}

	private void PlayMusic()
	{
		SoundManager.instance.PlayMusic("musicMenu", true);
	}

	public void ShowMessage(string info)
	{
		infoText = info;
		// A null message is stored but does not raise the flag, and the flag is not cleared here.
		if (info != null)
		{
			shoudShowInfo = true;
		}
	}

	public void SkipLevel()
	{
		var gameMenu = MenuManager.instance.gameMenu as GameMenu;
		gameMenu.ShowAlarmy();
		instance.countOfRestarts = 0;
		// For stage 2 level 7 the event is Skipped_2_7, sent with the star total from
		// Progress.TotalStars(1).
		string eventName = string.Format("Skipped_{0}_{1}", instance.currentStage, instance.currentLevel);
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("stars", Progress.TotalStars(1));

		AnalyticsManager.Send(eventName, param);
	}

	public void GetStar()
	{
	}

	public void NoVideo()
	{
		MenuManager.instance.informMenu.Show();
	}

	#region Menu

	void Update()
	{
		// Escape opens the quit menu only if it is not already on screen.
		if (Input.GetKeyDown(KeyCode.Escape) && !MenuManager.instance.quitMenu.onScene)
		{
			MenuManager.instance.quitMenu.Show();
		}
	}

	#endregion

	#region Progress fade

	private void DoShutter()
	{
	}

	public void LoadLevel(int level)
	{
		currentLevel = level;
		// inLevel tells ExitLevel whether a loaded level or cartoon scene needs unloading.
		inLevel = true;
		t_Load();
	}


	public void LoadCartoon()
	{
		inLevel = true;
		t_LoadCartoon();
	}

	#endregion

	#region Level actions

	public void RestartLevel()
	{
		Time.timeScale = 1;
		SoundManager.instance.ClearSounds();
		// Unload and reload use the same name because currentLevel is unchanged, so the same level
		// comes back after CheckIfUnloaded.
		var async = SceneManager.UnloadSceneAsync("Level_" + currentStage + "_" + currentLevel);
		StartCoroutine(CheckIfUnloaded(async));
		countOfRestarts++;
	}

	public void NextLevel()
	{
		Time.timeScale = 1;
		SoundManager.instance.ClearSounds();
		// The unload name is built before currentLevel is incremented, so from Level_2_7 this
		// unloads 2_7 and CheckIfUnloaded later loads Level_2_8.
		var async = SceneManager.UnloadSceneAsync("Level_" + currentStage + "_" + currentLevel);
		StartCoroutine(CheckIfUnloaded(async));
		currentLevel++;
		countOfRestarts = 0;
	}

	public void StartLevelAfterCartoon()
	{
		MenuManager.instance.shutter.Show(t_StartAfterCartoonLevel);
	}

	public void ExitLevel()
	{
		SoundManager.instance.ClearSounds();
		Time.timeScale = 1;
		if (inLevel)
		{
			inLevel = false;
			// Unlike restart and next, this unload is not awaited and nothing is loaded
			// afterwards.
			SceneManager.UnloadSceneAsync("Level_" + currentStage + "_" + currentLevel);
		}

		countOfRestarts = 0;

		SoundManager.instance.PlayMusic("musicMenu", true);
	}

	private void t_StartAfterCartoonLevel()
	{
		Time.timeScale = 1;
		SoundManager.instance.ClearSounds();
		// This unloads the cartoon, then CheckIfUnloaded loads Level_{stage}_{currentLevel}; the
		// shown callers set currentLevel to 1 beforehand.
		var async = SceneManager.UnloadSceneAsync("Cartoon_" + instance.currentStage);
		StartCoroutine(CheckIfUnloaded(async));
		MenuManager.instance.gameMenu.Show();
		MenuManager.instance.cartoonMenu.Hide();
    }

	private void t_RestartLevel()
	{
	}

	private IEnumerator CheckIfUnloaded(AsyncOperation ao)
	{
		// Polls every 0.1 s of real time, so it keeps working at time scale 0, and it starts a new
		// coroutine for each check until the unload is done.
		yield return new WaitForSecondsRealtime(0.1f);

		if (ao.isDone)
		{
			MenuManager.instance.shutter.Hide(0.03f, t_Load);
		} else
		{
			StartCoroutine(CheckIfUnloaded(ao));
		}
	}

	#endregion

	#region Loads

	private void t_Load()
	{
		// An additive LoadScene completes on the next frame, so the handle stored here is not yet
		// loaded; SetActiveScene checks isLoaded before using it.
		SceneManager.LoadScene("Level_" + currentStage + "_" + currentLevel, LoadSceneMode.Additive);
		instance.activeScene = SceneManager.GetSceneByName("Level_" + currentStage + "_" + currentLevel);
	}

	private void t_LoadCartoon()
	{
		SceneManager.LoadScene("Cartoon_" + currentStage, LoadSceneMode.Additive);
		instance.activeScene = SceneManager.GetSceneByName("Cartoon_" + currentStage);
	}

	#endregion

	#region LevelStates

	private void t_NextLevel()
	{
	}

	private void t_ExitLevel()
	{
	}

	#endregion

	#region LifeCycleLevel

	public void DeductEnergy()
	{
	}

	public void ads_Exit()
	{
		MenuManager.instance.shutter.Show(sh_Exit);
	}

	public void ads_Restart()
	{
		MenuManager.instance.shutter.Show(sh_Restart);
	}

	private void sh_LevelsMenuEnd()
	{
		MenuManager.instance.winMenu.Hide();
		instance.ExitLevel();

		MenuManager.instance.GoToNextStage();
	}

	public void ads_Next()
	{
		// Stage 1 ends at level 15 and later stages end at level 30. Finishing one of those
		// returns to the level menu and runs GoToNextStage instead of loading another level.
		if ((instance.currentStage == 1 && instance.currentLevel == 15) || (instance.currentStage >= 2 && instance.currentLevel == 30))
		{
			MenuManager.instance.shutter.Show(sh_LevelsMenuEnd);
		} else
		{
			MenuManager.instance.shutter.Show(sh_Next);
		}
	}

	private void sh_Exit()
	{
		instance.ExitLevel();
		MenuManager.instance.GetLevelMenu().Show();
		MenuManager.instance.winMenu.Hide();
		MenuManager.instance.pauseMenu.Hide();
	}

	private void sh_Restart()
	{
		MenuManager.instance.winMenu.Hide();
		MenuManager.instance.pauseMenu.Hide();
		MenuManager.instance.HUDMenu.Hide();
		MenuManager.instance.gameMenu.Show();
		instance.RestartLevel();
    }

	private void sh_Next()
	{
		MenuManager.instance.HUDMenu.Hide();
		MenuManager.instance.winMenu.Hide();
		MenuManager.instance.gameMenu.Show();
		instance.NextLevel();
		countOfRestarts = 0;
	}

	public void SetActiveScene()
	{
		if (activeScene.isLoaded)
			SceneManager.SetActiveScene(activeScene);
	}

	#endregion

	public void SoundClick()
	{
		SoundManager.Click();
	}
}
