// Stand-in for the RiseSdk ad and analytics SDK (RiseSdk, RiseSdkListener): a plain stand-in; no ads are shown, requests are only recorded and reward videos "play" and pay on the next frame.
using System;
using UnityEngine;

public class RiseSdk
{
    public enum AdEventType { OnReward, OnFinished }

    public static readonly RiseSdk Instance = new RiseSdk();

    public bool RewardAdReady = true;
    public int BannerShows, FullAdShows;

    internal void Defaults() { RewardAdReady = true; BannerShows = FullAdShows = 0; }

    public void Init() { }
    public void TrackEvent(string category, string action, string label, int value)
    {
        Debug.Log("TrackEvent " + category + " " + action + " " + label + " " + value);
    }
    public void OnExit() { Application.Quit(); }
    public bool HasRewardAd() { return RewardAdReady; }
    // The video's events come on a later frame, never inside this call.
    public void ShowRewardAd(int rewardId)
    {
        if (!RewardAdReady) return;
        EngineLoop.RunLater(() =>
        {
            RiseSdkListener.Raise(AdEventType.OnReward, rewardId);
            RiseSdkListener.Raise(AdEventType.OnFinished, rewardId);
        });
    }
    public void ShowBanner() { BannerShows++; }
    public void ShowFullAd() { FullAdShows++; }
}

public static class RiseSdkListener
{
    public static event Action<RiseSdk.AdEventType, int, string, int> OnAdEvent;
    internal static void Raise(RiseSdk.AdEventType type, int rewardId) { if (OnAdEvent != null) OnAdEvent(type, rewardId, "", 0); }
    internal static void Clear() { OnAdEvent = null; }
}
