// Stands in for the Google Analytics plug-in.
using System;

public class GoogleAnalytics
{
    public static GoogleAnalytics instance { get; } = new GoogleAnalytics();

    GoogleAnalytics()
    {
    }

    public void LogScreen(string title)
    {
        Console.Out.WriteLine("[analytics] " + title);
    }
}
