/*
 * Wraps a Java-side ad library reached through Unity's Android bridge. Init gets the current Unity
 * activity, starts the library, asks it to prepare ads for id "5" and then sets m_init. Until that
 * flag is set, the show and readiness calls return false. Icon ad objects from
 * AlgorGetPreparedIconAD are passed back into the helper methods, which forward to that Java
 * object and give empty strings or do nothing on null.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlgorSDK
{
    /// <summary>
    /// Set only after Init has started the library and requested preparation; gates the show and
    /// readiness methods.
    /// </summary>
    private bool m_init = false;

    AndroidJavaClass unityPlayer;
    AndroidJavaObject currentActivity;
    AndroidJavaObject curApplcation;
    AndroidJavaObject algorSDKInstance;
    AndroidJavaClass androidCall;
    AndroidJavaClass algorSDK;

    public AlgorSDK()
    {

    }

    public void Init()
    {
        // Repeated Init calls stop here, so the Java Init and PrepareAD run once per instance.
        if(m_init)
        {
            return;
        }

        AlgorInit();
        AlgorPrepareAD("5");

        m_init = true;
    }

    public void AlgorInit()
    {
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // This activity is the first argument of every Java call below, so AlgorInit must run
        // before them.
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        algorSDK = new AndroidJavaClass("com.algor.sdk.AlgorSdk");
        string result = algorSDK.CallStatic<string>("GetSdkVersion");
        Debug.Log("AlgorSDK verions: " + result);
        algorSDK.CallStatic("Init", new object[]{ currentActivity, "YOUR_ALGOR_APP_ID", "YOUR_ALGOR_APP_KEY" });
    }

    public void AlgorPrepareAD(string pid)
    {
        algorSDK.CallStatic("PrepareAD", new object[] { currentActivity, pid});
    }

    public bool AlgorShowADWithStyle(string pid, int style)
    {
        if(!m_init)
        {
            return false;
        }

        // Sends style as a third argument and does not check HasReadyAlgor first.
        return algorSDK.CallStatic<bool>("ShowInterstitialAD", new object[]{currentActivity, pid, style});
    }

    public bool AlgorShowAD(string pid)
    {
        if (!m_init)
        {
            return false;
        }

        // Shows only when the Java side reports the ad as prepared; otherwise returns false.
        if (HasReadyAlgor(pid))
        {
            return algorSDK.CallStatic<bool>("ShowInterstitialAD", new object[] { currentActivity, pid });
        }

        return false;
    }

    public bool HasReadyAlgor(string pid)
    {
        if(!m_init || algorSDK == null)
        {
            return false;
        }

        return algorSDK.CallStatic<bool>("HasPreparedAD", new object[] { currentActivity, pid });
    }

    public AndroidJavaObject AlgorGetPreparedIconAD(string pid)
    {
        // The returned Java object is what the icon helper methods below take.
        return algorSDK.CallStatic<AndroidJavaObject>("getPreparedIconAD", new object[] { currentActivity, pid });
    }

    public string GetIconId(AndroidJavaObject jobj)
    {
        // A null object gives an empty string instead of a failed call, as in the other getters.
        if (jobj != null)
            return jobj.Call<string>("getCID");
        return string.Empty;
    }

    public void CallIconClick(AndroidJavaObject jobj)
    {
        if (jobj != null)
            jobj.Call("onClick", currentActivity);
    }

    public void CallIconInstall(AndroidJavaObject jobj)
    {
        if (jobj != null)
            jobj.Call("onInstall", currentActivity);
    }

    public void CallIconBeShow(AndroidJavaObject jobj)
    {
        if (jobj != null)
            jobj.Call("onImpression", currentActivity);
    }

    public string GetIconPath(AndroidJavaObject jobj)
    {
        if (jobj != null)
            return jobj.Call<string>("getVideoLocalPath");
        return string.Empty;
    }

    public string GetIconTitle(AndroidJavaObject jobj)
    {
        if (jobj != null)
            return jobj.Call<string>("getTitle");
        return string.Empty;
    }

    public string GetIconCTAText(AndroidJavaObject jobj)
    {
        if (jobj != null)
            return jobj.Call<string>("getCTAText");
        return string.Empty;
    }

    #region Algor Ad

    public void ShowNormalAds()
    {
        // Returns silently when no ad is ready, so the caller gets no result.
        if (!HasReadyAlgor("5"))
        {
            return;
        }

        AlgorShowAD("5");
    }

    public void ShowStyleAds()
    {
        if (!HasReadyAlgor("5"))
        {
            return;
        }

        AlgorShowADWithStyle("5", 1);
    }
    #endregion

}
