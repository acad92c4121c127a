// Stands in for the Supersonic rewarded video ads service.
using System;

public class Supersonic
{
    static bool videoAvailable;

    public static Supersonic Agent { get; } = new Supersonic();

    Supersonic()
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return videoAvailable;
    }

    /// <summary>
    /// This only prints: no video plays and no reward is granted.
    /// </summary>
    public void showRewardedVideo()
    {
        Console.Out.WriteLine("[video] rewarded video shown");
    }

    public static void SetRewardedVideoAvailable(bool available)
    {
        videoAvailable = available;
    }

    internal static void Reset()
    {
        videoAvailable = false;
    }
}
