/*
 * Dialog for unlocking one tale, chosen by typeOfMenu, either by paying coins or through the
 * free-coins offer. Show fills its texts, and Update recolors the price and locks the free button
 * while the TimerCoins countdown runs. BT_Buy spends the coins, records the tale and refreshes the
 * stage menu so the tale's lock disappears.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockTaleMenu : Menu {
    public Animator ani;
    public Text Header_text;
    public Text Description_text;
    public Text Value1_Description_text;
    public Text Value2_Description_text;
    public Text Bt1_text;
    public Text Bt2_text;
    public Text BT2_count;
    public GameObject paidCoins;
    public Image paidCoinsImage;
    public GameObject freeCoins;
    /// <summary>
    /// The tale this dialog is about; Stage2 to Stage5 map to tales 2 to 5.
    /// </summary>
    public Type typeOfMenu;
    public enum Type {
        Stage1,
        Stage2,
        Stage3,
        Stage4,
        Stage5
    }



    public override void Show()
    {
        base.Show();
        ManualUpdate();
        
    }


    /// <summary>
    /// Stage2 reads starsForOpenStage[1], so tale n uses index n - 1, matching the page index in
    /// StageMenu. Stage1 leaves the description texts unchanged.
    /// </summary>
    void ManualUpdate()
    {     
        Header_text.text = "Unlock Tale";
        if (typeOfMenu == Type.Stage2)
        {
            Description_text.text = "You should collect " + GameManager.instance.starsForOpenStage[1] + " stars to open this tale. Or you can ulock it right now for candies!";
            Value1_Description_text.text = "Unlock the tale \"Junior Revenge\"";
        }
        else if (typeOfMenu == Type.Stage3)
        {
            Description_text.text = "You should collect " + GameManager.instance.starsForOpenStage[2] + " stars to open this tale. Or you can ulock it right now for candies!";
            Value1_Description_text.text = "Unlock the tale \"Junior Returns\"";
        }
        else if (typeOfMenu == Type.Stage4)
        {
            Description_text.text = "You should collect " + GameManager.instance.starsForOpenStage[3] + " stars to open this tale. Or you can ulock it right now for candies!";
            Value1_Description_text.text = "Unlock the tale \"One more Junior\"";
        }
        else if (typeOfMenu == Type.Stage5)
        {
            Description_text.text = "You should collect " + GameManager.instance.starsForOpenStage[4] + " stars to open this tale. Or you can ulock it right now for candies!";
            Value1_Description_text.text = "Unlock the tale \"Challenge\"";
        }


        BT2_count.text = GameManager.instance.packOfFreeCoins.ToString();
        Value2_Description_text.text = "Watch Video ad to get free candies";        
        Bt1_text.text = GameManager.instance.priceOfUnlockStage.ToString();
        Bt2_text.text = "Free";
    }

    /// <summary>
    /// Does not hide the menu itself; it only sets the animator's state to 1, as a successful
    /// purchase does.
    /// </summary>
    public void BT_Close()
	{        
        GameManager.instance.SoundClick();
		ani.SetInteger ("state",1);
	}

	void Shutter()
	{		
	}   	
    
    /// <summary>
    /// Runs every frame and relies on TimerCoins.instance being set.
    /// </summary>
    void Update()
    {
        // Turns the price red when coins fall short of priceOfUnlockStage, e.g. 40 coins against a
        // price of 50.
        if (Progress.Coins >= GameManager.instance.priceOfUnlockStage)
            Bt1_text.color = Color.white;
        else
            Bt1_text.color = Color.red;


        // While the timer runs, the button shows the remaining time as hh:mm:ss and cannot be
        // pressed.
        if (TimerCoins.instance.isEnable)
        {
            Bt2_text.text = TimerCoins.instance.CurrentTimer;
            freeCoins.GetComponent<Button>().interactable = false;
        }
        else
        {
            freeCoins.GetComponent<Button>().interactable = true;
            Bt2_text.text = "Free";

        }
    }

	public void A_Hide()
	{
		Hide();
	}

    /// <summary>
    /// Only "tale_buy" and "pack_free" are handled; any other string does nothing.
    /// </summary>
    public void BT_Buy(string value)
    {
        if (value == "tale_buy")
        {
            GameManager.instance.SoundClick();
            // With too few coins, the shop opens instead and nothing is charged.
            if (Progress.Coins >= GameManager.instance.priceOfUnlockStage)
            {
                if (typeOfMenu == Type.Stage2)
                {
                    Progress.SetTale(2);
                }
                if (typeOfMenu == Type.Stage3)
                {
                    Progress.SetTale(3);
                }
                if (typeOfMenu == Type.Stage4)
                {
                    Progress.SetTale(4);
                }
                if (typeOfMenu == Type.Stage5)
                {
                    Progress.SetTale(5);
                }

                // Coins are taken after the tale is recorded. The stage menu then rebuilds its
                // pages so the unlocked tale shows as open.
                Progress.Coins -= GameManager.instance.priceOfUnlockStage;
                ani.SetInteger("state", 1);
                (MenuManager.instance.stageMenu as StageMenu).ManualUpdate();
            }
            else
            {
                MenuManager.instance.shopMenu.Show();
            }
        }
        if (value == "pack_free")
        {
            GameManager.instance.SoundClick();
        }
    }
}
