// Stand-in for the engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and for
// WWW. No sign-in service is reached: the local platform signs in a local user, unless told to
// refuse, and records the achievements and scores reported to it. WWW reaches no network; a
// setting may point it at a local folder that answers for the hosts. Written from the game's
// calls. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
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
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform
    {
        private readonly LocalUser _user;

        public Local()
        {
            _user = new LocalUser(this);
        }

        /// <summary>When set, signing in fails.</summary>
        public bool RefuseSignIn { get; set; }

        public List<KeyValuePair<string, double>> ReportedProgress { get; } = new List<KeyValuePair<string, double>>();
        public List<KeyValuePair<string, long>> ReportedScores { get; } = new List<KeyValuePair<string, long>>();
        public ILocalUser localUser => _user;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            var accepted = _user.authenticated;
            if (accepted)
            {
                ReportedProgress.Add(new KeyValuePair<string, double>(achievementID, progress));
            }
            callback?.Invoke(accepted);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            var accepted = _user.authenticated;
            if (accepted)
            {
                ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            }
            callback?.Invoke(accepted);
        }

        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI()
        {
        }

        protected void SignOutUser() => _user.authenticated = false;

        private class LocalUser : ILocalUser
        {
            private readonly Local _platform;

            public LocalUser(Local platform)
            {
                _platform = platform;
            }

            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = !_platform.RefuseSignIn;
                callback?.Invoke(authenticated);
            }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Active.ReportProgress(achievementID, progress, callback);

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }

    /// <summary>A web request answered at once from the folder named by GAME_WWW_ROOT, where
    /// &lt;root&gt;/&lt;host&gt;/&lt;path&gt; is the resource: a GET reads the file (index for an empty
    /// path), a POST writes its body as a new numbered file in that folder. Without the setting
    /// no request is answered.</summary>
    public class WWW : IEnumerator
    {
        public const string RootVariable = "GAME_WWW_ROOT";

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            text = string.Empty;
            var root = Environment.GetEnvironmentVariable(RootVariable);
            if (string.IsNullOrEmpty(root))
            {
                error = "Cannot resolve destination host";
                return;
            }
            var uri = new Uri(url);
            var path = Path.Combine(root, uri.Host, uri.AbsolutePath.Trim('/'));
            if (postData != null)
            {
                Directory.CreateDirectory(path);
                var number = Directory.GetFiles(path).Length + 1;
                File.WriteAllBytes(Path.Combine(path, number.ToString("D6") + ".json"), postData);
            }
            else
            {
                var file = Directory.Exists(path) ? Path.Combine(path, "index") : path;
                if (File.Exists(file))
                {
                    text = File.ReadAllText(file, Encoding.UTF8);
                }
                else
                {
                    error = "404 Not Found";
                }
            }
        }

        public string url { get; }
        public string text { get; }
        public string error { get; }
        public bool isDone => true;

        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => false;
        void IEnumerator.Reset()
        {
        }
    }
}
