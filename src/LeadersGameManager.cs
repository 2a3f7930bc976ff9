/*
 * Fills a leaderboard dialog from rating data sent by StartConnectionScript. While the dialog is
 * enabled it listens to MaxRaitingReceived; Start asks for the weekly table, and the three toggle
 * handlers clear the shown rows and request the week, month or all-time table. Each response is
 * parsed from JSON into rows, one item per row is instantiated under grid, and the progress bar is
 * hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.MiniJSON;


/// <summary>
/// Диалог лидеров
/// </summary>
public class LeadersGameManager : MonoBehaviour {
    /// <summary>
    /// Обьект лидера
    /// </summary>
    public GameObject item;
    /// <summary>
    /// Строка состояния
    /// </summary>
    public GameObject ProgressBar;
    /// <summary>
    /// Отображения таблицы лидеров
    /// </summary>
    public GameObject grid;
    /// <summary>
    /// Обьекты лидеров
    /// </summary>
    private List<GameObject> items = new List<GameObject>();
    void OnEnable()
    {
        // The handler is attached on each enable, before Start on the first; OnDisable removes it.
        if (StartConnectionScript.instance)
        {
            StartConnectionScript.instance.MaxRaitingReceived += RaitingReceived;
        }
    }
	// Use this for initialization
	void Start () {
        // The weekly table loads first.
        ProgressBar.SetActive(true);
        if (StartConnectionScript.instance)
        {
            StartConnectionScript.instance.GetWeekRainting();
        }
	}
    void OnDisable()
    {
        if (StartConnectionScript.instance)
        {
            StartConnectionScript.instance.MaxRaitingReceived -= RaitingReceived;
        }
    }
    /// <summary>
    /// Рейтинг получен
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RaitingReceived(object sender, MaxRaitingEventArgs e)
    {
        // One handler serves all three requests, so new rows are appended to whatever items
        // already exists; only the toggle handlers clear it.
        List<RaitingClass> raiting_list = DeserializeRaitingList(e.JSONString);
        

        foreach (RaitingClass rc in raiting_list)
        {
            GameObject newitem = (GameObject)Instantiate(item, Vector3.zero, Quaternion.identity);
            // Each row shows position and login, e.g. "1. name", with score and fb_code passed
            // along as strings.
            newitem.GetComponent<RaitingItemScript>().SetItem(string.Format("{0}. {1}", rc.Number, rc.Login), rc.Score, rc.FBCode);
            newitem.transform.SetParent(grid.transform);
            newitem.transform.localScale = Vector3.one;
            items.Add(newitem);
        }
        ProgressBar.SetActive(false);
    }
    /// <summary>
    /// Десериализация строки рейтинга
    /// </summary>
    /// <param name="jsonInput"></param>
    /// <returns></returns>
    private List<RaitingClass> DeserializeRaitingList(string jsonInput)
    {
        List<RaitingClass> lRaiting = new List<RaitingClass>();
        // Expects a top-level JSON object whose keys are consecutive indices starting at "0"; rows
        // are looked up by index, so a gap makes the Dictionary indexer throw
        // KeyNotFoundException.
        var rows = Json.Deserialize(jsonInput) as Dictionary<string, object>;
        for (int i = 0; i < rows.Count; i++)
        {
            var row = rows[i.ToString()] as Dictionary<string, object>;
            
            RaitingClass rc = new RaitingClass();
            // The position comes from the key index, so key "0" becomes number 1; a missing login,
            // raiting or fb_code field leaves that property null.
            rc.Number = i + 1;

            object login;
            if (row.TryGetValue("login", out login))
            {
                rc.Login = login.ToString();
            }

            object raiting;
            if (row.TryGetValue("raiting", out raiting))
            {
                rc.Score = raiting.ToString();
            }

            object fbCode;
            if (row.TryGetValue("fb_code", out fbCode))
            {
                rc.FBCode = fbCode.ToString();
            }
            
            lRaiting.Add(rc);
        }
        return lRaiting;
    }
    /// <summary>
    /// Загрузить недельный рейтинг
    /// </summary>
    /// <param name="tog"></param>
    public void LoadWeekRaiting(Toggle tog)
    {
        // Old rows are destroyed and the bar is shown on every call, but a new request is sent
        // only when the toggle is on.
        ProgressBar.SetActive(true);
        foreach (GameObject olditem in items)
        {
            Destroy(olditem);
        }
        items = new List<GameObject>();
        if (StartConnectionScript.instance && tog.isOn)
        {
            StartConnectionScript.instance.GetWeekRainting();
        }
    }
    /// <summary>
    /// Загрузить месячный рейтинг
    /// </summary>
    /// <param name="tog"></param>
    public void LoadMonthRaiting(Toggle tog)
    {
        // Same pattern as LoadWeekRaiting, requesting the monthly table.
        ProgressBar.SetActive(true);
        foreach (GameObject olditem in items)
        {
            Destroy(olditem);
        }
        items = new List<GameObject>();
        if (StartConnectionScript.instance && tog.isOn)
        {
            StartConnectionScript.instance.GetMonthRainting();
        }
    }
    /// <summary>
    /// Загрузить рейтинг за все время
    /// </summary>
    /// <param name="tog"></param>
    public void LoadMaxRaiting(Toggle tog)
    {
        // Same pattern, requesting the all-time table.
        ProgressBar.SetActive(true);
        foreach (GameObject olditem in items)
        {
            Destroy(olditem);
        }
        items = new List<GameObject>();
        if (StartConnectionScript.instance && tog.isOn)
        {
            StartConnectionScript.instance.GetMaxRainting();
        }
    }
    /// <summary>
    /// Класс лидера
    /// </summary>
    private class RaitingClass
    {
        public int Number { get; set; }
        public string Login { get; set; }
        public string Score { get; set; }
        public string FBCode { get; set; }
    }
}
