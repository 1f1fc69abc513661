/*
 * Settings panel for render quality, target frame rate and screen scale. Slider handlers only
 * change the cached fields and refresh the labels. Nothing takes effect until BT_Close applies
 * quality, stores the scale on GameManager, sets a full-screen resolution scaled from the display
 * and sets the frame rate. OnEnable reloads the fields from the live settings, discarding
 * unapplied slider changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : Menu
{
    public Animator ani;
    public Slider SL_quiality;
    public Slider SL_sizeOfScreen;
    public Slider SL_currentFPS;
    public Button progressClear;
    public Button progressFill0;
    public Button progressFill3;
    public Button FPSCounter;
    public Text qualityText;
    public Text fpsText;
    public Text scaleText;

    /// <summary>
    /// Pending values edited by the sliders; scale is a fraction of the display size, shown to the
    /// player as a percentage.
    /// </summary>
    private float scale;
    private int quality;
    private int fps;

    public void OnEnable()
    {
        scale = GameManager.instance.scaleOfScreen;
        quality = QualitySettings.GetQualityLevel();
        fps = Application.targetFrameRate;
        ManualUpdate();
        print(scale);
    }

    public override void Show()
    {
        ani.SetInteger("state", 0);
        base.Show();
        ManualUpdate();
    }

    private void ManualUpdate()
    {
        SL_sizeOfScreen.value = scale * 100f;
        SL_currentFPS.value = fps;
        SL_quiality.value = quality;
        qualityText.text = "Quality: " + quality;
        fpsText.text = "FPS: " + fps;
        scaleText.text = "Scale " + scale * 100 + "% of screen";
    }

    public void BT_IDDQDID()
    {
        GameManager.instance.SoundClick();
        // Adds 1000 coins straight to the saved total.
        Progress.Coins += 1000;
    }

    public void BT_FillProgress(int i = 0)
    {
        GameManager.instance.SoundClick();
    }

    public void SL_Quality(Slider slider)
    {
        quality = (int)slider.value;
        ManualUpdate();
    }

    public void SL_FPS(Slider slider)
    {
        fps = (int)slider.value;
        ManualUpdate();
    }

    public void SL_SizeOfScreen(Slider slider)
    {
        // The slider holds a percentage, which is truncated before dividing: a value of 75.6
        // becomes 75 and stores 0.75.
        scale = (int)slider.value / 100f;
        ManualUpdate();
    }

    public void BT_Counter()
    {

    }

    public void BT_Close()
    {
        GameManager.instance.SoundClick();
        ani.SetInteger("state", 1);
        QualitySettings.SetQualityLevel(quality);
        GameManager.instance.scaleOfScreen = scale;
        print(scale + " end " + Screen.currentResolution.width);
        // With a 1920 by 1080 display and a scale of 0.75, this requests a full-screen resolution
        // of 1440 by 810.
        Screen.SetResolution((int)(Display.main.systemWidth * GameManager.instance.scaleOfScreen), (int)(Display.main.systemHeight * GameManager.instance.scaleOfScreen), true);
        Application.targetFrameRate = fps;
    }

    public void A_Hide()
    {
        base.Hide();
    }
}
