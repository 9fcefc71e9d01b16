/*
 * Wraps Google Play Games sign-in for Unity's Social API. Init activates the platform and, when
 * the stored auto-login preference is on, signs in automatically.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace OnlineServices
{
    public class SocialServices : MonoBehaviour
    {
        public static bool AutoLogin
        {
            // Stored in PlayerPrefs under GPGAutoLogin, and a missing key reads as 1, so
            // auto-login defaults to on.
            get { return PlayerPrefs.GetInt("GPGAutoLogin", 1) > 0; }
            set { PlayerPrefs.SetInt("GPGAutoLogin", value ? 1 : 0); }
        }

        /// <summary>
        /// Set when automatic sign-in fails. Init then returns early, so no further activation or
        /// automatic sign-in is tried.
        /// </summary>
        private static bool LoginDenied;

        private void Start()
        {
            if (!IsInitialized())
            {
                Init();
            }
        }

        public static void Init()
        {
            if (LoginDenied) return;

            PlayGamesPlatform.Activate();
            if (AutoLogin)
            {
                LogIn(success => LoginDenied = !success);
            }
        }

        public static bool IsInitialized()
        {
            return Social.localUser.authenticated;
        }

        public static void LogIn(Action<bool> callback)
        {
            Social.localUser.Authenticate(callback);
        }

        public static void LogOut()
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
        }
    }
}
