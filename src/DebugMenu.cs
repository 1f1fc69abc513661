/*
 * Debug menu whose buttons toggle the FPS display, hide the game menu, unlock or clear progress,
 * and call the test-ad hook.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMenu : Menu
{

	#region fields
	public GameObject fps;

	#endregion

	#region main

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}

	#endregion

	#region events

	public void BT_Ads()
	{
        AdsManager.instance.ShowTestAds();
    }

    public void BT_FPS()
    {
        fps.SetActive(!fps.activeSelf);
    }

    public void BT_DisableMenu()
    {
        // Only alpha changes, so the menu turns invisible while its CanvasGroup stays interactive.
        MenuManager.instance.gameMenu.GetComponent<CanvasGroup>().alpha = 0f;
    }

    public void BT_OpenLevels()
    {
        Progress.OpenAllProgress();
    }

    public void BT_ClearProgress()
    {
        Progress.Clear();
    }

	#endregion
}
