using System;
using System.Collections.Generic;
using AB;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Keeps the stack of open forms: loads them from their bundle prefab, sorts them by stack index, hides
    /// the forms under one opened with hideUnderForms, and destroys closed forms in LateUpdate.
    /// </summary>
    public class CUIManager : Singleton<CUIManager>
    {
        List<CUIFrame> m_forms = new List<CUIFrame>();
        List<CUIFrame> m_closed = new List<CUIFrame>();
        GameObject m_root;
        public Camera uiCamera;

        public CUIManager()
        {
            m_root = new GameObject("UIRoot");
            uiCamera = new GameObject("UICamera").AddComponent<Camera>();
            uiCamera.transform.SetParent(m_root.transform, false);
        }

        public CUIFrame OpenFormSync(string formPath, bool hideUnderForms, bool isSingleton, Action<CUIFrame> onOpened = null, bool closeUnderForms = false)
        {
            CUIFrame frame = OpenFormImme(formPath, hideUnderForms, isSingleton, closeUnderForms);
            if (onOpened != null)
                onOpened(frame);
            return frame;
        }

        public CUIFrame OpenFormImme(string formPath, bool hideUnderForms = false, bool isSingleton = true, bool closeUnderForms = false)
        {
            CUIFrame frame = isSingleton ? GetForm(formPath) : null;
            // Bottom first, so no form beneath is shown again just before it is closed.
            if (closeUnderForms)
                foreach (CUIFrame f in m_forms.ToArray())
                    if (f != frame)
                        Close(f);
            if (frame != null)
            {
                m_forms.Remove(frame);
                m_forms.Add(frame);
                frame.m_hideUnderForms = hideUnderForms;
                Refresh();
                return frame;
            }
            GameObject prefab = ABMgr.Instance.LoadImme(enResTag.ui, enResType.PREFAB, formPath).resPrefab;
            frame = UnityEngine.Object.Instantiate(prefab, m_root.transform).GetComponent<CUIFrame>();
            frame.Init(formPath);
            frame.GetComponent<Canvas>().worldCamera = uiCamera;
            frame.m_hideUnderForms = hideUnderForms;
            // On the stack before OnOpen, so forms that OnOpen opens go above it.
            m_forms.Add(frame);
            Refresh();
            foreach (CUIComponent c in frame.m_components)
                c.OnOpen();
            return frame;
        }

        public void CloseForm(string formPath)
        {
            CUIFrame frame = GetForm(formPath);
            if (frame != null)
                Close(frame);
        }

        internal void Close(CUIFrame frame)
        {
            if (frame.m_isClosed)
                return;
            frame.m_isClosed = true;
            foreach (CUIComponent c in frame.m_components)
                c.OnClose();
            m_forms.Remove(frame);
            Singleton<CUIEventManager>.Instance.DispatchUIEvent(enUIEventID.CloseForm, new CUIEvent { m_srcFormScript = frame });
            Refresh();
            // Gone from view at once; destroyed in LateUpdate.
            frame.gameObject.SetActive(false);
            m_closed.Add(frame);
        }

        public CUIFrame GetForm(string formPath)
        {
            return m_forms.FindLast(f => f.m_formPath == formPath);
        }

        /// <summary>
        /// Sorting order is the stack index * 10 (+1000 when always on top). From the top down, once a form
        /// opened with hideUnderForms is passed, the forms below are hidden, except those always on top.
        /// </summary>
        void Refresh()
        {
            CUIFrame[] forms = m_forms.ToArray();
            bool hide = false;
            for (int i = forms.Length - 1; i >= 0; i--)
            {
                CUIFrame f = forms[i];
                f.GetComponent<Canvas>().sortingOrder = i * 10 + (f.m_alwaysOnTop ? 1000 : 0);
                if (!f.m_isClosed)
                    f.SetHided(hide && !f.m_alwaysOnTop);
                hide |= f.m_hideUnderForms;
            }
        }

        public void Update()
        {
            foreach (CUIFrame f in m_forms.ToArray())
                if (!f.m_isClosed)
                    foreach (CUIComponent c in f.m_components)
                        c.CustomUpdate();
        }

        public void LateUpdate()
        {
            foreach (CUIFrame f in m_closed)
                UnityEngine.Object.Destroy(f.gameObject);
            m_closed.Clear();
        }
    }

    public enum enUIEventID
    {
        CloseForm,
    }

    public class CUIEvent
    {
        public CUIFrame m_srcFormScript;
    }

    public class CUIEventManager : Singleton<CUIEventManager>
    {
        Dictionary<enUIEventID, Action<CUIEvent>> m_handlers = new Dictionary<enUIEventID, Action<CUIEvent>>();

        public void AddUIEventListener(enUIEventID id, Action<CUIEvent> handler)
        {
            Action<CUIEvent> cur;
            m_handlers.TryGetValue(id, out cur);
            m_handlers[id] = cur + handler;
        }

        public void RemoveUIEventListener(enUIEventID id, Action<CUIEvent> handler)
        {
            Action<CUIEvent> cur;
            if (m_handlers.TryGetValue(id, out cur))
                m_handlers[id] = cur - handler;
        }

        public void DispatchUIEvent(enUIEventID id, CUIEvent uiEvent)
        {
            Action<CUIEvent> cur;
            if (m_handlers.TryGetValue(id, out cur) && cur != null)
                cur(uiEvent);
        }
    }
}
