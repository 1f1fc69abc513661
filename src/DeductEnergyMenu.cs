/*
 * Menu whose Show and A_Hide only call the base Show and Hide.
 */
using UnityEngine;

public class DeductEnergyMenu : Menu
{
    public Animator ani;

    public override void Show()
    {
        base.Show();
        ManualUpdate();
    }

    private void ManualUpdate()
    {

    }
    
    public void A_Hide()
    {
        base.Hide();
    }
}
