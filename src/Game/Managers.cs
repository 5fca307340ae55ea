using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts milliseconds over the frames and calls each timer back when its time has passed. A timer with
/// times <= 0 repeats until the manager is destroyed.
/// </summary>
public class CTimerManager : Framework.Singleton<CTimerManager>
{
    class CTimer
    {
        public int seq;
        public int ms;
        public int times;
        public float elapsed;
        public Action<int> callback;
    }

    List<CTimer> m_timers = new List<CTimer>();
    int m_seq;

    public int AddTimer(int ms, int times, Action<int> callback)
    {
        m_timers.Add(new CTimer { seq = ++m_seq, ms = ms, times = times, callback = callback });
        return m_seq;
    }

    public void Update()
    {
        // A copy, so a callback may add timers; they count from the next frame.
        foreach (CTimer timer in m_timers.ToArray())
        {
            timer.elapsed += Time.deltaTime * 1000f;
            if (timer.elapsed < timer.ms)
                continue;
            timer.elapsed -= timer.ms;
            if (timer.times > 0 && --timer.times == 0)
                m_timers.Remove(timer);
            timer.callback(timer.seq);
        }
    }
}

/// <summary>
/// Keeps no GameObjects; its per-frame work is empty.
/// </summary>
public class CGameObjectPool : Framework.Singleton<CGameObjectPool>
{
    public void Update()
    {
    }
}

public abstract class CGameState
{
    public abstract void OnEnter();
    public virtual void OnExit()
    {
    }
}

public class CGameStateMgr : Framework.Singleton<CGameStateMgr>
{
    CGameState m_curState;

    public void GotoState<T>() where T : CGameState, new()
    {
        if (m_curState != null)
            m_curState.OnExit();
        m_curState = new T();
        m_curState.OnEnter();
    }
}

/// <summary>
/// Loads the bundle list and audio, warms the shaders, plays the BGM and opens the main menu (and the test
/// panel when the boot object asks for it).
/// </summary>
public class CLaunchState : CGameState
{
    public override void OnEnter()
    {
        AB.ABMgr.Instance.Init();
        AB.ABMgr.Instance.OnLoadConfigComplete();
        AudioMgr.Instance.PlayBGM();
        Framework.CUIManager.Instance.OpenFormImme(LorviVo.CUIID.Canvas_Main);
        if (LorviVo.GameFrameworkImpl.Instance.isShowDebugPanel)
            Framework.CUIManager.Instance.OpenFormImme(LorviVo.CUIID.Canvas_Test);
    }
}

public class EventRouter : Framework.Singleton<EventRouter>
{
}

public class BuglySdkMgr : Framework.Singleton<BuglySdkMgr>
{
}

namespace UniGameLib
{
    public class UnitySceneMgr : Framework.Singleton<UnitySceneMgr>
    {
    }
}

namespace Utility.Common
{
}

namespace LorviVo
{
    public static class CUIID
    {
        public const string Canvas_Main = "assets/bundle/prefabs/ui/canvas_main.prefab";
        public const string Canvas_Level = "assets/bundle/prefabs/ui/canvas_level.prefab";
        public const string Canvas_Play = "assets/bundle/prefabs/ui/canvas_play.prefab";
        public const string Canvas_Setting = "assets/bundle/prefabs/ui/canvas_setting.prefab";
        public const string Canvas_Guide = "assets/bundle/prefabs/ui/canvas_guide.prefab";
        public const string Canvas_Test = "assets/bundle/prefabs/ui/canvas_test.prefab";
    }
}

/// <summary>
/// Holds the Android activity that the Java calls take.
/// </summary>
public static class AndroidUtils
{
    public static AndroidJavaObject currentActivity { get; private set; }

    public static void Init()
    {
        currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }
}
