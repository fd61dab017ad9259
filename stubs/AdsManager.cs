// Stand-in for the ad services (AdMob, Unity Ads, StartApp): each call prints the ad that it would
// show. Nothing reaches a network.
using System;
using UnityEngine.Advertisements;

public class AdsManager
{
    public static AdsManager Instance { get; } = new AdsManager();

    public void ShowBannerAtBottom() => Advertisement.Show("banner at the bottom");

    public void ShowBannerAtTop() => Advertisement.Show("banner at the top");

    public void HideBanner() => Console.WriteLine("[ad] banner hidden");

    public void ShowStartApp() => Advertisement.Show("StartApp interstitial");

    public void ShowadmobUnityStartapp() => Advertisement.Show("AdMob, Unity or StartApp interstitial");

    public void ShowUnityAddAndAdmob() => Advertisement.Show("Unity Ads and AdMob interstitial");
}
