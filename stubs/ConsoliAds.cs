// Stand-in for the ConsoliAds ad SDK (not the SDK): no ad network here, so no interstitial is ever
// available, a rewarded slot is available once loaded and until it is shown, and each Show prints one line.
using System;
using System.Collections.Generic;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public static event Action onRewardedVideoAdCompletedEvent;

    private readonly HashSet<int> loadedRewarded = new HashSet<int>();
    private bool rewardedShowing;

    public void LoadRewarded(int slot)
    {
        loadedRewarded.Add(slot);
    }

    public bool IsRewardedVideoAvailable(int slot)
    {
        return loadedRewarded.Contains(slot);
    }

    public void ShowRewardedVideo(int slot)
    {
        loadedRewarded.Remove(slot);
        rewardedShowing = true;
        Console.WriteLine("ad: rewarded video, slot " + slot);
    }

    public bool IsInterstitialAvailable(int slot)
    {
        return false;
    }

    public void ShowInterstitial(int slot)
    {
        Console.WriteLine("ad: interstitial, slot " + slot);
    }

    // Not SDK API: the player watches the rewarded video being shown to the end.
    public void WatchRewardedVideo()
    {
        if (!rewardedShowing)
            return;
        rewardedShowing = false;
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}
