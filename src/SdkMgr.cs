/*
 * Gathers the game's outside services behind one singleton, with a public field for each wrapper:
 * ads, Google sign-in and leaderboards, Facebook login and sharing, and two analytics services.
 * InitSdk must run before the other calls, since it initialises every wrapper and asks the Algor
 * SDK to prepare placement "6". Progression events go to both GameAnalytics and Firebase with the
 * same level:grade text.
 */
using System;
using Facebook.Unity;
using Firebase.Analytics;
using Framework;
using GameAnalyticsSDK;
using GooglePlayGames;
using UnityEngine;
using UPLTV;

/// <summary>
/// Holds one wrapper per SDK; InitSdk starts them all.
/// </summary>
public class SdkMgr : Singleton<SdkMgr>
{
    // Start..Fail are 1..3, as in GAProgressionStatus.
    public enum ProgressionStatus { Start = 1, Complete, Fail }

    public AlgorSDK algor = new AlgorSDK();
    public FacebookSdk facebook = new FacebookSdk();
    public GoogleSdk google = new GoogleSdk();
    public UpltvSdk upltv = new UpltvSdk();
    public GASdk ga = new GASdk();
    public FirebaseSdk gaFirebase = new FirebaseSdk();

    public void InitSdk()
    {
        algor.Init();
        // UIMain.CheckIcon asks for the icon placement "6".
        algor.AlgorPrepareAD("6");
        facebook.Init();
        google.Init();
        upltv.Init();
        ga.Init();
        gaFirebase.Init();
    }

    public void PostGooglePlayScore(long score, string id)
    {
        google.PostScore(score, id);
    }

    public void ShowLeaderboard(string id)
    {
        google.ShowLeaderboard(id);
    }

    public void ShowRewardedVideo()
    {
        upltv.ShowRewardedVideo();
    }

    public bool isUpltvRewardReady()
    {
        // Reads UPSDK's state directly instead of going through upltv, and loads nothing when no
        // video is ready.
        return UPSDK.IsRewardedVideoReady();
    }

    public void ReportEvent(ProgressionStatus status, string level, string grade)
    {
        string text = level + ":" + grade;
        // Example: Complete with level "7" and grade "3" sends "7:3" to GameAnalytics. It also
        // logs the Firebase event progression_complete with level=7:3.
        ga.ReportEvent((GAProgressionStatus)status, text);
        FirebaseAnalytics.LogEvent("progression_" + status.ToString().ToLower(), "level", text);
    }

    public class FacebookSdk
    {
        public void Init()
        {
            FB.Init();
        }

        public void Login()
        {
            // The result is only logged, so a cancel or an error is not acted on.
            FB.LogInWithReadPermissions(new[] { "public_profile" }, r => Debug.Log("FB login cancelled: " + r.Cancelled + ", error: " + r.Error));
        }

        public void ShareLink(Uri uri, string quote, string title, Uri photoUri = null)
        {
            // This method takes quote before title, but passes title as contentTitle and quote as
            // contentDescription.
            FB.ShareLink(uri, title, quote, photoUri, r => Debug.Log("FB share cancelled: " + r.Cancelled + ", error: " + r.Error));
        }
    }

    public class GoogleSdk
    {
        public void Init()
        {
            // Sign-in starts during InitSdk and its outcome is only logged. Later leaderboard and
            // score calls go out whatever it was.
            PlayGamesPlatform.Authenticate(ok => Debug.Log("Google sign-in: " + ok));
        }

        public void ShowLeaderboard(string id)
        {
            PlayGamesPlatform.ShowLeaderboardUI(id);
        }

        public void PostScore(long score, string id)
        {
            PlayGamesPlatform.ReportScore(score, id, ok => Debug.Log("Google score posted: " + ok));
        }
    }

    public class UpltvSdk
    {
        public void Init()
        {
            UPSDK.InitSDK("YOUR_UPLTV_APP_KEY");
        }

        public void ShowBannerAds()
        {
            UPSDK.ShowBanner();
        }

        public bool ShowIntersitialAds()
        {
            // Returns false and shows nothing when no interstitial is loaded. After a show it
            // starts loading the next one, so a later call can succeed.
            if (!UPSDK.IsInterstitialReady())
                return false;
            UPSDK.ShowInterstitial();
            UPSDK.LoadInterstitial();
            return true;
        }

        // Loads the next video right away, so a later hint can be ready again.
        public void ShowRewardedVideo()
        {
            UPSDK.ShowRewardedVideo();
            UPSDK.LoadRewardedVideo();
        }
    }

    public class GASdk
    {
        public void Init()
        {
            GameAnalytics.Initialize();
        }

        public void ReportEvent(GAProgressionStatus status, string text)
        {
            GameAnalytics.NewProgressionEvent(status, text);
        }
    }

    public class FirebaseSdk
    {
        public void Init()
        {
            // Only turns collection on; events are logged through FirebaseAnalytics directly, as
            // in ReportEvent and AnalyticsLogin.
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        }

        public void AnalyticsLogin()
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin, "method", "device");
        }
    }
}
