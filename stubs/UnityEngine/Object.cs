// Stand-in for the Unity engine's objects: Object, ScriptableObject, GameObject, Component, Transform and RectTransform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { StandIn.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static Object Instantiate(Object original, Transform parent = null)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = StandIn.Copy(src, parent);
            if (original is GameObject)
                return copy;
            return copy.GetComponents<Component>()[Array.IndexOf(src.GetComponents<Component>(), original)];
        }

        public static Object FindObjectOfType(Type type)
        {
            return StandIn.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return StandIn.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool m_active = true;
        internal bool inScene;

        public GameObject(string name = "New Game Object") : this(name, typeof(Transform), !StandIn.loadingAssets) { }

        internal GameObject(string name, Type transformType, bool scene)
        {
            this.name = name;
            inScene = scene;
            AddComponent(transformType);
            if (scene)
                StandIn.roots.Add(transform);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (m_active == value)
                return;
            bool was = activeInHierarchy;
            m_active = value;
            StandIn.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (inScene && activeInHierarchy)
                StandIn.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.GetComponentInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    StandIn.Call(c, methodName, value);
        }

        /// <summary>Finds an active scene object by name, or by a path of names from a root.</summary>
        public static GameObject Find(string name)
        {
            Transform t = StandIn.FindActive(name);
            return t == null ? null : t.gameObject;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
                return default(T);
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in transform.children)
            {
                T found = child.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            foreach (Transform t in transform.SelfAndDescendants())
                if (includeInactive || t.gameObject.activeInHierarchy)
                    list.AddRange(t.GetComponents<T>());
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform m_parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }

        public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition); }
            set
            {
                if (m_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = m_parent.lossyScale;
                Vector3 p = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (m_parent != null)
                m_parent.children.Remove(this);
            else
                StandIn.roots.Remove(this);
            m_parent = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else if (gameObject.inScene)
                StandIn.roots.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            StandIn.ActiveChanged(gameObject, was);
        }

        /// <summary>Finds a descendant by a path of child names, "a/b/c".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform d in c.SelfAndDescendants())
                    yield return d;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
