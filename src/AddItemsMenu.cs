/*
 * Shows a small popup for one kind of item. Show runs the base menu display, then ManualUpdate
 * sets which icons are active for typeOfMenu and writes countOfItems into the text icon. A_Hide
 * closes the popup through the base Menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddItemsMenu : Menu
{
	public enum Type
	{
		Energy,
		Candies,
		Ads
	}

	public Animator ani;
	public GameObject textIcon;
	public GameObject energyIcon;
	public GameObject candiesIcon;
	public GameObject adsIcon;
	public Type typeOfMenu = Type.Energy;
	public string countOfItems;

	public override void Show()
	{
		base.Show();
		ManualUpdate();
	}

	void ManualUpdate()
	{
		// Ads hides the count text, while Candies and Energy show it next to their own icon.
		if (typeOfMenu == Type.Ads)
		{
			textIcon.SetActive(false);
			candiesIcon.SetActive(false);
			adsIcon.SetActive(true);
			energyIcon.SetActive(false);
		} else 	if (typeOfMenu == Type.Candies)
		{
			textIcon.SetActive(true);
			candiesIcon.SetActive(true);
			adsIcon.SetActive(false);
			energyIcon.SetActive(false);
		}
		else if (typeOfMenu == Type.Energy)
		{
			textIcon.SetActive(true);
			candiesIcon.SetActive(false);
			adsIcon.SetActive(false);
			energyIcon.SetActive(true);
		}

		textIcon.GetComponent<Text>().text = countOfItems;
	}

	public void A_Hide()
	{
		base.Hide();
	}

}
