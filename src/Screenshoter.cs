/*
 * Captures screenshots during play. MakeScreenshot hides the game menu if it is shown, sets
 * timeScale to 0 and starts a coroutine. The coroutine saves the screen at three times resolution,
 * waits one real-time second, then shows the menu again if it hid it and resumes time. Screenshot
 * walks stages 4 and 5 level by level, loading or advancing each level and capturing it after a
 * one-second wait.
 */
using System.Collections;
using UnityEngine;

public class Screenshoter : MonoBehaviour
{
    /// <summary>
    /// Numbers files Screenshot_0.png, Screenshot_1.png and so on, restarting at 0 whenever the
    /// component is created.
    /// </summary>
    int count = 0;
    bool menuWasShown;

    public void MakeScreenshot()
    {
        menuWasShown = MenuManager.instance.gameMenu.onScene;
        if (menuWasShown)
            MenuManager.instance.gameMenu.Hide();
        Time.timeScale = 0;
        StartCoroutine(ScreenshotUnPause());
    }

    IEnumerator ScreenshotUnPause()
    {
        ScreenCapture.CaptureScreenshot("Screenshot_" + count + ".png", 3);
        count += 1;

        // A real-time wait is needed because timeScale is 0 here, and a scaled wait would never
        // finish.
        yield return new WaitForSecondsRealtime(1);
        if (menuWasShown)
            MenuManager.instance.gameMenu.Show();

        Time.timeScale = 1;
    }

    IEnumerator Screenshot()
    {
        for (int i = 4; i <= 5; i++)
        {
            int stage = i;
            int levels;
            if (stage == 1)
                levels = 15;
            else if (stage == 2)
                levels = 30;
            else if (stage == 3)
                levels = 30;
            else if (stage == 4)
                levels = 30;
            else if (stage == 5)
                levels = 30;
            else levels = 0;
            
            
            // Runs one step past the last level, and that extra step exits the level instead of
            // capturing it.
            for (int j = 1; j <= levels + 1; j++)
            {
                int level_index = j;

                GameManager.instance.currentStage = stage;
                if (level_index == 1)
                {
                    MenuManager.instance.mainMenu.Hide();
                    GameManager.instance.LoadLevel(level_index);
                    yield return new WaitForSecondsRealtime(1);
                    ScreenCapture.CaptureScreenshot("Level_" + stage + "_" + level_index + ".png");
                }
                else
                if (level_index == levels + 1)
                {
                    GameManager.instance.ExitLevel();
                }
                else
                {
                    GameManager.instance.NextLevel();
                    yield return new WaitForSecondsRealtime(1);
                    ScreenCapture.CaptureScreenshot("Level_" + stage + "_" + level_index + ".png");
                }
            }
        }
    }

    void Update()
    {
        
    }
}
