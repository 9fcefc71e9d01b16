/*
 * Opens store, mail, website and social-page links. The store link is chosen by platform, with the
 * web store page as the default for any other platform.
 */
using System;
using UnityEngine;

public class ReviewsUrl : MonoBehaviour
{
    public void RateOnStore()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                Application.OpenURL("market://details?id=example.studio.yamgun");
                break;
            case RuntimePlatform.IPhonePlayer:
                Application.OpenURL("itms-apps://itunes.apple.com/app/APPLE_APP_ID");
                break;
            default:
                Application.OpenURL("https://play.google.com/store/apps/details?id=example.studio.yamgun");
                break;
        }
    }

    public void ContactUs(string mailbody)
    {
        string email = "info@studio.example";
        // The subject and body are escaped before being joined into the mailto query.
        string subject = MyEscapeURL("YAMGUN review");
        string body = MyEscapeURL(mailbody);
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    public void OpenDKWebsite()
    {
        Application.OpenURL("http://www.studio.example");
    }

    public void OpenFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }

    public void OpenTwitter()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
