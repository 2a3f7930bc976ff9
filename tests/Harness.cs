using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game server's stand-in once on a free local port, and gives each test a fresh start
/// through the same scenes as example/.
/// </summary>
public abstract class Harness
{
    /// <summary>A deal that clears from the bottom row up: kings alone, and pairs side by side.</summary>
    protected static readonly int[] Win = { 13, 6, 7, 5, 8, 13, 3, 10, 4, 9, 1, 12, 2, 11, 13, 4, 9, 5, 8, 6, 7, 1, 12, 2, 11, 3, 10, 13 };
    /// <summary>The card numbers to click, in order, to clear Win.</summary>
    protected static readonly int[] WinClicks = { 28, 22, 23, 24, 25, 26, 27, 16, 17, 18, 19, 20, 21, 15, 11, 12, 13, 14, 7, 8, 9, 10, 6, 4, 5, 2, 3, 1 };
    protected readonly StringWriter Out = new StringWriter();

    static Harness()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer.Start(port);
        Scenes.ServerUrl = "http://localhost:" + port;
    }

    protected Harness()
    {
        Console.SetOut(Out);
        PlayerPrefs.DeleteAll();
        Settings.LANG = "ENG";
        Environment.SetEnvironmentVariable("LANG", "en_US");
        Environment.SetEnvironmentVariable("FB_USER_ID", null);
    }

    /// <summary>The 52 card ids: the ranks given first, the rest in order.</summary>
    protected static int[] Deck(params int[] ranks)
    {
        var left = Enumerable.Range(0, 52).ToList();
        var deck = new List<int>();
        foreach (int r in ranks)
        {
            deck.Add(left.First(c => c % 13 + 1 == r));
            left.Remove(deck[^1]);
        }
        return deck.Concat(left).ToArray();
    }

    /// <summary>Boots to the menu and starts a round, as the mode buttons do.</summary>
    protected static void Deal(int[] deck, bool closed = false, bool timed = false)
    {
        Play.Boot();
        PlayerPrefs.SetInt("TYPE_TIME", timed ? 1 : 0);
        PlayerPrefs.SetInt("TYPE_GAME", closed ? 1 : 0);
        Engine.LoadScene(() => Scenes.Game(deck));
        Play.Run(1);
    }

    protected static CardInformation Card(int n) => Scenes.TableCards[n - 1];
    protected static GameManager Game => GameManager.instance;
    protected static int Stock => Play.Stock(Game);
    protected static string[] Dialogs => Play.Dialogs();
    protected static bool Tinted(CardInformation c) => c.GetComponent<SpriteRenderer>().color != Color.white;
    protected int Lines(string text) => Out.ToString().Split('\n').Count(l => l.Trim() == text);
}
