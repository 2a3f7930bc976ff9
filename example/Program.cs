// The start: boots the Preload scene, goes on to the menu, then reads one command a line; after
// each it runs one second of frames and prints the screen as text.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
    public const float Frame = 0.05f;

    public static void Main(string[] args)
    {
        // The value that follows "--push" is passed to Boot. For example, "--push abc" gives
        // "abc". A "--push" with nothing after it, or no flag at all, gives null, and then no
        // launch is raised.
        int push = Array.IndexOf(args, "--push");
        Boot(push >= 0 && push + 1 < args.Length ? args[push + 1] : null);
        Console.WriteLine(Screen());
        string line;
        // The loop ends at the end of input or at a line that reads "quit" once its surrounding
        // whitespace is trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Do(line));
        }
    }

    /// <summary>Loads Preload (raising the push launch while it is loaded when given), then the menu.</summary>
    public static void Boot(string push = null)
    {
        // The second argument bypasses the proxy for local addresses. Every other HttpClient
        // request in the process goes through the game server's address.
        HttpClient.DefaultProxy = new WebProxy(Scenes.ServerUrl, true);
        Engine.Reset();
        Engine.LoadScene(Scenes.Preload);
        if (push != null)
        {
            // This is raised while only Preload's objects exist and before any frame has run.
            BPLNEventListener.LaunchedFromNotification(push);
        }
        // Preload gets one second of frames before the menu replaces it.
        Run(1);
        Engine.LoadScene(Scenes.Menu);
        Run(1);
    }

    public static void Run(float seconds)
    {
        // Math.Round turns a float quotient such as 19.9999 into 20 frames rather than 19. It uses
        // banker's rounding, so "wait 2.5" runs 50 frames and "wait 0.025" runs none.
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
        {
            Engine.Frame(Frame);
        }
    }

    /// <summary>Carries out one command, runs a second of frames and returns the screen.</summary>
    public static string Do(string line)
    {
        // Runs of spaces collapse. An empty line gives the verb "", which reaches the default case
        // and prints "not here".
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            Command(w.FirstOrDefault() ?? "", w.Skip(1).ToArray());
        }
        catch (Exception e) when (e is NullReferenceException || e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidCastException)
        {
            Console.WriteLine("not here: " + line);
        }
        // The second of frames also runs after a failed command.
        Run(1);
        return Screen();
    }

    private static void Command(string verb, string[] args)
    {
        // Unity's bool test treats a destroyed GameManager as false, so game becomes a true null.
        // Round commands outside a round then throw NullReferenceException, which Do reports as
        // "not here".
        GameManager game = GameManager.instance ? GameManager.instance : null;
        switch (verb)
        {
            case "menu":
                Engine.LoadScene(Scenes.Menu);
                break;
            case "play":
                // As the mode buttons do: they set the mode, then load the round.
                PlayerPrefs.SetInt("TYPE_TIME", args.Contains("time") ? 1 : 0);
                PlayerPrefs.SetInt("TYPE_GAME", args.Contains("closed") ? 1 : 0);
                // For "play time seed 42", the index of "seed" is 2 and args[3] is "42". A
                // trailing "seed" with no number throws IndexOutOfRange. Without "seed", the clock
                // picks the deal.
                int seed = Array.IndexOf(args, "seed") is int i && i >= 0 ? int.Parse(args[i + 1]) : Environment.TickCount;
                Engine.LoadScene(() => Scenes.Game(Scenes.Shuffle(seed)));
                break;
            case "leaders":
                Engine.LoadScene(Scenes.Leaders);
                break;
            // When the guard fails, the verb falls to default and throws ArgumentException.
            case "login" when Scenes.Register.gameObject.activeInHierarchy:
                // Words are rejoined with single spaces, so repeated spaces inside a login are
                // lost.
                Scenes.Register.LoginText.text = string.Join(" ", args);
                Scenes.Register.LoginButtonClick();
                break;
            case "facebook" when Scenes.Register.gameObject.activeInHierarchy:
                Scenes.Register.FacebookLogin();
                break;
            case "ok":
                GameObject.Find("OkDialog(Clone)").SendMessage("OnMouseDown");
                break;
            case "card":
                // Card numbers are 1-based, as Screen prints them. "card 0" asks for index -1, and
                // the List throws an ArgumentOutOfRangeException, which is an ArgumentException.
                Scenes.TableCards[int.Parse(args[0]) - 1].gameObject.SendMessage("OnMouseDown");
                break;
            case "place":
                // The last child of place is its top card.
                game.place.transform.GetChild(game.place.transform.childCount - 1).gameObject.SendMessage("OnMouseDown");
                break;
            case "draw":
                // The click goes to the stock card with the highest PackNumber.
                StockTop(game).gameObject.SendMessage("OnMouseDown");
                break;
            case "reopen":
                game.pack.SendMessage("OnMouseDown");
                break;
            case "hint":
                game.Hint();
                break;
            case "buy":
                HintSctipt.instance.gameObject.SendMessage("OnMouseDown");
                break;
            case "undo":
                game.GetComponent<History>().Restore();
                break;
            case "wait":
                // The extra frames run before the second that Do always adds, so "wait 2" runs 40
                // + 20 frames.
                Run(float.Parse(args[0]));
                break;
            case "week":
            case "month":
            case "all":
                // As a toggle group does: the toggle that was on goes off, then the new one on.
                var on = Scenes.Toggles.Values.First(t => t.toggle.isOn);
                var pressed = Scenes.Toggles[verb];
                if (on.toggle != pressed.toggle)
                {
                    on.toggle.isOn = false;
                    on.changed(on.toggle);
                    pressed.toggle.isOn = true;
                    pressed.changed(pressed.toggle);
                }
                break;
            default:
                throw new ArgumentException(verb);
        }
    }

    /// <summary>
    /// Where(c =&gt; c) drops the pack's children that have no CardInformation, such as the reopen
    /// sign.
    /// </summary>
    public static CardInformation StockTop(GameManager game) => Enumerable.Range(0, game.pack.transform.childCount)
        .Select(i => game.pack.transform.GetChild(i).GetComponent<CardInformation>())
        .Where(c => c).OrderBy(c => c.PackNumber).Last();

    /// <summary>
    /// A card stops counting once it leaves the stock with IsPack cleared.
    /// </summary>
    public static int Stock(GameManager game) => game.pack.GetComponent<CardPack>().cards.Count(c => c.GetComponent<CardInformation>().IsPack);

    /// <summary>The dialogs open under CanvasUI, by name.</summary>
    public static string[] Dialogs()
    {
        Transform canvas = GameObject.Find("CanvasUI").transform;
        // Every child of CanvasUI is listed by name, whether active or not.
        return Enumerable.Range(0, canvas.childCount).Select(i => canvas.GetChild(i).name).ToArray();
    }

    /// <summary>The screen as text: the round's table, or the scene's texts.</summary>
    public static string Screen()
    {
        var s = new StringBuilder();
        // Inside a round the table is drawn. On any other scene, the texts of active objects are
        // listed.
        if (GameManager.instance)
        {
            GameManager game = GameManager.instance;
            s.AppendLine($"mode: {(Settings.IsCloseGame ? "closed" : "open")}, {(Settings.IsTimeGame ? "timed" : "untimed")}"
                + (game.TimerObject.activeSelf ? "   timer: " + game.TimerObject.GetComponent<TextMesh>().text : "")
                + "   hints: " + HintSctipt.instance.GetComponent<TextMesh>().text);
            // The seven rows hold 1 to 7 cards, and n runs across rows from 0 to 27. Row r is
            // indented (7 - r) * 4 spaces, so row 1 starts 24 spaces in.
            for (int r = 1, n = 0; r <= 7; r++)
            {
                s.Append(new string(' ', (7 - r) * 4));
                for (int k = 0; k < r; k++, n++)
                {
                    CardInformation card = Scenes.TableCards[n];
                    // A card no longer parented to the table prints its number with a blank face.
                    s.Append($"{n + 1,2}:{(card.transform.parent == game.table.transform ? Face(card) : ""),-4}  ");
                }
                s.AppendLine();
            }
            Transform place = game.place.transform;
            s.AppendLine($"place: {(place.childCount > 0 ? Face(place.GetChild(place.childCount - 1).GetComponent<CardInformation>()) : "empty")}"
                + $"   stock: {Stock(game)} cards"
                + (GameObject.Find("ReopenSign") ? ", reopen sign shown" : "")
                + $"   target: {game.target.transform.childCount} cards");
            s.AppendLine("dialogs: " + string.Join(", ", Dialogs()));
            return s.ToString();
        }
        foreach (GameObject root in Engine.Roots().Where(g => g.activeInHierarchy))
        {
            Texts(root, s);
        }
        return s.ToString();
    }

    /// <summary>
    /// A face-down card shows "##", and a face-up one shows its sprite name, such as "QS". Any tint
    /// other than white, such as a hint, adds "*".
    /// </summary>
    private static string Face(CardInformation card) => (card.GetComponent<CardClosed>().IsClosed ? "##" : card.GetComponent<SpriteRenderer>().sprite.name)
        + (card.GetComponent<SpriteRenderer>().color != Color.white ? "*" : "");

    private static void Texts(GameObject go, StringBuilder s)
    {
        // A leaderboard row is printed as one line, and its children are not walked.
        RaitingItemScript row = go.GetComponent<RaitingItemScript>();
        string text = row ? $"{row.Login.text}   {row.Score.text}   {(row.Avatar.sprite.name == "" ? "avatar picture" : "no picture")}"
            : go.GetComponent<TextMesh>()?.text ?? go.GetComponent<Text>()?.text ?? go.GetComponent<InputField>()?.text
            ?? go.GetComponent<Image>()?.sprite?.name ?? go.GetComponent<SpriteRenderer>()?.sprite?.name;
        // When the object has no text, the Button note still makes text non-null, so the line is
        // printed.
        if (go.GetComponent<Button>() is Button button)
        {
            text += " (pressed: " + button.spriteState.pressedSprite?.name + ")";
        }
        // A Toggle shows only its state and replaces any text found above.
        if (go.GetComponent<Toggle>() is Toggle toggle)
        {
            text = toggle.isOn ? "on" : "off";
        }
        // An object with nothing to show prints no line, but its active children are still walked.
        if (text != null)
        {
            s.AppendLine(go.name + ": " + text);
        }
        if (!row)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                // Only children whose own active flag is set are visited.
                if (go.transform.GetChild(i).gameObject.activeSelf)
                {
                    Texts(go.transform.GetChild(i).gameObject, s);
                }
            }
        }
    }
}
