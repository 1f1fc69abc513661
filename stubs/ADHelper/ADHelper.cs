// Stand-in for ADHelper, an ad service helper: asked for a reward video, it shows nothing.
using UnityEngine;

public class ADHelper
{
    public static ADHelper Instance { get; } = new ADHelper();

    public void ShowRewardVideo(string tag) { Debug.Log("ADHelper: reward video asked for " + tag + ", none shown"); }
}
