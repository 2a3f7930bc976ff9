// The engine's part: the game's four scenes built in code as the editor would hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The game server's address (GAME_SERVER), for StartConnectionScript and as the HTTP proxy</summary>
    public static string ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://localhost:5055";
    /// <summary>
    /// Set by Menu. Program's login and facebook commands act on it.
    /// </summary>
    public static RegisterScript Register;
    /// <summary>
    /// Indexed in deal order, top row first, so Program's "card N" is entry N - 1. Game replaces
    /// the list for each round.
    /// </summary>
    public static List<CardInformation> TableCards = new List<CardInformation>();
    /// <summary>
    /// Each period name pairs its toggle with the leaders manager's load method. Program calls that
    /// method itself when switching.
    /// </summary>
    public static Dictionary<string, (Toggle toggle, Action<Toggle> changed)> Toggles = new Dictionary<string, (Toggle, Action<Toggle>)>();
    /// <summary>
    /// Card turns an id into a name: id % 13 picks the rank, and id / 13 picks a letter of "CDHS".
    /// For example, id 23 gives "J" and "D", so the card is "JD" with range 11.
    /// </summary>
    private static readonly string[] Ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

    public static void Preload()
    {
        Make("PreloadGameManager").AddComponent<PreloadGameManager>();
        // The URL is set right after the component is added and before any frame runs.
        Make("StartConnection").AddComponent<StartConnectionScript>().ServerUrl = ServerUrl;
        Make("Facebook").AddComponent<FacebookManager>();
        GameObject audio = Make("Audio");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioScript>();
        Make("Reclame").AddComponent<ShowReclame>();
    }

    public static void Menu()
    {
        GameObject prefabs = Holder();
        // This template sits under the inactive holder. Program's "ok" command looks for a copy
        // named "OkDialog(Clone)".
        GameObject okDialog = Make("OkDialog", prefabs);
        OkDialogScript ok = okDialog.AddComponent<OkDialogScript>();
        ok.Title = Make("Title", okDialog).AddComponent<TextMesh>();
        ok.Message = Make("Message", okDialog).AddComponent<TextMesh>();
        ok.ButtonTitle = Make("Button", okDialog).AddComponent<TextMesh>();

        MainMenuGameManager manager = Make("MainMenuGameManager").AddComponent<MainMenuGameManager>();
        manager.RegisterSplash = Make("RegisterSplash");
        Register = manager.RegisterSplash.AddComponent<RegisterScript>();
        Register.OkDialogPrefab = okDialog;
        Register.LoginText = Make("LoginInput", manager.RegisterSplash).AddComponent<InputField>();
        // The splash starts hidden, so "login" and "facebook" fail until something activates it.
        manager.RegisterSplash.SetActive(false);

        // Each best-time text gets a MaxRaitingsScript, and one flag picks its period.
        Make("BestAllTime").AddComponent<Text>().gameObject.AddComponent<MaxRaitingsScript>().IsMaxRaiting = true;
        Make("BestMonth").AddComponent<Text>().gameObject.AddComponent<MaxRaitingsScript>().IsMaxRaitingMonth = true;
        Make("BestWeek").AddComponent<Text>().gameObject.AddComponent<MaxRaitingsScript>().IsMaxRaitingWeek = true;

        GameObject title = Make("BestTitle");
        title.AddComponent<Text>();
        LocalizeTextUI titleText = title.AddComponent<LocalizeTextUI>();
        (titleText.TitleENG, titleText.TitleUA, titleText.TitleRU) = ("Best\\nTime", "Кращий\\nчас", "Лучшее\\nвремя");
        GameObject leaders = Make("LeadersTitle");
        leaders.AddComponent<TextMesh>();
        LocalizeText leadersText = leaders.AddComponent<LocalizeText>();
        (leadersText.TitleENG, leadersText.TitleUA, leadersText.TitleRU) = ("Leaders", "Лідери", "Лидеры");

        GameObject play = Make("PlayButton");
        play.AddComponent<Image>();
        play.AddComponent<Button>();
        LocalizeImageUI image = play.AddComponent<LocalizeImageUI>();
        (image.SpriteENG, image.SpriteUA, image.SpriteRU) = (Art("play_eng"), Art("play_ua"), Art("play_ru"));
        LocalizeImagePressedUI pressed = play.AddComponent<LocalizeImagePressedUI>();
        (pressed.SpritePressedENG, pressed.SpritePressedUA, pressed.SpritePressedRU) = (Art("play_eng_pressed"), Art("play_ua_pressed"), Art("play_ru_pressed"));

        GameObject logo = Make("Logo");
        Localize localize = logo.AddComponent<Localize>();
        localize.Object_ENG = Make("Logo_ENG", logo);
        localize.Object_UA = Make("Logo_UA", logo);
        localize.Object_RU = Make("Logo_RU", logo);
        // Each logo variant gets a sprite named after its lowercase object name, for example
        // "logo_eng".
        foreach (GameObject language in new[] { localize.Object_ENG, localize.Object_UA, localize.Object_RU })
        {
            language.AddComponent<SpriteRenderer>().sprite = Art(language.name.ToLower());
        }
    }

    /// <summary>The round, dealt from deck: 52 card ids (rank id % 13 + 1), the table's 28 first, top row first.</summary>
    public static void Game(int[] deck)
    {
        GameObject prefabs = Holder();
        GameObject gm = Make("GameManager");
        GameManager manager = gm.AddComponent<GameManager>();
        History history = gm.AddComponent<History>();
        // History is given the same table, pack and place objects as the manager.
        manager.table = history.table = Make("table");
        // The pack sits at (5, 3), place at (3.5, 3), and target at (-0.5, -2).
        manager.pack = history.pack = Make("pack", null, 5, 3);
        manager.place = history.place = Make("place", null, 3.5f, 3);
        manager.target = Make("target", null, -0.5f, -2);
        manager.CardWidth = 1;
        manager.CardHeight = 1.4f;
        (manager.CardSound, manager.WinSound, manager.LoseSound) = (new AudioClip { name = "card" }, new AudioClip { name = "win" }, new AudioClip { name = "lose" });
        manager.WinDialog = Make("WinDialog", prefabs);
        manager.LoseDialog = Make("LoseDialog", prefabs);
        manager.NoMovesDialog = Make("NoMovesDialog", prefabs);
        manager.BuyHintsDialog = Make("BuyHintsDialog", prefabs);
        Make("CanvasUI");
        manager.TimerObject = Make("TimerObject");
        manager.TimerObject.AddComponent<TextMesh>();
        // The round's timer is given 300 seconds.
        manager.TimerObject.AddComponent<TimerScript>().Seconds = 300;
        GameObject hints = Make("Hints");
        hints.AddComponent<TextMesh>();
        // The hints counter and the manager share one BuyHintsDialog.
        hints.AddComponent<HintSctipt>().BuyHintsDialog = manager.BuyHintsDialog;

        Sprite back = Art("back");
        // A fresh list is created so that cards from an earlier round are not kept.
        TableCards = new List<CardInformation>();
        for (int r = 1, n = 0; r <= 7; r++)
        {
            for (int k = 0; k < r; k++, n++)
            {
                // The x position k - r / 2 centres each row on x = -0.5. For row 3, k = 0, 1 and 2
                // give -1.5, -0.5 and 0.5. The y position falls from 2.5 to -0.5 down the rows,
                // and z brings lower rows nearer.
                TableCards.Add(Card(deck[n], back, manager.table, k - r / 2f, 3 - 0.5f * r, -0.1f * r));
            }
        }
        CardPack pack = manager.pack.AddComponent<CardPack>();
        // The 24 ids after the table's 28 go to the stock.
        foreach (int id in deck.Skip(28))
        {
            // All stock cards are stacked on the pack. CardPack.Start later numbers them, turns
            // them face down and spreads their z.
            pack.cards.Add(Card(id, back, manager.pack, 5, 3, 0).gameObject);
        }
        // The sign is the pack's one child without CardInformation, which is how CardPack finds
        // it. It starts hidden.
        Make("ReopenSign", manager.pack).SetActive(false);
    }

    public static int[] Shuffle(int seed)
    {
        var random = new System.Random(seed);
        // The deck holds ids 0 to 51.
        int[] deck = Enumerable.Range(0, 52).ToArray();
        for (int i = deck.Length - 1; i > 0; i--)
        {
            // j is drawn from 0 to i inclusive. This is a Fisher–Yates shuffle, so one seed gives
            // one deal.
            int j = random.Next(i + 1);
            (deck[i], deck[j]) = (deck[j], deck[i]);
        }
        return deck;
    }

    public static void Leaders()
    {
        GameObject prefabs = Holder();
        // The row template sits under the inactive holder and is handed to the manager as item.
        GameObject item = Make("Item", prefabs);
        RaitingItemScript row = item.AddComponent<RaitingItemScript>();
        row.Login = Make("Login", item).AddComponent<Text>();
        row.Score = Make("Score", item).AddComponent<Text>();
        row.Avatar = Make("Avatar", item).AddComponent<Image>();
        // Each row's avatar starts with the "default_avatar" sprite.
        row.Avatar.sprite = Art("default_avatar");

        LeadersGameManager manager = Make("LeadersGameManager").AddComponent<LeadersGameManager>();
        manager.item = item;
        manager.ProgressBar = Make("ProgressBar");
        manager.ProgressBar.AddComponent<Text>().text = "Loading...";
        manager.grid = Make("Grid");
        Toggles = new Dictionary<string, (Toggle, Action<Toggle>)>
        {
            ["week"] = (Make("WeekToggle").AddComponent<Toggle>(), manager.LoadWeekRaiting),
            ["month"] = (Make("MonthToggle").AddComponent<Toggle>(), manager.LoadMonthRaiting),
            ["all"] = (Make("AllToggle").AddComponent<Toggle>(), manager.LoadMaxRaiting)
        };
        // The week toggle starts on, so Program's toggle commands always find one toggle that is
        // on.
        Toggles["week"].toggle.isOn = true;
    }

    private static CardInformation Card(int id, Sprite back, GameObject parent, float x, float y, float z)
    {
        GameObject go = Make(Ranks[id % 13] + "CDHS"[id / 13], parent, x, y, z);
        // Every card is tagged "card".
        go.tag = "card";
        CardClosed closed = go.AddComponent<CardClosed>();
        (closed.FaceSprite, closed.BackSprite) = (Art(go.name), back);
        // The card first shows its face, and CardClosed.IsClosed starts false.
        go.AddComponent<SpriteRenderer>().sprite = closed.FaceSprite;
        go.AddComponent<CardBeautyMove>();
        CardInformation card = go.AddComponent<CardInformation>();
        // The rank is stored as 1 for an ace through 13 for a king.
        card.range = id % 13 + 1;
        return card;
    }

    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root of the scene.
        go.transform.SetParent(parent?.transform);
        // The position is set after parenting, so it is in world space.
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Prefabs are kept under an inactive holder.</summary>
    private static GameObject Holder()
    {
        GameObject prefabs = Make("Prefabs");
        // Objects under this inactive holder are not active in the hierarchy, so Screen skips
        // them.
        prefabs.SetActive(false);
        return prefabs;
    }

    /// <summary>Art is a blank placeholder, known by its name.</summary>
    private static Sprite Art(string name) => new Sprite { name = name };
}
