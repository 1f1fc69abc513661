/*
 * Overlay for a stage's cartoon that hides its title on Show and reveals a localised part title
 * through ShowText. Skipping starts level 1 of the current stage the same way the cartoon scene's
 * close button does.
 */
using UnityEngine;
using UnityEngine.UI;

public class CartoonMenu : Menu
{
	public Animator ani;
	public Text tileName;

	public override void Show()
	{
		tileName.gameObject.SetActive(false);
		base.Show();
	}

	public void ShowText()
	{
		// Only stages 1 to 5 have a key; for any other stage, the title keeps its earlier text
		// when it is shown.
		if (GameManager.instance.currentStage == 1)
        {
            tileName.text = LocalisationManager.GetValue("part_1");
        }

        if (GameManager.instance.currentStage == 2)
        {
            tileName.text = LocalisationManager.GetValue("part_2");
        }

        if (GameManager.instance.currentStage == 3)
        {
            tileName.text = LocalisationManager.GetValue("part_3");
        }

        if (GameManager.instance.currentStage == 4)
        {
            tileName.text = LocalisationManager.GetValue("part_4");
        }

        if (GameManager.instance.currentStage == 5)
        {
            tileName.text = LocalisationManager.GetValue("part_5");
        }

        tileName.gameObject.SetActive(true);
	}

    public void BT_Skip()
    {
        GameManager.instance.currentLevel = 1;

        GameManager.instance.StartLevelAfterCartoon();
        SoundManager.instance.PlayMusic("musicGame", true);

        GameManager.instance.SoundClick();
    }

    public void A_Hide()
	{
		base.Hide();
	}
}
