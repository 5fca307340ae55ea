using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Plain singleton: Instance stays null until CreateInstance.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        static T s_instance;

        public static T Instance
        {
            get { return s_instance; }
        }

        public static T GetInstance()
        {
            return s_instance;
        }

        public static T CreateInstance()
        {
            if (s_instance == null)
                s_instance = new T();
            return s_instance;
        }

        public static void DestroyInstance()
        {
            s_instance = null;
        }
    }

    /// <summary>
    /// Component singleton: the one that registered in Awake, else one found in the scene, else a new
    /// GameObject carrying it.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                return s_instance;
            }
        }

        protected virtual void Awake()
        {
            s_instance = this as T;
        }
    }
}
