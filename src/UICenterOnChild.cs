/*
 * Turns a ScrollRect into a pager whose pages are as wide (or tall) as the ScrollRect itself. Init
 * records, for every direct child of the content, the content position that shows it. On drag end
 * getNearPos picks the current or an adjacent page, and LateUpdate eases the content there and
 * raises onMoveFinished. Reset jumps straight to a page. After each choice the Lua callback gets
 * the page index, and SetPageActive keeps only that page and its neighbours active. Dragging or
 * scrolling stops any easing in progress.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// 主要使用等数量大小的全屏页面滚动
/// </summary>
public class UICenterOnChild : MonoBehaviour, IDragHandler, IEndDragHandler, IScrollHandler
{
    public delegate void OnMoveFinished();
    UnityEngine.UI.ScrollRect scrollRect = null;
    RectTransform rectTranContent = null;
    int iChildNum = 0;
    /// <summary>
    /// Target content position along the scroll axis, always taken from arrCenterPoint.
    /// </summary>
    float fNearPos = 0;
    /// <summary>
    /// Page size: the ScrollRect's own width or height, set by Init and used as the divisor in
    /// getNearPos.
    /// </summary>
    float fItemSpece = 1;
    /// <summary>
    /// Content position that brings each page into view, indexed like listChild.
    /// </summary>
    float[] arrCenterPoint = null;
    float fSpeed = 150;
    List<RectTransform> listChild = null;
    bool bStatrMove = false;
    bool bIsHorizontal = false;
    /// <summary>
    /// Fraction of a page the drag must exceed before the page changes.
    /// </summary>
    float fScorllRate = 0.10f;
    bool bInited = false;
    int iIndex = 0;
    /// <summary>
    /// Lua function called with the page index after Reset and after each drag end.
    /// </summary>
    LuaFunction funcCallback = null;
    /// <summary>
    /// C# delegate raised from LateUpdate each time a snap reaches its target.
    /// </summary>
    public OnMoveFinished onMoveFinished;
    void Awake()
    {
        scrollRect = GetComponent<UnityEngine.UI.ScrollRect>();
        // Without a ScrollRect, bInited stays false and LateUpdate never moves anything.
        if (null == scrollRect)
        {
            bInited = false;
            return;
        }
        Init();
    }
    public void Init()
    {
        iIndex = 0;
        // With unrestricted movement and no inertia, all settling is left to LateUpdate, so the
        // ScrollRect's own elastic return and coasting do not fight the snap.
        scrollRect.movementType = UnityEngine.UI.ScrollRect.MovementType.Unrestricted;
        scrollRect.inertia = false;
        bIsHorizontal = scrollRect.horizontal == true ? true : false;
        rectTranContent = scrollRect.content.GetComponent<RectTransform>();
        if (null != rectTranContent)
        {
            RectTransform[] arrRect = rectTranContent.GetComponentsInChildren<RectTransform>(true);
            iChildNum = 0;
            // GetComponentsInChildren returns the whole subtree, inactive objects included; only
            // direct children of the content are kept as pages, so pages hidden by SetPageActive
            // still count.
            listChild = new List<RectTransform>(Array.FindAll<RectTransform>(arrRect, it => it.parent == rectTranContent));
            iChildNum = listChild.Count;
            arrCenterPoint = new float[iChildNum];
            if (bIsHorizontal)
            {
                fItemSpece = scrollRect.GetComponent<RectTransform>().rect.width;
                float halfItemSpec = (fItemSpece) / 2;
                for (int i = 0; i < iChildNum; i++)
                {
                    // For a 500-wide view and a page at x 750, the target content x is -(750 -
                    // 250) = -500.
                    float fOffset = listChild[i].anchoredPosition.x - halfItemSpec;
                    arrCenterPoint[i] = -1 * fOffset;
                }
            }
            else
            {
                fItemSpece = scrollRect.GetComponent<RectTransform>().rect.height;
                float halfItemSpec = (fItemSpece) / 2;
                for (int i = 0; i < iChildNum; i++)
                {
                    // Pages laid out downward sit at negative y, so a page at y -750 in a 500-tall
                    // view gives -(-750 + 250) = 500.
                    float fOffset = listChild[i].anchoredPosition.y + halfItemSpec;
                    arrCenterPoint[i] = -1 * fOffset;
                }
            }
            bInited = true;
        }
    }
    public void Reset(int index)
    {
        Vector2 pos = scrollRect.content.anchoredPosition;
        // Out-of-range indexes are clamped to the first or last page; with 4 pages, Reset(9) goes
        // to page 3.
        if (index >= iChildNum)
        {
            index = iChildNum-1;
        }
        else if (index < 0)
        {
            index = 0;
        }
        float newPos = arrCenterPoint[index];
        if (bIsHorizontal)
        {
            scrollRect.content.anchoredPosition = new Vector2(newPos, pos.y);

        }
        else
        {
            scrollRect.content.anchoredPosition = new Vector2(pos.x, newPos);
        }

        fNearPos = newPos;
        // The content is already on the page, so the next LateUpdate finds it within 1 unit, ends
        // the move and raises onMoveFinished.
        bStatrMove = true;
        iIndex = index;
        if (null != funcCallback)
        {
            funcCallback.Call(iIndex);
        }
        SetPageActive(iIndex);
    }
    public void SetFuncCallback(LuaFunction func)
    {
        funcCallback = func;
    }
    void LateUpdate()
    {
        if (bStatrMove && bInited)
        {
            Vector2 newPos = rectTranContent.anchoredPosition;
            if (bIsHorizontal)
            {
                // Lerp clamps its factor to 1. With elasticity 0.1 at 60 frames per second the
                // factor is 150 × 0.1 / 60 = 0.25, so each frame closes a quarter of the remaining
                // gap.
                newPos.x = Mathf.Lerp(rectTranContent.anchoredPosition.x, fNearPos, fSpeed * scrollRect.elasticity * UnityEngine.Time.deltaTime);
                rectTranContent.anchoredPosition = newPos;
                // Within 1 unit the content is set exactly onto the target and the move ends,
                // which stops the endless ever-smaller steps that easing alone would give.
                if (Mathf.Abs(rectTranContent.anchoredPosition.x - fNearPos) < 1)
                {
                    newPos.x = fNearPos;
                    rectTranContent.anchoredPosition = newPos;
                    bStatrMove = false;
                    if (onMoveFinished != null)
                    {
                        onMoveFinished();
                    }
                }
            }
            else
            {
                newPos.y = Mathf.Lerp(rectTranContent.anchoredPosition.y, fNearPos, fSpeed * scrollRect.elasticity * UnityEngine.Time.deltaTime);
                rectTranContent.anchoredPosition = newPos;
                if (Mathf.Abs(rectTranContent.anchoredPosition.y - fNearPos) < 1)
                {
                    newPos.y = fNearPos;
                    rectTranContent.anchoredPosition = newPos;
                    bStatrMove = false;
                    if (onMoveFinished != null)
                    {
                        onMoveFinished();
                    }
                }
            }
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // getNearPos may change iIndex, so the callback and SetPageActive below see the newly
        // chosen page.
        bStatrMove = true;
        if (bIsHorizontal)
        {
            fNearPos = getNearPos(rectTranContent.anchoredPosition.x);
        }
        else
        {
            fNearPos = getNearPos(rectTranContent.anchoredPosition.y);
        }

        if (null != funcCallback)
        {
            funcCallback.Call(iIndex);
        }
        SetPageActive(iIndex);
    }
    public void SetPageActive(int index)
    {
        int nLastIndex = index -1;
        int nNextIndex = index + 1;
        int size = listChild.Count;
        // With 5 pages, index 0 keeps pages 0 and 1 active and index 4 keeps 3 and 4; a missing
        // neighbour falls back to index itself.
        if (nLastIndex < 0)
        {
            nLastIndex = index;
        }
        if (nNextIndex + 1 > size)
        {
            nNextIndex = index;
        }

        for (int i = 0; i < size; i++) 
        {
            if (i == index || i == nLastIndex || i == nNextIndex)
            {
                listChild[i].gameObject.SetActive(true);
            }
            else
            {
                listChild[i].gameObject.SetActive(false);
            }
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        // Clearing bStatrMove stops LateUpdate from pulling the content while the user drags;
        // OnEndDrag starts the move again.
        bStatrMove = false;
    }
    public void OnScroll(PointerEventData eventData)
    {
        bStatrMove = false;
    }
    float getNearPos(float pos)
    {
        float vNearPos = 0;
        // With no pages the result is 0 and iIndex is left unchanged.
        if (iChildNum > 0)
        {
            float vOffset = arrCenterPoint[iIndex] - pos;
            // A drag of 60 on a 500-wide page is 0.12, above the 0.10 threshold, so the page
            // changes; dragging left (or, on pages laid out downward, up) moves to the next page.
            bool isChageIndex = (System.Math.Abs(vOffset) / fItemSpece) > fScorllRate;
            if (isChageIndex)
            {
                if (bIsHorizontal ? vOffset < 0 : vOffset > 0)
                {
                    // The index moves by at most one page per release, however far the drag went,
                    // and stays put at the first or last page.
                    if (iIndex > 0)
                    {
                        iIndex--;
                    }
                }
                else
                {
                    if (iIndex < iChildNum - 1)
                    {
                        iIndex++;
                    }
                }
            }
            vNearPos = arrCenterPoint[iIndex];
        }
        return vNearPos;
    }
    void OnDestroy()
    {
        funcCallback = null;
    }
}
