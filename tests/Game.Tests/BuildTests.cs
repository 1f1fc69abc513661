/*
 * Checks that Progress.Init on empty saved data takes energy and Alarmy from the registered
 * GameManager and opens only level 1 of stages 1 to 5, with no stars.
 */
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void ProgressInitSeedsAFirstStartFromTheGameManagersSettings()
    {
        Engine.Reset();
        PlayerPrefs.UseFile(null);
        var holder = new GameObject("GameManager");
        holder.SetActive(false);
        var gm = holder.AddComponent<GameManager>();
        gm.countOfEnergy = 7;
        gm.countOfStartBoosters = 2;
        // Init reads its settings through this instance, so it is set before the call.
        GameManager.instance = gm;

        Progress.Init();

        Assert.Equal(7, Progress.Energy);
        Assert.Equal(2, Progress.Alarmy);
        for (int stage = 1; stage <= 5; stage++)
        {
            Assert.Equal(1, Progress.LoadLevel(stage, 1, "open"));
            Assert.Equal(0, Progress.LoadLevel(stage, 2, "open"));
        }
        Assert.Equal(0, Progress.TotalStars());
    }
}
