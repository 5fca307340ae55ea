/*
 * Base for the game's boot singleton: Awake runs Init, which adds the ABMgrImpl component and then
 * calls PrepareGameSystem. Update and LateUpdate forward to OnUpdate and OnLateUpdate only while
 * m_isSystemPrepared is true. Nothing here sets that flag, so a subclass must set it once its
 * systems are ready.
 */
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Boot object: adds the bundle manager, prepares the game systems, then drives their per-frame work.
    /// </summary>
    public class GameFramework : MonoSingleton<GameFramework>
    {
        protected bool m_isSystemPrepared;

        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        protected virtual void Init()
        {
            gameObject.AddComponent<ABMgrImpl>();
            PrepareGameSystem();
        }

        protected virtual void PrepareGameSystem()
        {
        }

        void Update()
        {
            if (m_isSystemPrepared)
                OnUpdate();
        }

        void LateUpdate()
        {
            if (m_isSystemPrepared)
                OnLateUpdate();
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnLateUpdate()
        {
        }

        protected virtual void OnApplicationQuit()
        {
        }
    }
}
