/*
 * Forwards changes of the ScrollRect on the same GameObject to a Lua function, passing whether a
 * drag is in progress along with the new normalized scroll position. OnDrag and OnEndDrag keep
 * that flag, and the Lua function is disposed when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using LuaInterface;

public class ScrollViewListener : MonoBehaviour, IDragHandler, IEndDragHandler
{
    private LuaFunction luafuncOnScrollValueChange = null;
    /// <summary>
    /// Set by every drag event and cleared on drag end, so value changes from inertia after release
    /// report false.
    /// </summary>
    private bool isDraging = false;

	public ScrollViewListener()
	{
	}

    public void Init(LuaFunction onChange)
    {
        UnityEngine.UI.ScrollRect scrollrect = gameObject.GetComponent<UnityEngine.UI.ScrollRect>();
        if (scrollrect != null)
        {
            scrollrect.onValueChanged.AddListener(OnScrollValueChange);
        }

        luafuncOnScrollValueChange = onChange;
    }

    protected void OnScrollValueChange(Vector2 detail)
    {
        if (luafuncOnScrollValueChange != null)
        {
            luafuncOnScrollValueChange.Call(isDraging, detail);        
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        isDraging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDraging = false;
    }

    private void OnDestroy()
    {
        if (luafuncOnScrollValueChange != null)
        {
            luafuncOnScrollValueChange.Dispose();
            luafuncOnScrollValueChange = null;
        }
    }
}
