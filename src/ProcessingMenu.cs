/*
 * Busy overlay: Hide only starts the close animation (state 1), and A_Hide calls the base Hide to
 * deactivate the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProcessingMenu : Menu {
	public Animator ani;
	public Text processingText;
	public override void Show()
	{
		base.Show();
	}

	void ManualUpdate()
	{
		processingText.text = "Processing..";
	}

    public override void Hide()
    {
		ani.SetInteger("state", 1);
    }
    public void A_Hide()
    {
        base.Hide();
    }



  
}
