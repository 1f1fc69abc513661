/*
 * Registry of every menu in the scene, reached through a static instance. Awake collects each Menu
 * found, keys it by its GameObject name and deactivates it, so menus start hidden and are shown by
 * reference or through GetScreen. GetLevelMenu and GoToNextStage pick and animate the level menus
 * for GameManager.currentStage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	public static MenuManager instance;
	public GameObject canvas;
	public Menu mainMenu;
	public Menu settingsMenu;
	public Menu gameSettingsMenu;
	public Menu creditsMenu;
	public Menu winMenu;
	public Menu stageMenu;
	public Menu quitMenu;
	public Menu resetMenu;

	public Menu levels1Menu;
	public Menu levels2Menu;
	public Menu levels3Menu;
	public Menu levels4Menu;
	public Menu levels5Menu;

	public Menu shopMenu;
	public Menu informMenu;
	public Menu HUDMenu;
	public Menu energyMenu;
	public Menu boostersMenu;
	public Menu removeAdsMenu;
	public Menu newBoostersMenu;
	public Menu gameMenu;
	public Menu cartoonMenu;
	public Menu pauseMenu;
	public Menu rateMenu;
	public Menu awardsMenu;
	public Menu feedbackMenu;
	public Menu notificationMenu;
	public Menu askMenu;
	public Menu debugMenu;
	public Menu deductEnergyMenu;
	public Menu addItemsMenu;
	public Menu unblockTaleMenu;
	public Menu processingMenu;
	public Menu skipLevelMenu;
	public Shutter shutter;

	public AwardGUI awardGUI;
	public GDPRMenu gdprMenu;
	private bool informMenuShowed;

	private Dictionary<string, Menu> screens = new Dictionary<string, Menu>();

	public Menu GetScreen(string name)
	{
		// An unknown name throws KeyNotFoundException from the dictionary indexer.
		return screens[name];
	}

	private void Awake()
	{
		instance = this;

		shutter.gameObject.SetActive(true);

		Menu[] allScreens = FindObjectsOfType<Menu>();
		foreach (Menu screen in allScreens)
		{
			// FindObjectsOfType returns only active objects, so inactive menus are left out, and
			// when two menus share a name the one found last is kept.
			screens[screen.name] = screen;
			screen.gameObject.SetActive(false);
		}
	} 
	
	private void Start()
	{
	}

	public void GoToNextStage()
	{
		StartCoroutine(c_GoToNextStage());
	}

	/// <summary>
	/// Waits in scaled time. The level menu shows, after 1 s it goes back, after another 1 s the
	/// stage menu steps right, and after 0.5 s the locker animation plays if GetTale is false for
	/// the finished stage. That stage number is also the stages index, so after stage 2 it is
	/// stages[2].
	/// </summary>
	IEnumerator c_GoToNextStage()
	{
		GetLevelMenu().Show();
		int stage = GameManager.instance.currentStage;
		yield return new WaitForSeconds(1f);
		(GetLevelMenu() as LevelsMenu).BT_Back();
		yield return new WaitForSeconds(1f);
		(stageMenu as StageMenu).BT_Right();
		yield return new WaitForSeconds(0.5f);
		if (Progress.GetTale(stage) == false) (stageMenu as StageMenu).stages[stage].GetComponent<Stage>().locker.GetComponent<Animator>().SetInteger("state", 1);
	}

	public Menu GetLevelMenu()
	{
		// Stages outside 1 to 5 fall back to levels1Menu.
		Menu ret = levels1Menu;
		if(GameManager.instance.currentStage == 1)
		{
			ret = levels1Menu;
		} else 		if (GameManager.instance.currentStage == 2)
		{
			ret = levels2Menu;
		}
		else if (GameManager.instance.currentStage == 3)
		{
			ret = levels3Menu;
		}
		else if (GameManager.instance.currentStage == 4)
		{
			ret = levels4Menu;
		}
		else if (GameManager.instance.currentStage == 5)
		{
			ret = levels5Menu;
		}

		return ret;
	}


	public void ShowMainMenu()
	{
		mainMenu.Show();
	}

	private void Update()
	{
	}
}
