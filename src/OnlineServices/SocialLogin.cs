/*
 * Drives the login and auto-login buttons, whose labels reflect SocialServices state each time the
 * object is enabled and after each click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OnlineServices
{
    public class SocialLogin : MonoBehaviour
    {
        public GameObject LoginButton;
        public GameObject AutoLoginButton;
        public Text LoginText;
        public Text AutoLogText;

        private void OnEnable()
        {
            SetAutoLoginButtonText(SocialServices.AutoLogin);
            SetLoginButtonText(SocialServices.IsInitialized());
        }

        public void OnLogButtonClick()
        {
            if (SocialServices.IsInitialized())
            {
                SocialServices.LogOut();
                SetLoginButtonText(false);
            }
            else
            {
                // LogIn passes the authentication result to SetLoginButtonText, so the label shows
                // LOGOUT only when sign-in succeeded.
                SocialServices.LogIn(SetLoginButtonText);
            }
        }

        public void OnAutoLogButtonClick()
        {
            // Flips the stored preference, which SocialServices.Init reads to decide whether to
            // sign in automatically.
            SocialServices.AutoLogin = !SocialServices.AutoLogin;
            SetAutoLoginButtonText(SocialServices.AutoLogin);
        }

        private void SetLoginButtonText(bool on)
        {
            LoginText.text = on ? "LOGOUT" : "LOGIN";
        }

        private void SetAutoLoginButtonText(bool on)
        {
            AutoLogText.text = "AUTO LOGIN: " + (on ? "ON" : "OFF");
        }
    }
}
