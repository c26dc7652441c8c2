/*
 * Closes the medicine selection interface when a touch begins outside it. Each LateUpdate checks
 * whether the first touch has just begun. If so, it asks the custom input module for the object
 * under that finger and, unless that object lies within a UISelectMedicine hierarchy, sends the
 * CLOSE_SELECT_MEDICINE message to the InterfaceManager. A begun touch with nothing under it also
 * closes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using RalraTo;
using RalraTo.Manager;

public class UISelectMedicine : MonoBehaviour {

    /// <summary>
    /// Built once in Awake and reused for every send.
    /// </summary>
    private Message messageCloseSelectMedicine = null;

    void Awake()
    {
        messageCloseSelectMedicine = new Message(InterfaceMessageName.CLOSE_SELECT_MEDICINE);
    }

    void LateUpdate()
    {
        bool isPointerPressed = this.isPointerPressed();
        GameObject last = this.getLastPointerEnterGameObject();
        if ( isPointerPressed && last != null)
        {
            // GetComponentInParent also checks the object itself, so a touch on any part of the
            // selection leaves it open.
            UISelectMedicine attackItemButton = last.GetComponentInParent(typeof(UISelectMedicine)) as UISelectMedicine;
            if (!attackItemButton)
            {
                AppFacade.Instance.GetManager<InterfaceManager>(ManagerName.Interface).OnMessage(messageCloseSelectMedicine);
            }
        }
        else if (isPointerPressed)
        {
            AppFacade.Instance.GetManager<InterfaceManager>(ManagerName.Interface).OnMessage(messageCloseSelectMedicine);
        }
    }

    /// <summary>
    /// Only touch 0 in its Began phase counts; mouse clicks are not checked.
    /// </summary>
    private bool isPointerPressed()
    {
        if( Input.touchCount > 0 )
        {
            if( Input.GetTouch(0).phase == TouchPhase.Began )
            {
                return true;
            }
        }
        return false;
    }

    private GameObject getLastPointerEnterGameObject() 
    {
        GameObject result = null;

        if( null != EventSystem.current )
        {
            if( Input.touchCount > 0 )
            {
                if( Input.GetTouch(0).phase == TouchPhase.Began )
                {
                    CustomStandaloneInputModule inputModule = (CustomStandaloneInputModule)EventSystem.current.currentInputModule;
                    if( null != inputModule )
                    {
                        // Pointer data is looked up by the fingerId of touch 0, and pointerEnter
                        // is the object that touch is over.
                        PointerEventData pointerData = inputModule.GetPointerData(Input.GetTouch(0).fingerId);
                        if (pointerData != null)
                        {
                            result = pointerData.pointerEnter;
                            return result;
                        }
                    }
                }
            }
        }
        return null;
    }

}
