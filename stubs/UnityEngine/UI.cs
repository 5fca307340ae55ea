// Stand-in for Unity's UI: UnityEvent, pointer events, Graphic and its mesh (VertexHelper, rebuilt once a frame),
// Image, RawImage, Text, Button, Toggle, Canvas and Camera; StandIn sends the host's taps and prints the active UI.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        Material m_Material;
        /// <summary>
        /// Setting the color here leaves the mesh as it is. Unity's Graphic also marks its vertices
        /// dirty when the color changes.
        /// </summary>
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }

        bool m_VertsDirty;
        internal VertexHelper mesh;
        public virtual void SetVerticesDirty() { m_VertsDirty = true; }
        /// <summary>
        /// Builds nothing in this stub. Unity's Graphic fills a quad covering its rect.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) { }

        /// <summary>Unity's canvas update: a dirty graphic builds its mesh again.</summary>
        internal void Rebuild()
        {
            if (!m_VertsDirty)
                return;
            m_VertsDirty = false;
            mesh = new VertexHelper();
            OnPopulateMesh(mesh);
        }
    }

    /// <summary>A graphic's mesh: it keeps the vertex positions; nothing is drawn.</summary>
    public class VertexHelper
    {
        internal List<Vector3> positions = new List<Vector3>();
        public int currentVertCount { get { return positions.Count; } }
        public void Clear() { positions.Clear(); }
        /// <summary>
        /// Keeps only the position and drops the color and uv, which Unity's VertexHelper stores
        /// with the vertex; AddTriangle below likewise keeps no indices.
        /// </summary>
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { positions.Add(position); }
        public void AddTriangle(int idx0, int idx1, int idx2) { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// Does nothing here. Unity resizes the rect to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy)
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn = true;
        ToggleEvent m_OnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } }

        /// <summary>onValueChanged fires only when the value changes.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy)
                isOn = !isOn;
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public Camera worldCamera;
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        /// <summary>
        /// Does nothing in this stub, so targetTexture is never drawn into. Unity renders the
        /// camera when this is called.
        /// </summary>
        public void Render() { }
    }

    public static partial class StandIn
    {
        /// <summary>Before the frame ends, each dirty graphic that is active and enabled builds its mesh.</summary>
        internal static void RebuildGraphics()
        {
            foreach (Graphic g in AllObjects().Where(x => x.activeInHierarchy).SelectMany(x => x.GetComponents<Graphic>()).ToList())
                if (g.enabled)
                    g.Rebuild();
        }

        /// <summary>The vertex positions of the graphic's mesh at the last rebuild.</summary>
        public static List<Vector3> Mesh(Graphic graphic)
        {
            return graphic.mesh == null ? new List<Vector3>() : graphic.mesh.positions;
        }

        /// <summary>Pointer down on the object, as a finger touching it: the nearest handler up the hierarchy gets it.</summary>
        public static void Press(GameObject target) { Send<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e)); }
        public static void Release(GameObject target) { Send<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e)); }

        /// <summary>Pointer down, up and click, as a tap.</summary>
        public static void Tap(GameObject target)
        {
            Press(target);
            Release(target);
            Send<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e));
        }

        static void Send<T>(GameObject target, Action<T, PointerEventData> call) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] handlers = t.GetComponents<T>().Where(h => ((Behaviour)(object)h).enabled).ToArray();
                if (handlers.Length == 0)
                    continue;
                PointerEventData e = new PointerEventData();
                foreach (T h in handlers)
                {
                    try
                    {
                        call(h, e);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
                return;
            }
        }

        /// <summary>Each active UI object's path, with its text, toggle state and sprite.</summary>
        public static List<string> Describe()
        {
            List<string> lines = new List<string>();
            foreach (GameObject g in AllObjects().Where(x => x.activeInHierarchy))
            {
                string line = "";
                Text text = g.GetComponent<Text>();
                if (text != null)
                    line += " text=\"" + text.text + "\"";
                Toggle toggle = g.GetComponent<Toggle>();
                if (toggle != null)
                    line += " isOn=" + toggle.isOn;
                Image image = g.GetComponent<Image>();
                if (image != null && image.sprite != null)
                    line += " sprite=" + image.sprite.name;
                if (g.GetComponent<Button>() != null)
                    line += " [button]";
                if (line.Length > 0)
                    lines.Add(Path(g.transform) + line);
            }
            return lines;
        }
    }
}
