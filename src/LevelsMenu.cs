/*
 * Lays out one plate of level buttons per stage side by side and lets the player page between
 * plates with toggles, arrow buttons or swipes, besides opening the cartoon, the store and the
 * stage menu. Awake renumbers every plate's buttons into one running sequence, and Start and
 * OnEnable refresh their lock and star state. curToggle is the shown plate index, and DoTween
 * slides levelsMenu so that plate is centred. canClickButton and canSwipe are short locks that
 * swipes and clicks clear and coroutines restore after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelsMenu : Menu
{
	public Animator ani;
	public int stage;
	public List<GameObject> toggles = new List<GameObject>();
	public List<GameObject> levelPlates = new List<GameObject>();
	public GameObject levelsMenu;

	public int curToggle;
	public GameObject leftButton;
	public GameObject rightButton;

	public GameObject buttoNoAds;
	/// <summary>
	/// Buttons per plate; it makes level numbers continue from one plate to the next.
	/// </summary>
	int countOfLevels = 15;
	public int countOfStages;
	public bool canSwipe;
	float coef = 1;
	/// <summary>
	/// Tween duration factor, rewritten by On_Swipe on every drag.
	/// </summary>
	public float time = 1f;
	/// <summary>
	/// Width of one plate in local units; plate n sits at x = -WW * n.
	/// </summary>
	public int WW = 1000;
	private bool canSwipeManual = true;
	/// <summary>
	/// Screen pixels per local unit, set in OnEnable to scale swipe distances.
	/// </summary>
	float coefScreen = 1;
	public bool canClickButton = true;
	void Start()
	{
		CheckToggles();
		InitLevelButtons();
	}

	void Awake()
	{

		// One toggle per plate; extra toggles are hidden.
		countOfStages = levelPlates.Count;
		for (int i = 0; i < toggles.Count; i++)
		{
			if (i < countOfStages)
				toggles[i].SetActive(true);
			else
				toggles[i].SetActive(false);
		}



		for (int index = 0; index < levelPlates.Count; index++)
		{
			foreach (Transform tr in levelPlates[index].transform)
			{
				string overText = "";
				int number;
				foreach (var k in tr.gameObject.name)
				{
					int _result;
					if (int.TryParse(k.ToString(), out _result))
					{
						overText += k.ToString();
					}
				}
				// The name digits give the button's place on its plate: button "7" on plate index
				// 2 becomes level 7 + 2 * 15 = 37 and is renamed "37", while numbers above 15 are
				// hidden.
				number = int.Parse(overText);
				if (number <= countOfLevels)
				{
					int levelNumber = number + index * countOfLevels;
					tr.gameObject.name = levelNumber.ToString();
					tr.gameObject.GetComponent<LevelButton>().numberOfLevel = levelNumber;
					// Every button gets this menu's stage value, whatever plate it sits on.
					tr.gameObject.GetComponent<LevelButton>().stage = stage;
					tr.gameObject.GetComponent<LevelButton>().levelText.GetComponent<Text>().text = levelNumber.ToString();
				}
				else tr.gameObject.SetActive(false);

			}
		}
	}

	void CheckToggles()
	{
		// Only the current toggle is on, and the arrows hide at the first and last plate.
		for (int i = 0; i < countOfStages; i++)
		{
			if (curToggle == i)
				toggles[i].GetComponent<BToggle>().isOn = true;
			else
				toggles[i].GetComponent<BToggle>().isOn = false;
		}
		if (curToggle == 0)
			leftButton.SetActive(false);
		else
			leftButton.SetActive(true);

		if (curToggle == countOfStages - 1)
			rightButton.SetActive(false);
		else
			rightButton.SetActive(true);
	}

	void InitLevelButtons()
	{

		for (int index = 0; index < levelPlates.Count; index++)
		{
			foreach (Transform tr in levelPlates[index].transform)
			{
				tr.GetComponent<LevelButton>().ManualUpdate();
			}
		}
	}

	public override void Show()
	{
		// The background follows the current stage before the menu appears; clicks reopen once the
		// shutter starts hiding.
		Background.Set(GameManager.instance.currentStage);
		base.Show();
		ManualUpdate();
		MenuManager.instance.shutter.Hide();
		canClickButton = true;
		MenuManager.instance.HUDMenu.Show();
	}

	void ManualUpdate()
	{
	}

	/// <summary>
	/// Jumps to the given plate; the click sound plays only when it differs from the current one.
	/// </summary>
	public void BT_Toggle(int toggle)
	{
		if (canClickButton)
		{
			StartCoroutine(Canswipe());
			if (curToggle != toggle)
				GameManager.instance.SoundClick();
			curToggle = toggle;

			DoTween();
		}
	}

	public void BT_Left()
	{
		if (canClickButton)
		{
			GameManager.instance.SoundClick();
			MoveLeft();
		}
	}

	void MoveLeft()
	{
		StartCoroutine(Canswipe());
		// At the first plate the index stays but DoTween still runs, snapping the view back after
		// a drag.
		if (curToggle > 0)
		{
			curToggle--;
			DoTween();
		}
		else
		{
			DoTween();
		}
	}

	public void BT_Right()
	{
		if (canClickButton)
		{
			GameManager.instance.SoundClick();
			MoveRight();
		}
	}

	void MoveRight()
	{
		StartCoroutine(Canswipe());
		// At the last plate the index stays and DoTween snaps the view back.
		if (curToggle < countOfStages - 1)
		{
			curToggle++;
			DoTween();
		}
		else
		{
			DoTween();
		}
	}

	public void DoTween()
	{
		// Targets the world x of local point (-WW * curToggle, 0, 0); with WW 1000 and curToggle 2
		// that is local -2000, over coef * time seconds, which the last drag may have shortened.
		iTween.MoveTo(levelsMenu, iTween.Hash("x", transform.TransformPoint(-WW * curToggle, 0, 0).x,
			"time", coef * 1f * time));
		CheckToggles();
		// Clicks reopen half a second later, after On_Swipe closed them.
		StartCoroutine(CanClickButton());
	}
	IEnumerator CanClickButton(){
		yield return new WaitForSeconds (0.5f);
		canClickButton = true;
	}

	public void BT_Cartoon()
	{
		if (canClickButton)
		{
			MenuManager.instance.shutter.Show(t_StartCartoon, 0);
			SoundManager.instance.StopMusic();
			GameManager.instance.SoundClick();
		}
	}

	void t_StartCartoon()
	{
		GameManager.instance.LoadCartoon();
		MenuManager.instance.cartoonMenu.Show();
		MenuManager.instance.HUDMenu.Hide();
		MenuManager.instance.GetLevelMenu().Hide();
	}

	public void BT_Back()
	{
		if (canClickButton)
		{
			StartCoroutine(Canswipe());
			GameManager.instance.SoundClick();
			// This menu hides and the stage menu shows behind the shutter, with the background
			// reset to 0.
			MenuManager.instance.shutter.Show(sh_BT_Back);
		}
	}

	void sh_BT_Back()
	{
		Hide();
		MenuManager.instance.stageMenu.Show();
		Background.Set(0);
	}

	public void BT_Shop()
	{
		if (canClickButton)
		{
			StartCoroutine(Canswipe());
			GameManager.instance.SoundClick();
			StoreManager.instance.Buy("noads");
		}
	}


	public void A_Hide()
	{
		Hide();
	}


	void Update()
	{
		// Checked every frame, so the no-ads button disappears as soon as Progress.Ads becomes 1.
		CheckMenusOnScene();
	}

	void CheckMenusOnScene()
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

	void OnDisable()
	{
		UnsubscribeEvent();
	}

	void OnEnable()
	{
		// Swipe handlers are attached only with more than one plate, and OnDisable detaches them.
		InitLevelButtons();
		if(countOfStages > 1){
			canSwipe = true;
			// A 2000 px wide screen with WW 1000 gives 2, so a 1000 px drag counts as 500 units.
			coefScreen = (float)Screen.width / WW;
			EasyTouch.On_Swipe += On_Swipe;
			EasyTouch.On_SwipeStart += On_SwipeStart;
			EasyTouch.On_SwipeEnd += On_SwipeEnd;
		}
	}
	private void UnsubscribeEvent()
	{
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}

	void On_SwipeStart(Gesture gesture)
	{
		
	}
	void BT_Return(){
		DoTween ();
	}
	void On_SwipeEnd(Gesture gesture)
	{
		if (canSwipe && canSwipeManual)
		{
			// A drag longer than WW / 2.5 (400 units at WW 1000) pages: a "Left" swipe goes to the
			// next plate, "Right" to the previous one; shorter or undirected drags snap back.
			float dragWay = Mathf.Abs(gesture.startPosition.x - gesture.position.x) / coefScreen;
			if (dragWay > WW / 2.5f)
			{
				
				if (gesture.swipe.ToString() == "Left")
				{
					MoveRight();
					StartCoroutine(Canswipe());
				}
				else if (gesture.swipe.ToString() == "Right")
				{
					MoveLeft();
					StartCoroutine(Canswipe());
				}
				else{
					BT_Return ();
					StartCoroutine(Canswipe());
				}
			}
			else
			{
				BT_Return();
				StartCoroutine(Canswipe());
			}
		}
	}

	public IEnumerator Canswipe()
	{
		canSwipe = false;
		yield return new WaitForSeconds(0.5f);
		canSwipe = true;
	}

	void On_Swipe(Gesture gesture)
	{
		if (canSwipe && canSwipeManual)
		{
			// dragWay is the signed drag in local units, positive when the finger moves right;
			// moveStopper divides it by coefScreen again and halves it, damping pulls past an end
			// plate.
			float dragWay = (-(gesture.startPosition.x - gesture.position.x)) / coefScreen;
			float moveStopper = (dragWay / coefScreen) / 2;
			float dragDistance = gesture.startPosition.x - gesture.position.x;
			// Longer drags give shorter tweens: 300 px at WW 1000 gives 0.7, and the floor is 0.5.
			time = (WW - Mathf.Abs(dragDistance)) / WW;
			if (time < 0.5f)
				time = 0.5f;

			// Button clicks stay closed during the drag until DoTween's coroutine reopens them.
			canClickButton = false;

			// The view follows the finger only for a directional swipe, and stops once a rightward
			// drag reaches WW units; on the first plate a rightward pull (dragDistance < 0) uses
			// the damped moveStopper, and on the last plate a leftward pull does.
			if (gesture.swipe != EasyTouch.SwipeDirection.Other && dragWay < WW)
				if (curToggle == 0)
				{

					if (dragDistance < 0)
						levelsMenu.transform.localPosition = new Vector3(
						-(WW * (curToggle)) + moveStopper,
						levelsMenu.transform.localPosition.y,
						levelsMenu.transform.localPosition.z);
					else
						levelsMenu.transform.localPosition = new Vector3(
						-(WW * (curToggle)) + dragWay,
						levelsMenu.transform.localPosition.y,
						levelsMenu.transform.localPosition.z);
				}
				else if (curToggle == countOfStages - 1)
				{
					if (dragDistance > 0)
						levelsMenu.transform.localPosition = new Vector3(
						-(WW * (curToggle)) + moveStopper,
						levelsMenu.transform.localPosition.y,
						levelsMenu.transform.localPosition.z);
					else
						levelsMenu.transform.localPosition = new Vector3(
						-(WW * (curToggle)) + dragWay,
						levelsMenu.transform.localPosition.y,
						levelsMenu.transform.localPosition.z);
				}
				else
				{
					levelsMenu.transform.localPosition = new Vector3(
					-(WW * (curToggle)) + dragWay,
					levelsMenu.transform.localPosition.y,
					levelsMenu.transform.localPosition.z);
				}
		}
	}
}
