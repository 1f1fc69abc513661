/*
 * Energy refill dialog with two modes, which are set through typeOfMenu before Show: 0 to top up
 * from the HUD, and 1 when energy has run out during a level. ManualUpdate fills in the texts and
 * button states once on Show. Update then keeps the price colour and the free button's label and
 * interactable flag in step with coins, energy and TimerVideo every frame. BT_Buy spends coins to
 * refill energy to the maximum. BT_Close resumes play, leaves the level through the shutter, or
 * only animates out, depending on mode and energy.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyMenu : Menu {

    public Animator ani;
    public Text Header_text;
    public Text Description_text;
    public Text Description2_text;

    public Text Value1_Description_text;
    public Text Value2_Description_text;

    public Text Bt1_text;
    public Text Bt2_text;
    public GameObject paidCoins;
    public Image paidCoinsImage;
    public GameObject freeCoins;

    public int typeOfMenu; // 0 - add energy, 1 - energy is over

    public override void Show()
    {
        base.Show();
        ManualUpdate();
    }

    private void ManualUpdate()
    {
        if(typeOfMenu == 0)
        {
            Header_text.text = "Energy";
            // if has enough energy
            if(Progress.Energy == GameManager.instance.countOfEnergy)
            {
                Description_text.text = "Looks like you have enough energy!";
                // disable bts
                paidCoins.GetComponent<Button>().interactable = false;
                freeCoins.GetComponent<Button>().interactable = false;
                Color tempColor = paidCoinsImage.color;
                tempColor.a = 0.3f;
                paidCoinsImage.color = tempColor;
            }
            else
            {
                Description_text.text = "Do you want to refill energy?";
                // enable bts
                paidCoins.GetComponent<Button>().interactable = true;
                freeCoins.GetComponent<Button>().interactable = true;

                Color tempColor = paidCoinsImage.color;
                tempColor.a = 1f;
                paidCoinsImage.color = tempColor;
            }
        }
        else if (typeOfMenu == 1)
        {
            Header_text.text = "Energy is over";
            Description_text.text = "Do you want to refill energy?";
            // Only the paid button is set here. The free button's state comes from Update.
            paidCoins.GetComponent<Button>().interactable = true;
            Color tempColor = paidCoinsImage.color;
            tempColor.a = 1f;
            paidCoinsImage.color = tempColor;
        }

        Value1_Description_text.text = "Restore full energy";
        Value2_Description_text.text = "Watch video Ad to resore full energy";
        
        Bt1_text.text = GameManager.instance.priceOfEnergy.ToString();
        Bt2_text.text = "Free";
        // Uses the same timeToRestoreEnergy interval that EnergyTimer counts with.
        Description2_text.text = "Every " + GameManager.instance.timeToRestoreEnergy + " minutes you'll refill +1 point of energy.";
    }

    public void BT_Close()
    {
        GameManager.instance.SoundClick();
        // Mode 1 is opened during a level, so time scale is restored to 1 before deciding where to
        // go.
        if (typeOfMenu == 1)
        {
            Time.timeScale = 1;
            // If energy has come back while the dialog was open, play resumes. Otherwise the level
            // is left.
            if (Progress.Energy > 0)
            {
                MenuManager.instance.gameMenu.Show();
                Universe.instance.canTap = true;
                ani.SetInteger("state", 1);
            }
            else
            {
                // sh_Exit is passed to the shutter as its callback, so the level exit runs through
                // the shutter.
                MenuManager.instance.shutter.Show(sh_Exit);
            }
        }
        else
        {
            ani.SetInteger("state", 1);
        }
    }

    void sh_Exit()
    {
        GameManager.instance.ExitLevel();
        MenuManager.instance.GetLevelMenu().Show();
        // Hides directly without the close animation, because the level is being left.
        Hide();
    }

    void Update()
    {
        // Below full energy, the price turns red when coins fall short (for example, 40 coins
        // against a price of 50). The free button is clickable only while TimerVideo is not
        // running.
        if (Progress.Energy != GameManager.instance.countOfEnergy)
        {
            // if enouth
            if (Progress.Coins >= GameManager.instance.priceOfEnergy)
            {
                // correct text color
                Bt1_text.color = Color.white;
            }
            else // not enouth
            {
                // correct text color
                Bt1_text.color = Color.red;
            }

            if(TimerVideo.instance.isEnable)
            {
                Bt2_text.text = TimerVideo.instance.CurrentTimer;
                freeCoins.GetComponent<Button>().interactable = false;
            }
            else
            {
                Bt2_text.text = "Free";
                freeCoins.GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            Bt1_text.color = Color.white;
            if (TimerVideo.instance.isEnable)
            {
                Bt2_text.text = TimerVideo.instance.CurrentTimer;
            }
            else
            {
                Bt2_text.text = "Free";
            }
            // At full energy the free button stays disabled whatever the video timer shows.
            freeCoins.GetComponent<Button>().interactable = false;
        }
    }
    public void A_Hide()
    {
        base.Hide();
    }

    public void BT_Buy(string value)
    {
        GameManager.instance.SoundClick();
        if (value == "energy_buy")
        {
            // On success energy is set to the maximum rather than raised by one. For example, with
            // 2 of 5 energy, a price of 50 and 120 coins, the result is 5 energy and 70 coins.
            if (Progress.Coins >= GameManager.instance.priceOfEnergy)
            {
                Progress.Energy = GameManager.instance.countOfEnergy;
                Progress.Coins -= GameManager.instance.priceOfEnergy;
                ani.SetInteger("state", 1);
                // In mode 1 the purchase also returns the player to the running level.
                if (typeOfMenu == 1)
                {
                    MenuManager.instance.gameMenu.Show();
                    Time.timeScale = 1;
                    Universe.instance.canTap = true;
                }
                (MenuManager.instance.addItemsMenu as AddItemsMenu).typeOfMenu = AddItemsMenu.Type.Energy;
                (MenuManager.instance.addItemsMenu as AddItemsMenu).countOfItems = "Full Energy";
                // addItemsMenu is given its type and label before Show so that it can display the
                // reward.
                MenuManager.instance.addItemsMenu.Show();
            }
            else
            {
                // With too few coins the shop opens and this dialog stays up.
                MenuManager.instance.shopMenu.Show();
            }
        }

        if (value == "energy_free")
        {
          
        }
    }
}
