// Stand-in for the Facebook SDK for Unity: a sign-in service is not rebuilt here. It signs in the
// user that the settings FB_USER_ID and FB_USER_NAME name, and answers a cancelled sign-in when
// they are not set. Json.Deserialize hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod
    {
        GET
    }

    public class AccessToken
    {
        public string UserId;
    }

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    internal class Result : ILoginResult, IGraphResult
    {
        public bool Cancelled { get; set; }
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        private static string UserId => Environment.GetEnvironmentVariable("FB_USER_ID");

        public static void Init()
        {
            IsInitialized = true;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            bool signedIn = IsInitialized && !string.IsNullOrEmpty(UserId);
            callback(new Result { Cancelled = !signedIn, AccessToken = signedIn ? new AccessToken { UserId = UserId } : null });
        }

        /// <summary>Answers "/me" queries for the signed-in user: its id and name.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var result = new Result();
            if (string.IsNullOrEmpty(UserId) || !query.StartsWith("/me"))
            {
                result.Error = "not signed in";
            }
            else
            {
                result.ResultDictionary["id"] = UserId;
                result.ResultDictionary["name"] = Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "";
            }
            callback(result);
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, numbers as long or double.</summary>
        public static object Deserialize(string json)
        {
            try
            {
                using JsonDocument document = JsonDocument.Parse(json);
                return Convert(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out long l) ? l : e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }
}
