// Stand-in for the game's ad wrapper (interstitials, rewarded videos): logs the requests and shows nothing.
using UnityEngine;

public class AdManager
{
    public static AdManager Instance { get; } = new AdManager();

    public void FetchInterstitial() { Debug.Log("AdManager: fetch interstitial"); }
    public void FetchVideo() { Debug.Log("AdManager: fetch video"); }
    public void ShowInterstitial(string location) { Debug.Log("AdManager: interstitial at " + location + " (none shown)"); }
}
