/*
 * A MonoBehaviour singleton: the first read of Instance creates a new GameObject carrying T if no
 * instance exists yet, and Awake adopts a scene instance found by FindObjectOfType when none is
 * stored.
 */
using UnityEngine;

public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour {
    private static T _instance;
    private static GameObject _instacneGameObject;
    private static readonly object syslock = new object();

    public static T Instance {
        get {
            // The lock is taken only when no instance exists, and the second null check inside it
            // keeps two threads from both creating one.
            if (SingletonMono<T>._instance == null) {
                lock (syslock) {
                    if (SingletonMono<T>._instance == null) {
                        SingletonMono<T>._instacneGameObject = new GameObject("Singleton of " + typeof(T).Name);
                        SingletonMono<T>._instance = SingletonMono<T>._instacneGameObject.AddComponent(typeof(T)) as T;
                    }
                }
            }

            return SingletonMono<T>._instance;
        }
    }

    void Awake() {
        if (SingletonMono<T>._instance == null) {
            SingletonMono<T>._instance = MonoBehaviour.FindObjectOfType(typeof(T)) as T;
        }
    }
}
