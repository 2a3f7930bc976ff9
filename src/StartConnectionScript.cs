using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game server's client: connection, registration, hints, results and the leaders tables.
/// Kept across scenes.
/// </summary>
public class StartConnectionScript : MonoBehaviour
{
    public static StartConnectionScript instance;
    /// <summary>
    /// The game server's address, a setting
    /// </summary>
    public string ServerUrl = "http://localhost:5055";
    /// <summary>
    /// Raised with the leaders table that the server answered
    /// </summary>
    public event EventHandler<MaxRaitingEventArgs> MaxRaitingReceived;
    private bool connected;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine(Request("/connect", answer => connected = answer == "ok"));
    }

    public bool IsConnected()
    {
        return connected;
    }

    /// <summary>
    /// Registers the login (with the saved Facebook id, if any) and saves the player's code.
    /// </summary>
    public void LoginRegister(string login)
    {
        StartCoroutine(Request("/register?login=" + Uri.EscapeDataString(login) + "&fb_code=" + Uri.EscapeDataString(PlayerPrefs.GetString("FB_CODE")), answer =>
        {
            PlayerPrefs.SetString("PRIMARY_CODE", answer);
            if (MainMenuGameManager.instance)
            {
                MainMenuGameManager.instance.HideRegister();
            }
        }));
    }

    public void SendHint(int count)
    {
        StartCoroutine(Request("/hints?code=" + Code() + "&count=" + count, null));
    }

    public void SendResult(int seconds)
    {
        StartCoroutine(Request("/result?code=" + Code() + "&time=" + seconds, null));
    }

    public void GetWeekRainting()
    {
        GetRainting("week");
    }

    public void GetMonthRainting()
    {
        GetRainting("month");
    }

    public void GetMaxRainting()
    {
        GetRainting("all");
    }

    private void GetRainting(string period)
    {
        StartCoroutine(Request("/raiting?period=" + period, answer =>
        {
            if (MaxRaitingReceived != null)
            {
                MaxRaitingReceived(this, new MaxRaitingEventArgs { JSONString = answer });
            }
        }));
    }

    private string Code()
    {
        return Uri.EscapeDataString(PlayerPrefs.GetString("PRIMARY_CODE"));
    }

    /// <summary>
    /// Sends a request to the server and hands a successful answer on.
    /// </summary>
    private IEnumerator Request(string path, Action<string> received)
    {
        WWW www = new WWW(ServerUrl + path);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            received?.Invoke(www.text);
        }
        else
        {
            print("server: " + path + ": " + www.error);
        }
        www.Dispose();
    }
}

public class MaxRaitingEventArgs : EventArgs
{
    public string JSONString;
}
