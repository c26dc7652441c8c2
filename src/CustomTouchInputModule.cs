/*
 * Exposes the touch input module's cached pointer event data for the left-mouse id, or null when
 * it is absent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomTouchInputModule : TouchInputModule
{
    public PointerEventData GetPointerData()
    {
        if (m_PointerData.ContainsKey(PointerInputModule.kMouseLeftId))
        {
            return m_PointerData[PointerInputModule.kMouseLeftId];
        }

        return null;
    }
}
