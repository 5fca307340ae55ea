/*
 * Entry-point subclass of Framework.GameFramework that ties the game's singleton managers to the
 * framework's lifecycle hooks. Init publishes the static instance before base initialization.
 * PrepareGameSystem creates the managers, marks the system prepared and enters CLaunchState. Each
 * frame the update hooks forward ticks to the UI, timer and pool managers, and on quit TearDown
 * destroys the managers.
 */
using UnityEngine;

namespace LorviVo
{
    //---------------------------程序入口----------------------------
    public class GameFrameworkImpl : Framework.GameFramework
    {
        public readonly bool debugForwardToUnity;
        public bool isShowDebugPanel;
        public GameFrameworkImpl()
        {
        }

        public static GameFrameworkImpl Instance { get; private set; }

        /// <summary>
        /// Returns the same value as Instance, which stays null until Init has run.
        /// </summary>
        public static GameFrameworkImpl getInstance()
        {
            return Instance;
        }

        protected override void Init()
        {
            // Assigned before base.Init so that code reached from base.Init can already find this
            // object through Instance.
            Instance = this;
            base.Init();
        }

        protected override void PrepareGameSystem()
        {
            // 游戏系统初始化
            Initialize();
            // Must come after Initialize, because SetSystemPreparedDone asks CGameStateMgr for its
            // instance, which Initialize creates.
            SetSystemPreparedDone();
        }

        protected override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
            TearDown();
        }

        public void SetSystemPreparedDone()
        {
            // Sets the base class's prepared flag before the first state is entered.
            m_isSystemPrepared = true;

            // 游戏开始状态
            CGameStateMgr.GetInstance().GotoState<CLaunchState>();
        }

        protected override void OnUpdate()
        {
            // Base update runs first, then the managers in a fixed order: UI, timers, object pool.
            base.OnUpdate();

            // 各管理器的Update方法
            Framework.CUIManager.Instance.Update();
            CTimerManager.Instance.Update();
            CGameObjectPool.Instance.Update();
        }

        protected override void OnLateUpdate()
        {
            base.OnLateUpdate();

            //  各管理器的LateUpdate方法
            Framework.CUIManager.Instance.LateUpdate();
        }

        /// <summary>
        /// Every singleton is created here, so this must run before any of them is used, including
        /// the state change in SetSystemPreparedDone.
        /// </summary>
        public void Initialize()
        {
            BuglySdkMgr.CreateInstance();
            EventRouter.CreateInstance();
            CTimerManager.CreateInstance();
            AB.CAtlasMgr.CreateInstance();
            Framework.CUIEventManager.CreateInstance();
            Framework.CUIManager.CreateInstance();
            CGameStateMgr.CreateInstance();
            CGameObjectPool.CreateInstance();
            UniGameLib.UnitySceneMgr.CreateInstance();

            GameData.CreateInstance();
            CPlayerData.CreateInstance();
            AudioMgr.CreateInstance();

            SdkMgr.CreateInstance();

            AndroidUtils.Init();
        }

        /// <summary>
        /// Runs after base.OnApplicationQuit, so the base quit handling still sees live managers.
        /// </summary>
        public void TearDown()
        {
            EventRouter.DestroyInstance();
            CTimerManager.DestroyInstance();
            AB.CAtlasMgr.DestroyInstance();
            CGameStateMgr.DestroyInstance();
            Framework.CUIManager.DestroyInstance();
            Framework.CUIEventManager.DestroyInstance();
            CGameObjectPool.DestroyInstance();
            UniGameLib.UnitySceneMgr.DestroyInstance();
            

            GameData.DestroyInstance();
            CPlayerData.DestroyInstance();
            BuglySdkMgr.DestroyInstance();
            SdkMgr.DestroyInstance();
            AudioMgr.DestroyInstance();
        }
    }
}
