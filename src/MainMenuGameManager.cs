/*
 * Holds the main menu's static reference and registration splash. On start it logs a menu-open
 * event, then shows registration to a player with no PRIMARY_CODE key if a connection exists, and
 * otherwise shows an ad.
 */
using UnityEngine;

public class MainMenuGameManager : MonoBehaviour {
    public static MainMenuGameManager instance;
    public GameObject RegisterSplash;
    void Awake()
    {
        instance = this;        
    }
	// Use this for initialization
	void Start () {
        CGoogleAnalytics.LogEvent("MENU", "OPEN", "START_GAME", 1);
        // Registration replaces the ad only on a first run while connected.
        if (!PlayerPrefs.HasKey("PRIMARY_CODE"))
        {
            if (StartConnectionScript.instance && StartConnectionScript.instance.IsConnected())
            {
                ShowRegister();
            }
            else
            {
                if (ShowReclame.instance != null)
                {
                    ShowReclame.instance.Show();
                }
            }
        }
        else
        {
            if (ShowReclame.instance != null)
            {
                ShowReclame.instance.Show();
            }
        }
	}
    /// <summary>
    /// Отобразить регистрацию
    /// </summary>
    internal void ShowRegister()
    {
        RegisterSplash.SetActive(true);
    }
    /// <summary>
    /// Скрыть регистрацию
    /// </summary>
    internal void HideRegister()
    {
        RegisterSplash.SetActive(false);
    }
}
