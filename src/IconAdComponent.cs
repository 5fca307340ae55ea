/*
 * Plays video icon ads. ChangePid starts the cycle; from then on Update checks every five seconds
 * and, when no video is preparing or playing, ShowIconAd takes the SDK's prepared ad, asks for the
 * next one, points the VideoPlayer at the ad's local video and plays it. OnPlay receives the ad
 * object once playback starts.
 */
using System;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class IconAdComponent : MonoBehaviour
{
    public bool isAutoShow;

    public VideoPlayer vp;

    float checkTime = 5;//每5秒查一次
    float curTime;

    string pid = "6";

    AndroidJavaObject sdkObj;
    bool hasNoJo;

    bool isPreparing;

    bool isStart;

    public Action<AndroidJavaObject> OnPlay;

    void Start()
    {
        vp.prepareCompleted += (_vp) =>
        {
            _vp.Play();
            isPreparing = false;
            OnPlay(sdkObj);
        };

        if (isAutoShow)
            ChangePid(pid);
    }

    public void Update()
    {
        if (!isStart)
        {
            return;
        }

        // Example: at 60 frames per second curTime passes 5 after about 300 frames, a show is
        // attempted, and counting starts again from 0.
        if (curTime >= checkTime)
        {
            if (!isPreparing&&!vp.isPlaying)
                ShowIconAd();
            curTime = 0;
        }
        else
        {
            curTime += Time.deltaTime;
        }
    }

    public void ChangePid(string _pid)
    {
        isStart = true;
        pid = _pid;
        AlgorAdsMain.instance.AlgorPrepareAD(pid);
        if (AlgorAdsMain.instance.HasReadyAlgor(pid))
        {
            ShowIconAd();
        }
    }

    public void ShowIconAd()
    {
        if (!AlgorAdsMain.instance.HasReadyAlgor(pid))
        {
            return;
        }

        sdkObj = AlgorAdsMain.instance.AlgorGetPreparedIconAD(pid);
        if (sdkObj == null) return;

        // The next ad is requested right after this one is taken, so one may already be ready at
        // the next check.
        PrepareAd(pid);
        string path = AlgorAdsMain.instance.GetIconPath(sdkObj);
        vp.url = path;
        if (vp.isPrepared)
        {
            vp.Play();
            OnPlay(sdkObj);
            isPreparing = false;
        }
        else
        {
            isPreparing = true;
            vp.Prepare();
        }

        AlgorAdsMain.instance.CallIconBeShow(sdkObj);
    }

    void PrepareAd(string _pid)
    {
        pid = _pid;
        AlgorAdsMain.instance.AlgorPrepareAD(pid);
    }
}
