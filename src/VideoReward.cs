/*
 * Rewarded videos over Unity Ads, on the rewarded placement.
 */
using System;
using UnityEngine.Advertisements;

public class VideoReward
{
    private const string Placement = "rewardedVideo";

    /// <summary>
    /// A single shared instance; every caller uses the same placement.
    /// </summary>
    public static VideoReward Instance { get; } = new VideoReward();

    public bool IsReady()
    {
        return Advertisement.IsReady(Placement);
    }

    public void Show(Action<ShowResult> onResult)
    {
        // Unity Ads calls onResult with the placement's ShowResult through
        // ShowOptions.resultCallback.
        Advertisement.Show(Placement, new ShowOptions { resultCallback = onResult });
    }
}
