using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Passes the pointer down and up on its object to the handlers, with itself as the sender.
/// </summary>
public class UGUIEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public delegate void PointerHandler(PointerEventData ped, UGUIEvent sender);

    public event PointerHandler onPointerDown;
    public event PointerHandler onPointerUp;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null)
        {
            onPointerDown(eventData, this);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
        {
            onPointerUp(eventData, this);
        }
    }
}
