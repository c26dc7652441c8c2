/*
 * Calls Lua's UIManager.CloseAllTips whenever a touch begins anywhere outside a TipsPanel or a
 * PopTipsItem. Each LateUpdate checks the first touch and asks the current input module which
 * object that finger entered. Tips stay open when that object, or one of its parents, carries
 * either component.
 */
using UnityEngine;
using RalraTo;
using UnityEngine.EventSystems;

public class TipsPanel : MonoBehaviour
{

    public TipsPanel()
    {

    }

    void LateUpdate()
    {
        bool isPressed = isPointerPressed();

        GameObject clickgo = getLastPointerEnterGameObject();
        if (isPressed && clickgo != null)
        {
            TipsPanel p = clickgo.GetComponentInParent<TipsPanel>();
            if (p != null)
            {
                // GetComponentInParent also checks clickgo itself, so touching the panel or any
                // child of it keeps the tips open.
                return;
            }
            PopTipsItem item = clickgo.GetComponentInParent<PopTipsItem>();
            if (item != null)
            {
                return;
            }

            // 关闭所有
            Util.CallMethodV2("UIManager.CloseAllTips");
        }
        else if (isPressed)
        {
            // Reached when a touch begins over no UI object, which closes the tips too.
            Util.CallMethodV2("UIManager.CloseAllTips");
        }
    }

    private bool isPointerPressed()
    {
        // Only touch input counts, so mouse clicks never report true, and only the frame in which
        // touch 0 begins does.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                return true;
            }
        }
        return false;
    }
    private GameObject getLastPointerEnterGameObject()
    {
        GameObject go = null;
        if (null != EventSystem.current
            && Input.touchCount > 0)
        {


            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {

                // The cast requires the current module to be a CustomStandaloneInputModule, whose
                // pointer data is looked up by the first touch's finger id.
                CustomStandaloneInputModule currentInputModule = (CustomStandaloneInputModule)EventSystem.current.currentInputModule;
                if (null != currentInputModule)
                {
                    PointerEventData pData = currentInputModule.GetPointerData(Input.GetTouch(0).fingerId);

                    if (null != pData)
                    {
                        go = pData.pointerEnter;
                        return go;
                    }
                }

            }
        }
        return null;
    }
}
