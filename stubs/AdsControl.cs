// Stands in for AdsControl, the banner and full-screen ads plug-in.
using System;

public class AdsControl
{
    public static AdsControl Instance { get; } = new AdsControl();

    AdsControl()
    {
    }

    public void ShowBannerAds()
    {
        Console.Out.WriteLine("[ads] banner shown");
    }

    public void HideBannerAds()
    {
        Console.Out.WriteLine("[ads] banner hidden");
    }

    public void showAds()
    {
        Console.Out.WriteLine("[ads] full-screen ad shown");
    }
}
