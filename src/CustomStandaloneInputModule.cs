/*
 * Extends Unity's standalone input module to expose its cached per-pointer event data, looked up
 * by the left-mouse id or by any given id, and returns null when none is stored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomStandaloneInputModule: StandaloneInputModule
{
    public PointerEventData GetPointerData()
    {
        if (m_PointerData.ContainsKey(PointerInputModule.kMouseLeftId))
        {
            return m_PointerData[PointerInputModule.kMouseLeftId];
        }

        return null;
    }

    public PointerEventData GetPointerData(int id)
    {
        if (m_PointerData.ContainsKey(id))
        {
            return m_PointerData[id];
        }

        return null;
    }
}
