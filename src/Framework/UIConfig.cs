using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds a form's nodes by name: every descendant (inactive ones too) whose name starts with "@".
/// Where two share a name, the first in hierarchy order wins.
/// </summary>
public class UIConfig
{
    Dictionary<string, Transform> m_nodes = new Dictionary<string, Transform>();

    public void Init(Transform root)
    {
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            if (t.name.StartsWith("@"))
                m_nodes.TryAdd(t.name, t);
    }

    public Transform Get(string name)
    {
        Transform t;
        m_nodes.TryGetValue(name, out t);
        return t;
    }

    public T Get<T>(string name)
    {
        return Get(name).GetComponent<T>();
    }
}

/// <summary>
/// Finds nodes by their path under root, after an optional prefix.
/// </summary>
public class UIConfigLegacy
{
    Transform m_root;
    string m_prefix;

    public UIConfigLegacy(Transform root, string prefix = null)
    {
        m_root = root;
        m_prefix = prefix;
    }

    public GameObject Get(string path)
    {
        return m_root.Find(m_prefix + path).gameObject;
    }

    public T Get<T>(string path)
    {
        return Get(path).GetComponent<T>();
    }
}
