// Stand-in for the outside services: the Android player and the Algor ad SDK behind the Java bridge, Facebook,
// Google Play Games, GameAnalytics, Firebase Analytics, the UPLTV ads SDK and ClockStone. The service calls log what
// they are asked; the SDK version, the UPLTV ready checks and the icon ad's getters answer without logging.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        /// <summary>
        /// A plain object in this stub; on Android, Unity's currentActivity is the running
        /// Activity.
        /// </summary>
        public static object currentActivity = new object();

        public static void UnitySendMessage(string gameObjectName, string methodName, string arg)
        {
            Debug.Log("UnitySendMessage " + gameObjectName + " " + methodName + " " + arg);
            // Delivered at once inside this call here, and an unknown object name is skipped.
            // Unity's player queues the message for the main thread to deliver later.
            GameObject.Find(gameObjectName)?.SendMessage(methodName, arg);
        }
    }
}

namespace com.algor.sdk
{
    public static class AlgorSdk
    {
        static bool inited;
        static int lastCID;
        static readonly HashSet<string> prepared = new HashSet<string>();

        internal static void Reset()
        {
            inited = false;
            lastCID = 0;
            prepared.Clear();
        }

        public static string GetSdkVersion()
        {
            return "1.0.0";
        }

        public static void Init(object activity, string appId, string appKey)
        {
            Debug.Log("AlgorSdk Init " + appId);
            inited = true;
        }

        // Logs the call; false before Init.
        static bool Ask(string what)
        {
            Debug.Log("AlgorSdk " + what + (inited ? "" : ": not initialised"));
            return inited;
        }

        public static void PrepareAD(object activity, string pid)
        {
            if (Ask("PrepareAD " + pid))
                prepared.Add(pid);
        }

        public static bool HasPreparedAD(object activity, string pid)
        {
            return Ask("HasPreparedAD " + pid) && prepared.Contains(pid);
        }

        public static bool ShowInterstitialAD(object activity, string pid)
        {
            return ShowInterstitialAD(activity, pid, 0);
        }

        public static bool ShowInterstitialAD(object activity, string pid, int style)
        {
            return Ask("ShowInterstitialAD " + pid + " style " + style) && prepared.Remove(pid);
        }

        public static IconAD getPreparedIconAD(object activity, string pid)
        {
            return Ask("getPreparedIconAD " + pid) && prepared.Remove(pid) ? new IconAD((++lastCID).ToString()) : null;
        }
    }

    public class IconAD
    {
        readonly string cid;

        public IconAD(string cid)
        {
            this.cid = cid;
        }

        public string getCID() { return cid; }
        public string getTitle() { return "Icon ad " + cid; }
        public string getCTAText() { return "Install"; }
        public string getVideoLocalPath() { return Path.Combine(Application.persistentDataPath, "algor", "icon_" + cid + ".mp4"); }
        public void onClick(object activity) { Debug.Log("AlgorSdk icon " + cid + " click"); }
        public void onInstall(object activity) { Debug.Log("AlgorSdk icon " + cid + " install"); }
        public void onImpression(object activity) { Debug.Log("AlgorSdk icon " + cid + " impression"); }
    }
}

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { POST }

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IGraphResult : IResult { }

    /// <summary>
    /// Every result here reports no cancel and no error, and the callbacks run inside the call. The
    /// Facebook SDK calls back after its dialog or request ends, and can report cancels and errors.
    /// </summary>
    class Result : ILoginResult, IShareResult, IGraphResult
    {
        public bool Cancelled { get { return false; } }
        public string Error { get { return null; } }
    }

    public static class FB
    {
        public static void Init()
        {
            Debug.Log("FB Init");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("FB LogInWithReadPermissions " + string.Join(",", permissions));
            callback(new Result());
        }

        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("FB ShareLink " + contentURL + " " + contentTitle + " " + contentDescription + " " + photoURL);
            callback?.Invoke(new Result());
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            Debug.Log("FB API " + method + " " + query);
            callback(new Result());
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesUserProfile
    {
        public string DisplayName { get; }
        public string PlayerId { get; }
        public string AvatarUrl { get; }

        public PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
        {
            DisplayName = displayName;
            PlayerId = playerId;
            AvatarUrl = avatarUrl;
        }
    }

    public static class PlayGamesPlatform
    {
        static bool signedIn;

        internal static void Reset()
        {
            signedIn = false;
        }

        public static void Authenticate(Action<bool> callback)
        {
            Debug.Log("PlayGames Authenticate");
            // Sign-in always succeeds here and calls back at once, unlike Play Games, where
            // sign-in can fail or be cancelled.
            signedIn = true;
            callback(true);
        }

        // Logs the call; false until signed in.
        static bool Ask(string what)
        {
            Debug.Log("PlayGames " + what + (signedIn ? "" : ": not signed in"));
            return signedIn;
        }

        public static void ShowLeaderboardUI(string leaderboardId)
        {
            // Only logs here; no leaderboard screen is shown.
            Ask("ShowLeaderboardUI " + leaderboardId);
        }

        public static void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            callback(Ask("ReportScore " + score + " " + leaderboardId));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { Failure = -1, Success = 1 }
}

namespace GooglePlayGames.Native { internal class Empty { } }
namespace GooglePlayGames.BasicApi.Nearby { internal class Empty { } }
namespace GooglePlayGames.BasicApi.Events { internal class Empty { } }
namespace GooglePlayGames.BasicApi.SavedGame { internal class Empty { } }
namespace GooglePlayGames.OurUtils { internal class Empty { } }
namespace ClockStone { internal class Empty { } }

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("GameAnalytics Initialize");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression)
        {
            Debug.Log("GameAnalytics NewProgressionEvent " + progressionStatus + " " + progression);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Debug.Log("Firebase SetAnalyticsCollectionEnabled " + enabled);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Debug.Log("Firebase LogEvent " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}

namespace UPLTV
{
    public static class UPSDK
    {
        static bool inited, interstitial, rewarded;

        internal static void Reset()
        {
            inited = interstitial = rewarded = false;
        }

        public static void InitSDK(string appKey)
        {
            Debug.Log("UPLTV InitSDK " + appKey);
            // Both ad kinds are ready as soon as InitSDK runs. The real UPLTV SDK loads ads over
            // the network, so they become ready later or not at all.
            inited = interstitial = rewarded = true;
        }

        public static void ShowBanner()
        {
            Debug.Log("UPLTV ShowBanner" + (inited ? "" : ": not initialised"));
        }

        public static bool IsInterstitialReady() { return interstitial; }
        public static void LoadInterstitial() { Load(ref interstitial, "interstitial"); }
        public static void ShowInterstitial() { Show(ref interstitial, "interstitial"); }
        public static bool IsRewardedVideoReady() { return rewarded; }
        public static void LoadRewardedVideo() { Load(ref rewarded, "rewarded video"); }
        public static void ShowRewardedVideo() { Show(ref rewarded, "rewarded video"); }

        static void Load(ref bool ready, string what)
        {
            Debug.Log("UPLTV load " + what + (inited ? "" : ": not initialised"));
            // Loading is instant in this stub: the ad is ready whenever InitSDK has run.
            ready = inited;
        }

        static void Show(ref bool ready, string what)
        {
            Debug.Log("UPLTV show " + what + (ready ? "" : ": not ready"));
            ready = false;
        }
    }
}
