// Stand-in for the ad network's SDK, not the real one: no ads are served on this machine, so it
// only says where an ad would show.
using UnityEngine;

public static class TinyAds
{
    public static void ShowInterstitial()
    {
        Debug.Log("[ads] an interstitial ad would show now");
    }
}
