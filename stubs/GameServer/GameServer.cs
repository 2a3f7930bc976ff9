// Stand-in for the game's server: a small HTTP server on this machine with the requests that
// StartConnectionScript sends, players kept in memory. Run: dotnet run --project stubs/GameServer -- PORT
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class Player
{
    public string Login, FbCode;
    public int Hints;
    public List<(int Time, DateTime Date)> Results = new List<(int, DateTime)>();
}

public static class GameServer
{
    public static readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5055;
        Start(port);
        Console.WriteLine($"game server stand-in on http://localhost:{port}/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://*:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                byte[] body;
                lock (Players)
                {
                    body = Answer(context.Request);
                }
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.OutputStream.Write(body ?? Array.Empty<byte>());
                context.Response.Close();
            }
        });
        return listener;
    }

    private static byte[] Answer(HttpListenerRequest request)
    {
        string path = request.Url.AbsolutePath;
        var q = request.QueryString;
        if (path.EndsWith("/picture") || path.EndsWith(".png"))
        {
            return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "avatar.png"));
        }
        Players.TryGetValue(q["code"] ?? "", out Player player);
        switch (path)
        {
            case "/connect":
                return Text("ok");
            case "/register":
                string code = (Players.Count + 1).ToString();
                Players[code] = new Player { Login = q["login"], FbCode = q["fb_code"] ?? "" };
                return Text(code);
            case "/hints" when player != null:
                player.Hints = int.Parse(q["count"]);
                return Text("ok");
            case "/result" when player != null:
                player.Results.Add((int.Parse(q["time"]), DateTime.Now));
                return Text("ok");
            case "/raiting":
                return Text(Raiting(q["period"]));
        }
        return null;
    }

    /// <summary>
    /// Every player, best time of the period first as mm:ss; players with none last, as infinity.
    /// </summary>
    private static string Raiting(string period)
    {
        DateTime now = DateTime.Now;
        Func<DateTime, bool> inPeriod = period switch
        {
            "week" => d => ISOWeek.GetYear(d) == ISOWeek.GetYear(now) && ISOWeek.GetWeekOfYear(d) == ISOWeek.GetWeekOfYear(now),
            "month" => d => d.Year == now.Year && d.Month == now.Month,
            _ => d => true
        };
        var rows = Players.Values
            .Select(p => (p, best: p.Results.Where(r => inPeriod(r.Date)).Select(r => r.Time).DefaultIfEmpty(int.MaxValue).Min()))
            .OrderBy(r => r.best)
            .Select((r, i) => (i, r.p, r.best))
            .ToDictionary(r => r.i.ToString(), r => new Dictionary<string, string>
            {
                ["login"] = r.p.Login,
                ["raiting"] = r.best == int.MaxValue ? "infinity" : $"{r.best / 60:00}:{r.best % 60:00}",
                ["fb_code"] = r.p.FbCode
            });
        return JsonSerializer.Serialize(rows);
    }

    private static byte[] Text(string text) => Encoding.UTF8.GetBytes(text);
}
