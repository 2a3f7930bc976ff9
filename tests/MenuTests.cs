/*
 * Drives the menu, preload and leaders screens through boot and command calls, then checks scene
 * objects, PlayerPrefs keys, the in-process GameServer's players and counted log lines. Tests
 * share PlayerPrefs, environment variables and Scenes.ServerUrl, and several of them change these
 * on purpose. Each test boots first, because the commands act on the scene that boot loads.
 */
using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Harness
{
    /// <summary>
    /// Reads a label's UI Text, or its TextMesh when no Text component is found, so a single helper
    /// covers both kinds of label.
    /// </summary>
    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>()?.text ?? GameObject.Find(name).GetComponent<TextMesh>().text;

    [Fact]
    public void TheMenuOffersRegistrationWhenConnectedAndUnregisteredElseAnAd()
    {
        Play.Boot();
        Assert.True(Scenes.Register.gameObject.activeSelf);
        Assert.Equal(0, Lines("ad shown"));
        // The count goes from 1 after this boot, to 2 when "menu" reopens the menu, to 3 after the
        // second boot below, so each menu opening logs the event once.
        Assert.Equal(1, Lines("analytics: MENU OPEN START_GAME 1"));

        // A stored code marks the player as registered, so the reopened menu hides registration
        // and shows an ad.
        PlayerPrefs.SetString("PRIMARY_CODE", "1");
        Play.Do("menu");
        Assert.False(Scenes.Register.gameObject.activeSelf);
        Assert.Equal(1, Lines("ad shown"));

        string server = Scenes.ServerUrl;
        // An unreachable port stands for having no connection. The finally block restores the URL
        // even if boot throws, so later tests still reach the server.
        Scenes.ServerUrl = "http://localhost:1";
        // Clearing the code first means the hidden panel below can only come from the failed
        // connection, not from registration.
        PlayerPrefs.DeleteAll();
        try
        {
            Play.Boot();
        }
        finally
        {
            Scenes.ServerUrl = server;
        }
        Assert.False(Scenes.Register.gameObject.activeSelf);
        Assert.Equal(2, Lines("ad shown"));
        Assert.Equal(3, Lines("analytics: MENU OPEN START_GAME 1"));
    }

    [Fact]
    public void ABadLoginIsRefusedWithADialogAndAGoodOneRegisters()
    {
        Play.Boot();
        int players = GameServer.Players.Count;
        // An empty login, a blank one and a twelve-character one are each refused, while the
        // eleven-character login at the end is accepted.
        foreach (var (login, message) in new[] { ("", Settings.EMPTY_LOGIN_MESSAGE), ("   ", Settings.EMPTY_LOGIN_MESSAGE), ("abcdefghijkl", Settings.TO_LONG_LOGIN_MESSAGE) })
        {
            Play.Do("login " + login);
            // Reads the dialog's title, message and button labels in that order.
            Assert.Equal(new[] { Settings.LOGIN_TITLE, message, Settings.ACCEPT_BUTTON }, new[] { "Title", "Message", "Button" }.Select(Text));
            Play.Do("ok");
            Assert.Null(GameObject.Find("OkDialog(Clone)"));
        }
        // No refused login may create a player or store a code.
        Assert.Equal(players, GameServer.Players.Count);
        Assert.False(PlayerPrefs.HasKey("PRIMARY_CODE"));

        Play.Do("login abcdefghijk");
        Assert.Equal("abcdefghijk", GameServer.Players[PlayerPrefs.GetString("PRIMARY_CODE")].Login);
        Assert.False(Scenes.Register.gameObject.activeSelf);
    }

    [Fact]
    public void FacebookSignInRegistersTheFacebookNameWithAPrizeAndACancelChangesNothing()
    {
        Play.Boot();
        // Without Facebook user data the sign-in counts as cancelled: nothing is registered and
        // the hints stay at the 10 seeded by boot.
        Play.Do("facebook");
        Assert.False(PlayerPrefs.HasKey("PRIMARY_CODE"));
        Assert.Equal(10, PlayerPrefs.GetInt("HCNT"));

        Environment.SetEnvironmentVariable("FB_USER_ID", "4242");
        Environment.SetEnvironmentVariable("FB_USER_NAME", "Ann Lee");
        Play.Do("facebook");
        Player player = GameServer.Players[PlayerPrefs.GetString("PRIMARY_CODE")];
        Assert.Equal(("Ann Lee", "4242"), (player.Login, player.FbCode));
        // The hint count goes from 10 to 110, a prize of 100 hints.
        Assert.Equal(110, PlayerPrefs.GetInt("HCNT"));
    }

    [Fact]
    public void HintsTakenAndRoundsWonReachTheServer()
    {
        Play.Boot();
        Play.Do("login sync");
        Player player = GameServer.Players[PlayerPrefs.GetString("PRIMARY_CODE")];
        Engine.LoadScene(() => Scenes.Game(Deck(Win)));
        Play.Run(1);
        Play.Do("hint");
        // One hint taken from the seeded 10 leaves 9 on the server.
        Assert.Equal(9, player.Hints);
        foreach (int n in WinClicks)
        {
            Play.Do("card " + n);
        }
        // The single result sent must equal the best time stored locally.
        Assert.Equal(Settings.GetMaxRating(), Assert.Single(player.Results).Time);
    }

    [Fact]
    public void LeadersShowEachPeriodsTableWithAvatarsForFacebookPlayers()
    {
        Play.Boot();
        new WWW(Scenes.ServerUrl + "/register?login=fast&fb_code=99");
        // A 65-second result dated 40 days back falls outside the month and week tables but counts
        // for all time, where it shows as "01:05".
        GameServer.Players.Values.Last().Results.Add((65, DateTime.Now.AddDays(-40)));
        new WWW(Scenes.ServerUrl + "/register?login=slow&fb_code=");
        Play.Do("leaders");
        var rows = Engine.Roots().First(g => g.name == "Grid").transform;
        Assert.Equal(GameServer.Players.Count, rows.childCount);
        // Rows read "rank. login", so each one is matched by its login suffix.
        Func<string, RaitingItemScript> row = login => Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).GetComponent<RaitingItemScript>()).Single(r => r.Login.text.EndsWith(". " + login));
        Assert.Equal("No result", row("fast").Score.text);
        // The Facebook player's avatar is replaced, so its sprite name differs from the default
        // one that the other player keeps.
        Assert.Equal("", row("fast").Avatar.sprite.name);
        Assert.Equal("default_avatar", row("slow").Avatar.sprite.name);

        int requests = 0;
        // Counts rating requests, so switching to "all" must fetch exactly once.
        StartConnectionScript.instance.MaxRaitingReceived += (sender, e) => requests++;
        Play.Do("all");
        Assert.Equal(1, requests);
        Assert.Equal(GameServer.Players.Count, rows.childCount);
        Func<string, int> rank = login => int.Parse(row(login).Login.text.Split('.')[0]);
        Assert.True(rank("fast") < rank("slow"));
        Assert.Equal("01:05", row("fast").Score.text);
        Play.Do("month");
        Assert.Equal("No result", row("fast").Score.text);
        GameObject manager = GameObject.Find("LeadersGameManager");
        // Deactivating and reactivating the manager checks that the period buttons still work
        // after it is re-enabled.
        manager.SetActive(false);
        manager.SetActive(true);
        Play.Do("all");
        Assert.Equal("01:05", row("fast").Score.text);
    }

    [Fact]
    public void PreloadSeedsTheHintsOnceAndInitialisesFacebook()
    {
        Play.Boot();
        Assert.Equal((10, 1), (PlayerPrefs.GetInt("HCNT"), PlayerPrefs.GetInt("BonusEveryDateState")));
        Assert.True(FB.IsInitialized);
        // The second boot keeps the 0, which shows that hints are seeded only when no count is
        // stored.
        PlayerPrefs.SetInt("HCNT", 0);
        Play.Boot();
        Assert.Equal(0, PlayerPrefs.GetInt("HCNT"));
    }

    [Fact]
    public void TheSystemLanguagePicksTheTextsAndArt()
    {
        Play.Boot();
        Assert.Equal(("ENG", "Best" + Environment.NewLine + "Time", "Leaders"), (Settings.LANG, Text("BestTitle"), Text("LeadersTitle")));
        // LANG alone chooses the language: with no setting it is ENG, ru_RU gives RU and uk_UA
        // gives UA.
        Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
        Play.Boot();
        Assert.Equal(("RU", "Логин Пустой"), (Settings.LANG, Settings.LOGIN_TITLE));
        Environment.SetEnvironmentVariable("LANG", "uk_UA.UTF-8");
        Play.Boot();
        Assert.Equal(("UA", "Логiн пустий"), (Settings.LANG, Settings.LOGIN_TITLE));
        Assert.Equal(("Кращий" + Environment.NewLine + "час", "Лідери", "Немає результату"), (Text("BestTitle"), Text("LeadersTitle"), Text("BestWeek")));
        GameObject play = GameObject.Find("PlayButton");
        Assert.Equal(("play_ua", "play_ua_pressed"), (play.GetComponent<Image>().sprite.name, play.GetComponent<Button>().spriteState.pressedSprite.name));
        // GameObject.Find returns only active objects, so just the UA logo may be showing.
        Assert.Equal(new[] { "Logo_UA" }, new[] { "Logo_ENG", "Logo_UA", "Logo_RU" }.Where(n => GameObject.Find(n)));
    }

    [Fact]
    public void TheMenuShowsBestTimesOfTheirOwnPeriodOnly()
    {
        Play.Boot();
        Engine.LoadScene(() => Scenes.Game(Deck(Win)));
        Play.Run(1);
        foreach (int n in WinClicks)
        {
            Play.Do("card " + n);
        }
        int best = Settings.GetMaxRating();
        // A best time of 30 seconds, for example, formats as "00:30".
        string shown = $"{best / 60:00}:{best % 60:00}";
        Play.Do("menu");
        Assert.Equal(new[] { shown, shown, shown }, new[] { "BestAllTime", "BestMonth", "BestWeek" }.Select(Text));

        // Out-of-date period stamps make the month and week bests count as stale, while the
        // all-time best keeps its value.
        PlayerPrefs.SetString("MAX_RAITING_MONTH_PERIOD", "2020-01");
        PlayerPrefs.SetString("MAX_RAITING_WEEK_PERIOD", "2020-W1");
        Play.Do("menu");
        Assert.Equal(new[] { shown, "No result", "No result" }, new[] { "BestAllTime", "BestMonth", "BestWeek" }.Select(Text));
    }

    [Fact]
    public void APushLaunchIsLoggedDuringPreload()
    {
        // The launch argument is logged as the preload event's tag.
        Play.Boot("promo-7");
        Assert.Equal(1, Lines("analytics: PRELOAD promo-7 START_GAME 1"));
    }
}
