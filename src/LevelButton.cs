/*
 * Each level button takes its level number from the digits in its object name, shows that number,
 * and starts the level behind the shutter transition when clicked. ManualUpdate reads saved
 * progress for stage and numberOfLevel to show stars or lock the button, and LevelsMenu may
 * overwrite both fields after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

	Button button;
	public GameObject plateStars;
	public GameObject levelText;
	public int stage;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	string overText;
	public int numberOfLevel;

	void Awake () {
		// Collects every digit of the object name in order, so "Level12" gives "12" and
		// numberOfLevel 12; a name with no digits leaves overText empty and int.Parse then throws.
		overText = "";
		foreach (var k in gameObject.name)
		{
			int _result;
			if (int.TryParse(k.ToString(), out _result))
			{
				overText += k.ToString();
			}
		}
		
		numberOfLevel = int.Parse(overText);
		levelText.GetComponent<Text>().text = numberOfLevel.ToString();
		button = gameObject.GetComponent<Button> ();
	}

	public void BT_StartLevel(){
		// Clicks are ignored while the levels menu holds canClickButton false; Canswipe then
		// blocks swiping for half a second.
		if ((MenuManager.instance.GetLevelMenu () as LevelsMenu).canClickButton)
		{
			StartCoroutine((MenuManager.instance.GetLevelMenu () as LevelsMenu).Canswipe());
			// Level loading waits for the shutter, which calls t_StartLevel as its callback.
			MenuManager.instance.shutter.Show(t_StartLevel,0);
			SoundManager.instance.PlayMusic ("musicGame",true);
			GameManager.instance.SoundClick ();
		}
	}

	void t_StartLevel(){
		GameManager.instance.LoadLevel (numberOfLevel);
		MenuManager.instance.HUDMenu.Hide ();
		MenuManager.instance.GetLevelMenu ().Hide ();
		MenuManager.instance.gameMenu.Show ();
	}

	public void ManualUpdate()
	{
		// A saved value of 1 for "open" unlocks the button, and each star key is read the same way
		// to show or hide its star.
		if (Progress.LoadLevel(stage, numberOfLevel, "open") == 1)
		{
			plateStars.SetActive(true);
			levelText.gameObject.SetActive(true);
			if (button != null) button.interactable = true;
			if (Progress.LoadLevel(stage, numberOfLevel, "star1") == 1) star1.SetActive(true);
			else star1.SetActive(false);
			
			if (Progress.LoadLevel(stage, numberOfLevel, "star2") == 1) star2.SetActive(true);
			else star2.SetActive(false);
			
			if (Progress.LoadLevel(stage, numberOfLevel, "star3") == 1) star3.SetActive(true);
			else star3.SetActive(false);
		}
		else
		{
			// The locked look is applied only when a Button component was found in Awake.
			if (button != null)
			{
				levelText.gameObject.SetActive(false); 
				button.interactable = false;
				plateStars.SetActive(false);
			}
		}
	}
}
