/*
 * Offers booster packs bought with coins and pauses the game while open. Show fills the fixed
 * texts and prices from GameManager and sets time scale to 0. Update recolours the price labels
 * each frame and enables the free button based on TimerCoins. BT_Buy spends coins or opens the
 * shop. A_Hide restores time scale, re-enables tapping and shows the refreshed game menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostersMenu : Menu
{
	public Animator ani;

	public Text Header_text;
	public Text Description_text;

	public Text Value1_Description_text;
	public Text Value2_Description_text;
	public Text Value3_Description_text;

	public Text Bt1_text;
	public Text Bt2_text;
	public Text Bt3_text;

	public GameObject paidCoins_1;
	public GameObject paidCoins_2;
	public Image paidCoinsImage_1;
	public Image paidCoinsImage_2;
	public GameObject freeCoins;

	public int typeOfMenu;

	public override void Show()
	{
		base.Show();
		ManualUpdate();
		// Time stays frozen through BT_Close, which only changes the animator state; A_Hide is
		// what sets it back to 1.
		Time.timeScale = 0;
	}

	void ManualUpdate()
	{
		Header_text.text = "Boosters are over!";
		Description_text.text = "Do you want to get more?";
		Value1_Description_text.text = string.Format("Get {0} Alarmy clocks", GameManager.instance.countOfBoosters_Pack1);
		Value2_Description_text.text = string.Format("Get {0} Alarmy clocks", GameManager.instance.countOfBoosters_Pack2);
		Value3_Description_text.text = "Watch ad to get free cookies";

		Bt1_text.text = GameManager.instance.price_countOfBoosters_Pack1.ToString();
		Bt2_text.text = GameManager.instance.price_countOfBoosters_Pack2.ToString();
		Bt3_text.text = "Free";
	}

	public void BT_Close()
	{
		GameManager.instance.SoundClick();
		ani.SetInteger("state", 1);
	}

	void Update()
	{
		// A price label turns red when coins fall short: 40 coins against a price of 50 gives red,
		// and exactly 50 stays white.
		if (Progress.Coins >= GameManager.instance.price_countOfBoosters_Pack1)
		{
			Bt1_text.color = Color.white;
		}
		else
		{
			Bt1_text.color = Color.red;
		}

		if (Progress.Coins >= GameManager.instance.price_countOfBoosters_Pack2)
		{
			Bt2_text.color = Color.white;
		}
		else
		{
			Bt2_text.color = Color.red;
		}

		// While the coin timer runs, the third button shows its countdown and cannot be pressed.
		if (TimerCoins.instance.isEnable)
		{
			Bt3_text.text = TimerCoins.instance.CurrentTimer;
			freeCoins.GetComponent<Button>().interactable = false;
		}
		else
		{
			freeCoins.GetComponent<Button>().interactable = true;
			Bt3_text.text = "Free";
		}
	}

	public void A_Hide()
	{
		base.Hide();
		Time.timeScale = 1;
		Universe.instance.canTap = true;
		MenuManager.instance.gameMenu.Show();
		(MenuManager.instance.gameMenu as GameMenu).ManualUpdate();
	}

	public void BT_Buy(string value)
	{
		GameManager.instance.SoundClick();
        if (value == "alarmy_buy_1")
        {
            // This is the same test as the colouring in Update, so a red price sends the player to
            // the shop instead of buying.
            if (Progress.Coins >= GameManager.instance.price_countOfBoosters_Pack1)
            {
                Progress.Alarmy += GameManager.instance.countOfBoosters_Pack1;
                Progress.Coins -= GameManager.instance.price_countOfBoosters_Pack1;
                ani.SetInteger("state", 1);
            }
            else
            {
                MenuManager.instance.shopMenu.Show();
            }
        }

        if (value == "alarmy_buy_2")
        {
            if (Progress.Coins >= GameManager.instance.price_countOfBoosters_Pack2)
            {
                Progress.Alarmy += GameManager.instance.countOfBoosters_Pack2;
                Progress.Coins -= GameManager.instance.price_countOfBoosters_Pack2;
                ani.SetInteger("state", 1);
            }
            else
            {
                MenuManager.instance.shopMenu.Show();
            }
        }

        if (value == "pack_free")
        {

        }

        (MenuManager.instance.gameMenu as GameMenu).ManualUpdate();
	}
}
