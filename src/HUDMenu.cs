/*
 * Top bar showing stars, coins and energy. Update rewrites all three from Progress every frame, so
 * the +1 steps from ManualUpdateCoins and ManualUpdateStars last only until the next frame. The
 * energy line shows current/max, for example "3/5", with the EnergyTimer countdown beside it while
 * below the maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDMenu : Menu {
    public Text countOfEnergy;
    public Text timerOfEnergy;

    public Text countOfStars;
    public Text countOfCoins;

    public Animator ani;

    public override void Show()
    {
        base.Show();
        ani.SetInteger("state", 0);
        ManualUpdate();
    }

    public void BT_AddEnergy()
    {
        GameManager.instance.SoundClick();

        (MenuManager.instance.energyMenu as EnergyMenu).typeOfMenu = 0;
        MenuManager.instance.energyMenu.Show();
    }

    public void BT_Shop()
    {
      
    }

    public void ManualUpdate()
    {
        countOfStars.text = Progress.TotalStars().ToString();
    }

    void Update()
    {
        countOfStars.text = Progress.TotalStars().ToString();
        countOfCoins.text = Progress.Coins.ToString();
        ManualUpdateEnergy();
    }

    public void ManualUpdateCoins()
    {
        // Parses the shown text and adds one, so "12" becomes "13". Text that is not a whole
        // number makes int.Parse throw.
        countOfCoins.text = (int.Parse(countOfCoins.text) + 1).ToString();
    }

    public void ManualUpdateStars()
    {
        countOfStars.text = (int.Parse(countOfStars.text) + 1).ToString();
    }

    public void ManualUpdateEnergy()
    {
        // The countdown is hidden at full energy. Otherwise it shows the timer text that
        // EnergyTimer publishes.
        if (Progress.Energy == GameManager.instance.countOfEnergy)
        {
            timerOfEnergy.gameObject.SetActive(false);
        }
        else
        {
            timerOfEnergy.gameObject.SetActive(true);
            timerOfEnergy.text = EnergyTimer.instance.timer;
        }

        countOfEnergy.text = Progress.Energy.ToString() + "/" + GameManager.instance.countOfEnergy;
    }

    /// <summary>
    /// Only starts the out animation. The real hide happens in A_Hide.
    /// </summary>
    public override void Hide()
    {
        ani.SetInteger("state", 1);
    }

    public void A_Hide()
    {
        base.Hide();
    }
}
