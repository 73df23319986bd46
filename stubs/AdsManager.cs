// Stand-in for the ad networks (Unity Ads, Heyzap, AdMob, AppLovin, StartApp), which cannot be had here.
// Each call writes one line naming the ad it stands for; it shows, sells and rewards nothing.
using System;

public class AdsManager
{
    public static AdsManager Instance { get; } = new AdsManager();

    static void Ask(string ad) => Console.WriteLine("ad: " + ad);

    public void HideBanner() => Ask("hide banner");
    public void Nativealargedestroy() => Ask("destroy large native");
    public void NativeaSmalldestroy() => Ask("destroy small native");
    public void nativeaddLarge() => Ask("large native");
    public void nativeaddsmall() => Ask("small native");
    public void PauseAd_Unity_Heyzapp_admob_applovin_Startapp() => Ask("pause interstitial");
    public void FailAd_Heyzapp_Admob_Unity_Applovin_Startapp() => Ask("fail interstitial");
    public void CompleteAd_Unity_Admob_Applovin_StartAppIntertitial() => Ask("complete interstitial");
}
