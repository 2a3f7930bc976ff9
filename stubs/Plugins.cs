// Stand-ins for the game's plug-ins: Google Analytics (prints each event), the push-notification
// listener (raises its launch event when told to) and the ad service (prints that an ad was shown).
using System;
using UnityEngine;

public static class CGoogleAnalytics
{
    public static void LogEvent(string category, string action, string label, long value)
    {
        Console.WriteLine($"analytics: {category} {action} {label} {value}");
    }
}

public static class BPLNEventListener
{
    public static event Action<string> checkLauncherApplication;

    /// <summary>Raised as the plug-in does when the game is opened from a notification.</summary>
    public static void LaunchedFromNotification(string data)
    {
        checkLauncherApplication?.Invoke(data);
    }
}

public class ShowReclame : MonoBehaviour
{
    public static ShowReclame instance;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Show()
    {
        Console.WriteLine("ad shown");
    }
}
