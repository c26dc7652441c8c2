/*
 * Forwards pointer events from Unity's event system to the public delegate fields; a delegate left
 * null makes its event a no-op, and callers reach the component through GetEventTriggerListener.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Passes a GameObject's drag, pointer down and pointer up events to delegates.
/// </summary>
public class GUI_EventTriggrListener : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VectorDelegate OnDragDelegate;
    public VoidDelegate OnPointDownDelegate;
    public VoidDelegate OnPointUpDelegate;

    /// <summary>
    /// The listener on go, added when it has none.
    /// </summary>
    public static GUI_EventTriggrListener GetEventTriggerListener(GameObject go)
    {
        // Reuses an existing listener, so repeated calls keep one component per object and
        // delegates set earlier stay in place.
        GUI_EventTriggrListener listener = go.GetComponent<GUI_EventTriggrListener>();
        if (listener == null)
        {
            listener = go.AddComponent<GUI_EventTriggrListener>();
        }
        return listener;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (OnDragDelegate != null)
        {
            // delta is the pointer's movement since the previous drag event, in screen pixels.
            OnDragDelegate(gameObject, eventData.delta);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointDownDelegate != null)
        {
            OnPointDownDelegate(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnPointUpDelegate != null)
        {
            OnPointUpDelegate(gameObject);
        }
    }
}
