// Stand-in for the ad network's Unity interface (the ad SDK is not on this machine).
// It prints each request; a rewarded video is reported as watched to the end unless a test sets
// VideoWatched to false.
using System;
using UnityEngine;

public enum ADType
{
    RewardVideoAD,
    CPAD,
    RedGift
}

public enum ADSpot
{
    Main,
    AddCoin,
    AddOnceProp,
    DoublePrice,
    WinAPrize,
    RewardVideoAD_RedGiftRain,
    RewardVideoAD_OpenRedGift
}

public class ADInterface : MonoSingletonBase<ADInterface>
{
    public static bool VideoWatched = true;

    public override void Init()
    {
        Debug.Log("[Ads] init");
    }

    public void SendADEvent(ADType adType, ADSpot adSpot)
    {
        Debug.Log("[Ads] show " + adType + " at " + adSpot);
    }

    public void SendADVideoEvent(ADType adType, ADSpot adSpot, Action<bool> callback)
    {
        Debug.Log("[Ads] video " + adType + " at " + adSpot + (VideoWatched ? ": watched" : ": skipped"));
        callback(VideoWatched);
    }
}
