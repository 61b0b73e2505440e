// Stand-in for the Facebook SDK (Facebook.Unity), with a signed-in stand-in user whose dialogs
// grant what is asked, and for its MiniJSON (Facebook.MiniJSON), here real JSON on
// System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult { string Error { get; } }
    public interface ILoginResult : IResult { }
    public interface IAppRequestResult : IResult { }

    class Result : ILoginResult, IAppRequestResult
    {
        public string Error { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken;
        public string UserId;
        public List<string> Permissions = new List<string>();
    }

    public static class FB
    {
        public static bool IsInitialized;
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Console.WriteLine("facebook: initialized");
            onInitComplete();
        }

        public static void ActivateApp() { Console.WriteLine("facebook: app activated"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (AccessToken.CurrentAccessToken == null) AccessToken.CurrentAccessToken = new AccessToken { UserId = "100000000000001" };
            var token = AccessToken.CurrentAccessToken;
            token.Permissions.AddRange(permissions.Except(token.Permissions).ToList());
            Console.WriteLine("facebook: logged in as " + token.UserId + " with " + string.Join(",", token.Permissions));
            callback(new Result());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Console.WriteLine("facebook: logged out");
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            var result = new Result();
            if (!IsLoggedIn) result.Error = "not logged in";
            else Console.WriteLine("facebook: invite \"" + message + "\" sent to " + string.Join(",", to));
            callback(result);
        }
    }
}

namespace Facebook.MiniJSON
{
    /// <summary>Objects come back as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;,
    /// numbers as long or double.</summary>
    public static class Json
    {
        public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }

        public static object Deserialize(string json)
        {
            try { return Convert(JsonDocument.Parse(json).RootElement); }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out var l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
