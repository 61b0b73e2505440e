// Stand-in for the engine's services: Social (with no platform active, sign-in fails), WWW (real
// HTTP), and the Android Java bridge over a small table of the Java classes the game calls
// (UnityPlayer's activity, Uri, Intent, the permissions plugin whose user allows each request).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class None : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
            public void ShowAchievementsUI() { }
        }

        public static ISocialPlatform Active = new None();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }

    /// <summary>A GET, or a POST when there is post data; a coroutine that yields it waits until it is done.</summary>
    public class WWW : IDisposable
    {
        static HttpClient http = new HttpClient();
        volatile bool done;
        public string text = string.Empty;
        public string error;
        public bool isDone { get { return done; } }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Task.Run(() => Send(url, postData, headers));
        }

        async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                foreach (var h in headers)
                    if (h.Key == "Content-Type") { if (request.Content != null) request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value); }
                    else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                var response = await http.SendAsync(request);
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
            done = true;
        }

        public void Dispose() { }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The permissions this device's user has allowed.</summary>
        internal static HashSet<string> granted = new HashSet<string>();
        protected string className;
        internal string text;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (args.Length == 2) text = args[0] + " " + ((AndroidJavaObject)args[1]).text;
        }

        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        object Invoke(string methodName, object[] args)
        {
            switch (className + "." + methodName)
            {
                case "activity.getPackageName": return Application.identifier;
                case "android.content.Intent.addCategory":
                case "android.content.Intent.setFlags": return this;
                case "activity.startActivity":
                    Console.WriteLine("intent started: " + ((AndroidJavaObject)args[0]).text);
                    return null;
                case "com.unity3d.plugin.UnityAndroidPermissions.IsPermissionGranted": return granted.Contains((string)args[1]);
                case "com.unity3d.plugin.UnityAndroidPermissions.RequestPermissionAsync":
                    foreach (var p in (string[])args[1])
                    {
                        granted.Add(p);
                        Console.WriteLine("permission asked: " + p + ", the user allows it");
                        ((AndroidJavaProxy)args[2]).Invoke("OnPermissionGranted", new object[] { p });
                    }
                    return null;
            }
            throw new Exception("java method not found: " + className + "." + methodName);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if (className + "." + fieldName != "com.unity3d.player.UnityPlayer.currentActivity") throw new Exception("java field not found: " + fieldName);
            return (T)(object)new AndroidJavaObject("activity");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className + "." + methodName != "android.net.Uri.fromParts") throw new Exception("java method not found: " + methodName);
            return (T)(object)new AndroidJavaObject("android.net.Uri") { text = args[0] + ":" + args[1] };
        }
    }

    /// <summary>The Java side calls the C# method of the interface's method name.</summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName).Invoke(this, args);
            return null;
        }
    }
}
