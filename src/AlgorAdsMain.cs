/*
 * Wraps the Java ad SDK, reached through AndroidJavaClass. Awake publishes the component as the
 * static instance and initialises the SDK with the Unity player's current activity, and later
 * calls pass that activity and a placement id to a static SDK method. Icon ads come back as Java
 * objects, and their getters and event calls go through the null-guarded helpers here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bridge to the Java ad SDK. Every call except the null-guarded icon getters uses algorSDK and
/// currentActivity, so Awake runs AlgorInit before them.
/// </summary>
public class AlgorAdsMain : MonoBehaviour
{
    public static AlgorAdsMain instance;
    AndroidJavaClass unityPlayer;
    AndroidJavaObject currentActivity;
    AndroidJavaObject curApplcation;

    AndroidJavaObject algorSDKInstance;
    AndroidJavaClass androidCall;
    AndroidJavaClass algorSDK;

    void Awake()
    {
        // Assigned in Awake so components that use instance from their own Start find it set.
        instance = this;
        AlgorInit();
    }

    public void AlgorInit()
    {
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The activity is read once from UnityPlayer's static field and kept, because every SDK
        // call takes it as its first argument.
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        algorSDK = new AndroidJavaClass("com.algor.sdk.AlgorSdk");

        string version = algorSDK.CallStatic<string>("GetSdkVersion");
        Debug.Log("AlgorSDK verions: " + version);
        algorSDK.CallStatic("Init", currentActivity, "YOUR_ALGOR_APP_ID", "YOUR_ALGOR_APP_KEY");
    }

    public void AlgorPrepareAD(string pid)
    {
        algorSDK.CallStatic("PrepareAD", currentActivity, pid);
    }

    public bool AlgorShowADWithStyle(string pid, int style)
    {
        // Unlike AlgorShowAD, this skips the HasPreparedAD check and passes style as an extra
        // argument to the same Java method.
        return algorSDK.CallStatic<bool>("ShowInterstitialAD", currentActivity, pid, style);
    }

    public bool AlgorShowAD(string pid)
    {
        // Returns false without calling the SDK when nothing is prepared for pid, so callers get
        // false both when no ad is ready and when the show fails.
        if (HasReadyAlgor(pid))
            return algorSDK.CallStatic<bool>("ShowInterstitialAD", currentActivity, pid);
        else
            return false;
    }

    public bool HasReadyAlgor(string pid)
    {
        return algorSDK.CallStatic<bool>("HasPreparedAD", currentActivity, pid);
    }

    /// <summary>
    /// 获取广告对象
    /// </summary>
    /// <param name="pid"></param>
    /// <returns></returns>
    public AndroidJavaObject AlgorGetPreparedIconAD(string pid)
    {
        // Returns the prepared icon ad as a Java object; the callers shown here check it for null
        // before using it.
        return algorSDK.CallStatic<AndroidJavaObject>("getPreparedIconAD", currentActivity, pid);
    }

    /// <summary>
    /// 返回Icon的Id
    /// </summary>
    /// <returns></returns>
    public string GetIconId(AndroidJavaObject jobj)
    {
        // Each getter returns string.Empty for a null ad object, so its result can go straight
        // into UI text.
        if (jobj != null)
        {
            return jobj.Call<string>("getCID");
        }
        return string.Empty;
    }

    /// <summary>
    /// 展示点击
    /// </summary>
    /// <param name="jobj"></param>
    public void CallIconClick(AndroidJavaObject jobj)
    {
        if (jobj != null)
        {
            jobj.Call("onClick", currentActivity);
        }
    }

    /// <summary>
    /// 安装点击
    /// </summary>
    /// <param name="jobj"></param>
    public void CallIconInstall(AndroidJavaObject jobj)
    {
        if (jobj != null)
        {
            jobj.Call("onInstall", currentActivity);
        }
    }

    /// <summary>
    /// 调用曝光
    /// </summary>
    /// <param name="jobj"></param>
    public void CallIconBeShow(AndroidJavaObject jobj)
    {
        if (jobj != null)
        {
            // Reports an impression; IconAdComponent calls this each time ShowIconAd obtains an ad
            // object.
            jobj.Call("onImpression", currentActivity);
        }
    }

    /// <summary>
    /// 返回Icon的视频路径
    /// </summary>
    /// <returns></returns>
    public string GetIconPath(AndroidJavaObject jobj)
    {
        if (jobj != null)
        {
            return jobj.Call<string>("getVideoLocalPath");
        }
        return string.Empty;
    }

    /// <summary>
    /// 返回Icon的Title
    /// </summary>
    /// <returns></returns>
    public string GetIconTitle(AndroidJavaObject jobj)
    {
        if (jobj != null)
        {
            return jobj.Call<string>("getTitle");
        }
        return string.Empty;
    }

    /// <summary>
    /// 返回Icon的CTA文本信息
    /// </summary>
    /// <returns></returns>
    public string GetIconCTAText(AndroidJavaObject jobj)
    {
        if (jobj != null)
        {
            return jobj.Call<string>("getCTAText");

        }
        return string.Empty;
    }
}
