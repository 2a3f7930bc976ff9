using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The chosen language with its texts, the round's modes, and the best times kept in PlayerPrefs.
/// </summary>
public static class Settings
{
    /// <summary>"ENG", unless PreloadGameManager picks "UA" or "RU"</summary>
    public static string LANG = "ENG";
    public static bool IsTimeGame;
    public static bool IsCloseGame;

    public static string ACCEPT_BUTTON = "OK";
    public static string CANCEL_BUTTON = "Cancel";
    public static string CONNECT_TO_SERVER = "Connecting to the server...";
    public static string CONNECT_TO_ROOM = "Connecting to the room...";
    public static string ERROR_CONNECT_TO_SERVER = "Cannot connect to the server\r\nCheck your Internet connection";
    public static string ERROR_CONNECT_TO_ROOM = "Cannot connect to the room";
    public static string NO_INTERNET = "Check your Internet connection!";
    public static string CONNECT_TO_GAME_SERVER = "Connecting to the game...";
    public static string PIRAMID_TITLE = "Pyramid Solitaire";
    public static string FB_LOGIN_SUCCESS = "Facebook login succeeded";
    public static string REGISTER_SUCCESS = "Registration succeeded";
    public static string FB_REGISTER_PRIZE = "You got 100 hints for the Facebook registration";
    public static string LOGIN_TITLE = "Login empty";
    public static string EMPTY_LOGIN_MESSAGE = "Login cannot be empty\nPlease enter a login";
    public static string TO_LONG_LOGIN_MESSAGE = "Login is too long\nPlease choose a shorter login";

    /// <summary>
    /// Keeps the round's time as the best of all time, of this month and of this week, and sends it
    /// to the server.
    /// </summary>
    public static void WinGame()
    {
        int time = (int)Time.timeSinceLevelLoad;
        KeepBest("MAX_RAITING", "", time);
        KeepBest("MAX_RAITING_MONTH", Month(), time);
        KeepBest("MAX_RAITING_WEEK", Week(), time);
        if (StartConnectionScript.instance)
        {
            StartConnectionScript.instance.SendResult(time);
        }
    }

    public static int GetMaxRating()
    {
        return GetBest("MAX_RAITING", "");
    }

    public static int GetMaxRatingMonth()
    {
        return GetBest("MAX_RAITING_MONTH", Month());
    }

    public static int GetMaxRatingWeek()
    {
        return GetBest("MAX_RAITING_WEEK", Week());
    }

    private static string Month()
    {
        return DateTime.Now.ToString("yyyy-MM", CultureInfo.InvariantCulture);
    }

    private static string Week()
    {
        return ISOWeek.GetYear(DateTime.Now) + "-W" + ISOWeek.GetWeekOfYear(DateTime.Now);
    }

    /// <summary>
    /// The best time kept under key for this period, or 32767 when the period has none.
    /// </summary>
    private static int GetBest(string key, string period)
    {
        if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key + "_PERIOD") == period)
        {
            return PlayerPrefs.GetInt(key);
        }
        return 32767;
    }

    private static void KeepBest(string key, string period, int time)
    {
        if (time < GetBest(key, period))
        {
            PlayerPrefs.SetInt(key, time);
            PlayerPrefs.SetString(key + "_PERIOD", period);
        }
    }
}

public static class Vector3Extensions
{
    public static Vector3 Copy(this Vector3 v)
    {
        return new Vector3(v.x, v.y, v.z);
    }
}
