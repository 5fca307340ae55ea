/*
 * Holds each form's runtime state and the base class for its scripts. Init records the form path,
 * collects every CUIComponent under the form, inactive ones included, and points each back to this
 * frame. SetHided then switches the form's GameObject and calls OnHide or OnAppear on each
 * collected component. Close passes the frame to CUIManager.Instance.Close.
 */
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// On the root of each form, beside its Canvas; reaches the form's components, inactive ones too.
    /// </summary>
    public class CUIFrame : MonoBehaviour
    {
        public string m_formPath;
        public bool m_alwaysOnTop;
        internal bool m_hideUnderForms, m_isHided, m_isClosed;
        internal CUIComponent[] m_components;

        internal void Init(string formPath)
        {
            m_formPath = formPath;
            // Components added after Init are not in this array, so they get no hide or appear
            // calls.
            m_components = GetComponentsInChildren<CUIComponent>(true);
            foreach (CUIComponent c in m_components)
                c.selfFrame = this;
        }

        internal void SetHided(bool hide)
        {
            // Repeating the current state does nothing, so the hooks run only on a real change.
            if (m_isHided == hide)
                return;
            m_isHided = hide;
            // The object is switched before the hooks run, so OnAppear sees an active hierarchy
            // and OnHide an inactive one.
            gameObject.SetActive(!hide);
            foreach (CUIComponent c in m_components)
            {
                if (hide)
                    c.OnHide();
                else
                    c.OnAppear();
            }
        }

        public void Close()
        {
            CUIManager.Instance.Close(this);
        }

        public bool IsHided()
        {
            return m_isHided;
        }

        public bool IsClosed()
        {
            return m_isClosed;
        }

        public int GetSortingOrder()
        {
            // Needs a Canvas on the same object; without one, GetComponent gives nothing and
            // reading sortingOrder throws.
            return GetComponent<Canvas>().sortingOrder;
        }
    }

    /// <summary>
    /// Base of a form's scripts; CUIManager calls the On* methods and CustomUpdate every frame.
    /// </summary>
    public class CUIComponent : MonoBehaviour
    {
        public UIConfig uiConfig;
        public CUIFrame selfFrame;

        protected virtual void Awake()
        {
            // Each component builds its own UIConfig from its transform. A subclass that overrides
            // Awake must call base.Awake to get it.
            uiConfig = new UIConfig();
            uiConfig.Init(transform);
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnOpen()
        {
        }

        public virtual void OnAppear()
        {
        }

        public virtual void OnHide()
        {
        }

        public virtual void OnClose()
        {
        }

        public virtual void CustomUpdate()
        {
        }
    }
}
