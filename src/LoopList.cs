/*
 * Shows a long data list in a one-axis ScrollRect using only about one page of recycled views
 * under this object's layout group. Init checks the setup and clones the prefab enough times to
 * cover the viewport plus one. It then finds the first view that overlaps the viewport and fills
 * every view through a Lua callback with consecutive data indices. Each frame, Update follows that
 * view. When it leaves the viewport, views above it go to the bottom with later indices; when room
 * opens above it, a view comes up from the bottom with an earlier index. Each move offsets this
 * transform and re-fits the parent's pivot, and Reset changes the data count.
 */
using UnityEngine;
using LuaInterface;
using UnityEngine.UI;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class LoopList : MonoBehaviour {
    /// <summary>
    /// Template cloned for each view; Reset clones it again when it adds views.
    /// </summary>
    private GameObject itemPrefab = null;
    /// <summary>
    /// Number of data entries the list scrolls through; views show indices 0 to mockCount-1.
    /// </summary>
    private int mockCount = -1;
    /// <summary>
    /// Views needed to cover the viewport along the scroll axis, plus one. Init fixes this value,
    /// and Reset never grows the pool past it.
    /// </summary>
    private int canFillOnePageCount;
    /// <summary>
    /// Number of views created for the list; Init and Reset set it to the smaller of
    /// canFillOnePageCount and the data count.
    /// </summary>
    private int initialCount = -1;
    /// <summary>
    /// Lua function called with the view, its data index and the table stored for that view.
    /// </summary>
    private LuaFunction updateItemDataCallback = null;

    private bool inited = false;
    /// <summary>
    /// View treated as the first visible one. Update moves it as the list scrolls, and all index
    /// arithmetic counts active views before and after it.
    /// </summary>
    private GameObject firstCanViewGo = null;
    private RectTransform firstCanViewRect = null;
    /// <summary>
    /// Data index shown by firstCanViewGo; the indices of other views are derived from it by
    /// counting active siblings.
    /// </summary>
    private int firstCanViewGoMockIndex = 0;
    /// <summary>
    /// Spacing of the matching layout group, added to an item's size whenever a view moves between
    /// the ends.
    /// </summary>
    private float itemGoSpace = 0;
    private ScrollRect scrollRect = null;
    private RectTransform scrollRectTrans = null;
    /// <summary>
    /// Reused buffer for the viewport's world corners.
    /// </summary>
    private Vector3[] viewPortCorners = new Vector3[4];

    private string prefabTempNumGoPath = "text_name";
    /// <summary>
    /// Child path whose Text shows the data index of a view.
    /// </summary>
    private string prefabRepreNumGoPath = "represent_number";
    private string prefabFirstItemFlag = "firstItemFlag";

    private int firstItemIndex = 0;
    /// <summary>
    /// Table last returned by the Lua callback for each view, handed back on that view's next fill;
    /// Reset removes the entry when it destroys the view.
    /// </summary>
    private Dictionary<GameObject,LuaTable> goExtraLuaData = new Dictionary<GameObject, LuaTable>();

    /*
     * 如果是普通文字节点（text）
     */
    private void findChildAndSetText(GameObject go, string childPath, string txt)
    {
        // Does nothing when the view, the child at childPath or its Text component is missing.
        if(null != go){
            Transform childTrans = go.transform.Find(childPath);
            if(null != childTrans)
            {
                Text childTxt = childTrans.GetComponent<Text>();
                if (null != childTxt) {
                    childTxt.text = txt;
                }
            }
        }
    }

    /// <summary>
    /// Validates the hierarchy before Init builds anything. The ScrollRect must be in a parent,
    /// scroll along exactly one axis, have a layout group on this object that matches that axis,
    /// and have a viewport. Each failure logs and returns false, and Init then stops with inited
    /// still false.
    /// </summary>
    private bool checkComponent()
    {
        scrollRect = GetComponentInParent<ScrollRect>();
        if(null == scrollRect)
        {
            Debug.LogError("LoopList没有在父层级中找到ScrollRect！");
            return false;
        }

        scrollRectTrans = scrollRect.GetComponent<RectTransform>();
        // True when exactly one of horizontal and vertical is set; both or neither go to the else
        // branch and fail.
        if(scrollRect.horizontal && !scrollRect.vertical || scrollRect.vertical && !scrollRect.horizontal)
        {            
            HorizontalLayoutGroup hlg = GetComponent<HorizontalLayoutGroup>();
            VerticalLayoutGroup vlg = GetComponent<VerticalLayoutGroup>();
            if (scrollRect.horizontal)
            {
                if (null != hlg)
                {
                    itemGoSpace = hlg.spacing;
                }
                else
                {
                    Debug.LogError("LoopList中ScrollRect水平滚动，但没有HorizontalLayoutGroup!");
                    return false;
                }
            }

            if (scrollRect.vertical)
            {
                if(null != vlg)
                {
                    itemGoSpace = vlg.spacing;
                }
                else
                {
                    Debug.LogError("LoopList中ScrollRect垂直滚动，但没有VerticalLayoutGroup!");
                    return false;
                }
            }            
        }
        else
        {
            Debug.LogError("LoopList只支持ScrollRect，横向滚动或纵向滚动！");
            return false;
        }

        // The viewport's world corners drive every visibility test, so a viewport is required.
        if(null == scrollRect.viewport)
        {
            Debug.LogError("LoopList中ScrollRect没有指定viewPort");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 被lua调用。完成itemGo生成和绑定！
    /// </summary>
    public void Init(GameObject itemPrefab, int mockCount, LuaFunction updateItemDataCallback)
    {
        // A second Init only changes the data count; the prefab and callback passed here are
        // ignored.
        if(inited)
        {
            Reset(mockCount);
            return;
        }
        if(!checkComponent())
        {
            return;
        }        

        this.itemPrefab = itemPrefab;
        this.mockCount = mockCount;
        this.updateItemDataCallback = updateItemDataCallback;
        
        // Viewport corners are taken once here and reused by the visibility scan below.
        scrollRect.viewport.GetWorldCorners(viewPortCorners);
        if( null != itemPrefab)
        {
            float viewPortSizeByAxis = 0;
            float itemPrefabSizeByAxis = 0;
            RectTransform itemPrefabRectTrans = itemPrefab.GetComponent<RectTransform>();
            RectTransform viewPortRectTrans = scrollRect.viewport.GetComponent<RectTransform>();
            if(scrollRect.horizontal)
            {
                viewPortSizeByAxis = viewPortRectTrans.rect.width;
                itemPrefabSizeByAxis = itemPrefabRectTrans.rect.width;
            }
            if(scrollRect.vertical)
            {
				
                viewPortSizeByAxis = viewPortRectTrans.rect.height;
                itemPrefabSizeByAxis = itemPrefabRectTrans.rect.height;
            }
				
            // One more view than fits exactly, so a partly scrolled page still has a view at each
            // end. Example: viewport 600 high and item 100 high give Ceil(6) + 1 = 7.
            initialCount = (int)Mathf.Ceil( viewPortSizeByAxis / itemPrefabSizeByAxis ) + 1;
            
            canFillOnePageCount = initialCount;
            // With fewer entries, only mockCount views are made, for example 3 for mockCount 3.
            // canFillOnePageCount stays at 7, so Reset can add views later.
            if (initialCount > mockCount) {
                initialCount = mockCount;
            }
			
            for (int i = 0; i < initialCount; ++i) {
                GameObject go = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
                if (null != go) {
                    // false keeps the clone's local position, rotation and scale under the new
                    // parent.
                    go.transform.SetParent(transform, false);
                }
            }

            if (initialCount > 0) {
                // Rebuilds the layout with the new views and re-fits the wrapper, so the corner
                // tests below see final positions.
                updateContentPivotWhileKeepContentWrapperWorldPos();
            }
        }
        else {
            Debug.LogError("LoopList, 没有itemPrefab！");        
        }        

        Vector3[] childCorners = new Vector3[4];
        int activeChildIndex = 0;
        // If no view overlaps the viewport, firstCanViewGo stays null: updateAllItemData then
        // fills nothing and Update does nothing.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (null != t && t.gameObject.activeInHierarchy)
            {                
                // The first active child that overlaps the viewport is the first visible one; its
                // index counts the active children before it.
                t.GetComponent<RectTransform>().GetWorldCorners(childCorners);
                bool result = UIExHelper.isCornersAOverlapCornersB(childCorners, viewPortCorners);
                if (result && null == firstCanViewGo)
                {
                    setFirstCanViewGo(t.gameObject, activeChildIndex);                    
                }
                activeChildIndex++;
            }
        }

        // Fills the active views with 0, 1, 2 and so on from the top, since the tracked view's
        // index equals the number of active views above it.
        updateAllItemData();

        // Reached only after checkComponent passes; until then Update returns at once and Reset
        // only logs.
        inited = true;
    }

    /*
     * 设置全局变量的 firstCanViewGo
     */
    private void setFirstCanViewGo(GameObject go, int mockIndex)
    {
        // A null view is only logged; the previous tracked view and its index stay.
        if(null != go)
        {
            firstCanViewGo = go;
            firstCanViewRect = go.GetComponent<RectTransform>();
            firstCanViewGoMockIndex = mockIndex;
        }
        else
        {
            Debug.LogError("LoopList.setFirstCanViewGo go == null !!!");
        }
    }

    /// <summary>
    /// Changes the data count after Init. It first resizes the view pool, then shifts data indices
    /// so that no view shows an index at or past newMockCount, and then refills every view. Before
    /// Init it only logs.
    /// </summary>
    public void Reset(int newMockCount)
    {        
        if(inited)
        {
            #region 判断新的mock数量，并生成(如有必要)子条目。
            // Grows the pool only while it is below a page's worth. Example: with
            // canFillOnePageCount 7 and initialCount 3, newMockCount 10 adds 4 views and
            // newMockCount 5 adds 2.
            if (newMockCount > initialCount && initialCount < canFillOnePageCount) {	//原有子物体不足
                int countNeedPrepare = 0;
                if (newMockCount >= canFillOnePageCount) {
                    countNeedPrepare = canFillOnePageCount - initialCount;
                }
                else {
                    countNeedPrepare = newMockCount - initialCount;
                }
                for( int i = 0; i < countNeedPrepare; i++){
                    GameObject go = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
                    if (null != go) {
                        go.transform.SetParent(transform, false);
                    }
                }
                initialCount += countNeedPrepare;
                updateContentPivotWhileKeepContentWrapperWorldPos();
            }
            else if (newMockCount < initialCount) {
                // Fewer items than views: the surplus views go, and the rest show the items from
                // index 0 again.
                for (int i = newMockCount; i < initialCount; i++) {
                    // Deactivated first because Object.Destroy waits until the end of the frame.
                    // getLastActiveChild skips the inactive view, so the next pass takes the view
                    // before it.
                    Transform last = getLastActiveChild();
                    last.gameObject.SetActive(false);
                    goExtraLuaData.Remove(last.gameObject);
                    Object.Destroy(last.gameObject);
                }
                initialCount = newMockCount;
                firstCanViewGo = null;
                if (initialCount > 0) {
                    updateContentPivotWhileKeepContentWrapperWorldPos();
                }
            }            
            // A list without a tracked view (empty until now, or cut down) starts at its first view
            // with index 0; with no view at all only the count changes.
            if (null == firstCanViewGo) {
                Transform first = getFirstActiveChild();
                if (null == first) {
                    mockCount = newMockCount;
                    return;
                }
                setFirstCanViewGo(first.gameObject, 0);
            }
            #endregion
            #region 判断新的mock数量，并生成(如有必要)子条目。
            //如果之前的mock序号影响到新的mock索引范围
            int currentFirstIndex = getFirstChildMockIndex();
            // Data indices currently shown by the top and bottom active views.
            int currentLastIndex = getLastChildMockIndex();
            // The new count still includes the bottom view's index, so nothing moves.
            if (newMockCount >= currentLastIndex + 1) {
                mockCount = newMockCount;
            }
            else if (newMockCount >= currentFirstIndex + 1) {
                //挪动 container 中的子物体            
                int childMvodeIndex = currentLastIndex + 1 - newMockCount;
                // Moves the overflow from the bottom to the top. The tracked view keeps its index
                // while more views sit above it, so both end indices fall by the number moved.
                // Example: views 20..26, tracked 22 and newMockCount 25 give 2 moves, leaving
                // views 18..24.
                for (int i = 0; i < childMvodeIndex; i++) {
                    moveLastActiveChildToFirst();
                }
                mockCount = newMockCount;
            }
            else {
                //只满足newMockCount < currentFirstIndex + 1 的情况，如果新的mock数量没办法覆盖当前视野范围（此时currentLastIndex不是最后一个mock序号）。
                int currentChildRenge = currentLastIndex - firstCanViewGoMockIndex;
                // The new count is below even the top index, so the tracked view is renumbered
                // until the bottom view shows newMockCount-1. Example: top 20, tracked 22, bottom
                // 26 and newMockCount 10 give a spread of 4, so the tracked index becomes 9-4 = 5
                // and the views show 3..9.
                int newFirstCanViewGoMockIndex = newMockCount - 1;
                int newChildRenge = newFirstCanViewGoMockIndex - currentChildRenge;
                firstCanViewGoMockIndex = newChildRenge;
                mockCount = newMockCount;
            }
            #endregion
            // Refills every view from the new top index, since indices may have shifted.
            updateAllItemData();            
        }
        else
        {
            Debug.LogError("LoopList.Reset: inited==false !!");
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if(!inited)
        {
            return;
        }

        if(null != firstCanViewGo)
        {
            if(null != firstCanViewRect)
            {
                // Refreshed every frame because scrolling or resizing moves the viewport's corners
                // in world space.
                scrollRect.viewport.GetWorldCorners(viewPortCorners);
                Vector3[] childCorners = new Vector3[4];
                firstCanViewRect.GetWorldCorners(childCorners);
                //第一个可见的View完全位于口子里
                if( UIExHelper.isCornersAInCornersB(childCorners, viewPortCorners) )
                {
                    //是第一个条目，不处理。
                    if( firstCanViewGoMockIndex == 0 ){
                        return;
                    }

                    int firstCanViewGoSiblingIndex = firstCanViewRect.GetSiblingIndex();
                    Transform preChildTrans = null;
                    preChildTrans = getPreActiveChild(firstCanViewGoSiblingIndex);
                    // With no active view above the tracked one, the bottom view is moved to the
                    // top, so a view is always ready above.
                    if(null == preChildTrans)
                    {
                        Transform last = moveLastActiveChildToFirst();
                        // The tracked index is at least 1 here, because index 0 returned above, so
                        // the filled index is never negative.
                        updateItemDataOnGameObject(last.gameObject, firstCanViewGoMockIndex-1);
                    }

                    //往下条目比口子里某条目小超过3.0f，换条目。
                    float inCanSee = 3.0f;
                    bool enoughToChangeNewDisplayItem = false;
                    // The gap above the tracked view must exceed the spacing plus 3 before the
                    // view above counts as visible.
                    float showPreItem = itemGoSpace + inCanSee;
                    // Converts the margin to world units through the ScrollRect's transform; with
                    // spacing 10 at scale 1 it stays 13.
                    Vector2 itemGoSpaceInWorldMatrix = scrollRectTrans.localToWorldMatrix.MultiplyVector(new Vector2(showPreItem, 0));
                    if (scrollRect.horizontal)
                    {                        
                        // Corner 0 is the lower-left corner, so the tracked view's left edge must
                        // lie at least the margin right of the viewport's. Example: view at x 120,
                        // viewport at 100 and margin 13 give 107 >= 100, so the view switches.
                        if(childCorners[0].x - itemGoSpaceInWorldMatrix.x >= viewPortCorners[0].x)
                        {
                            enoughToChangeNewDisplayItem = true;
                        }
                    }
                    else if(scrollRect.vertical)
                    {                        
                        // Corner 2 is the upper-right corner, so the tracked view's top edge must
                        // lie at least the margin below the viewport's top edge.
                        if(childCorners[2].y + itemGoSpaceInWorldMatrix.x <= viewPortCorners[2].y)
                        {
                            enoughToChangeNewDisplayItem = true;
                        }
                    }

                    if(enoughToChangeNewDisplayItem)
                    {
                        firstCanViewGoSiblingIndex = firstCanViewRect.GetSiblingIndex();
                        Transform preChild = getPreActiveChild(firstCanViewGoSiblingIndex);
                        // The view above becomes the tracked one, and the index drops by one.
                        setFirstCanViewGo(preChild.gameObject, --firstCanViewGoMockIndex);
                        if(firstCanViewGoMockIndex < 0)
                        {
                            firstCanViewGoMockIndex = 0;
                            Debug.LogError("LoopList: 出错firstCanViewGoMockIndex < 0 !");
                        }
                    }
                }
                //第一个可见的View完全出了口子
                else if(!UIExHelper.isCornersAOverlapCornersB(childCorners, viewPortCorners))
                {                    
                    // The tracked view has left the viewport entirely; a partly visible view falls
                    // through both branches and changes nothing.
                    int firstCanViewGoSiblingIndex = firstCanViewRect.GetSiblingIndex();
                    Transform nextChild = getNextActiveChild(firstCanViewGoSiblingIndex);
                    // The next active view takes over with the next index. The recycle pass below
                    // then sends views no longer needed above it to the bottom.
                    setFirstCanViewGo(nextChild.gameObject, ++firstCanViewGoMockIndex);
                    //刷新
                    checkAndMoveTopActiveChildrenToLast(true);
                }
            }
            else
            {
                Debug.LogError("LoopList.Update firstCanViewRect == null");
            }
        }
    }
	
    /// <summary>
    /// Recycles views that have scrolled above the tracked one to the bottom and fills them with
    /// the indices after the current bottom. One view is kept above unless the tracked view shows
    /// index 0, and no more views move than entries remain after the bottom. Example: 2 views
    /// above, tracked index 5, bottom 11 and mockCount 13 leave 1 remaining, so 1 view moves and
    /// gets index 12.
    /// </summary>
    private void checkAndMoveTopActiveChildrenToLast(bool updateItemData)
    {
        //计算出口子左（上）方还有多少活的条目。
        int actOutCanSeeChildCount = 0;
        int firstCanViewGoSiblingIndex = firstCanViewRect.GetSiblingIndex();
        for (int i = 0; i < firstCanViewGoSiblingIndex; i++)
        {
            Transform t = transform.GetChild(i);
            if (null != t && t.gameObject.activeInHierarchy)
            {
                actOutCanSeeChildCount++;
            }
        }
        //计算出还可以移动的子物体数量。
        int lastChildMockIndex = getLastChildMockIndex();
        // Guard: a bottom index at or past mockCount logs an error and moves nothing.
        if (lastChildMockIndex >= mockCount)
        {
            Debug.LogError("LoopList，lastChildMockIndex >= mockCount 错误！");
            return;
        }
        int remainingMockCount = mockCount - 1 - lastChildMockIndex;
        int moveCount = ((firstCanViewGoMockIndex == 0) ? actOutCanSeeChildCount : actOutCanSeeChildCount - 1);
        // When the bottom already shows mockCount-1, remainingMockCount is 0 and no view moves.
        if (moveCount > remainingMockCount)
        {
            moveCount = remainingMockCount;
        }

        //最上面的条目最多移动到最后一个位置，然后更换数值。
        for (int i = 0; i < moveCount; i++)
        {
            // Each pass takes the current top active view; moveCount never exceeds the views
            // counted above the tracked one, so the tracked view itself never moves.
            Transform trans = moveFirstActiveChildToLast();
            if (updateItemData)
            {
                // Recycled views follow on from the old last index: lastChildMockIndex+1, lastChildMockIndex+2, ...
                updateItemDataOnGameObject(trans.gameObject, lastChildMockIndex + i + 1);
            }
        }
    }

    //获得当前container中最后一个活动的子物体。
    private Transform getLastActiveChild()
    {
        // Scans from the last sibling backwards and skips inactive views, such as ones Reset
        // deactivated before their deferred destroy. Returns null when no child is active.
        int childCount = transform.childCount;
        for (int i = childCount - 1; i >= 0; i--)
        {
            Transform t = transform.GetChild(i);
            if (null != t && t.gameObject.activeInHierarchy)
            {
                return t;                
            }
        }
        return null;
    }

    //当前布局组中的第一个活动的子物体。
    private Transform getFirstActiveChild()
    {
        // Null when no child is active; Reset uses this to detect an empty list.
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (null != t && t.gameObject.activeInHierarchy)
            {
                return t;
            }
        }
        return null;
    }

    //获取sibling之后的第一个活跃的节点。
    private Transform getNextActiveChild(int afterSiblingIndex)
    {
        // Null when no active child follows the given sibling index.
        int childCount = transform.childCount;
        for (int i = afterSiblingIndex + 1; i < childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (null != t && t.gameObject.activeInHierarchy)
            {
                return t;
            }
        }
        return null;
    }

    //获取sibling之前的第一个活跃的节点。
    private Transform getPreActiveChild(int beforeSiblingIndex)
    {        
        // Null when no active child precedes the given sibling index.
        for (int i = beforeSiblingIndex - 1; i >= 0; i--)
        {
            Transform t = transform.GetChild(i);
            if (null != t && t.gameObject.activeInHierarchy)
            {
                return t;
            }
        }
        return null;
    }

    /*
     * 重构：挪动后刷新父GameObject的位置。
     */
    private Transform moveLastActiveChildToFirst()
    {        
        // Putting a view on top pushes every other view along by its size plus spacing. This
        // transform is shifted the other way by the same amount, left for horizontal and up for
        // vertical, so the visible views stay where they were. Example: item height 100 and
        // spacing 10 move the content up 110.
        Transform lastActiveChild = getLastActiveChild();
        if (null != lastActiveChild)
        {
            lastActiveChild.SetAsFirstSibling();
            float offsetWholeContentWrapper = itemGoSpace;
            RectTransform rectTrans = lastActiveChild.gameObject.GetComponent<RectTransform>();
            if(scrollRect.horizontal)
            {
                if(null != rectTrans)
                {
                    // sizeDelta is taken as the item's size along the axis.
                    offsetWholeContentWrapper += rectTrans.sizeDelta.x;
                }
                transform.localPosition = transform.localPosition - new Vector3(offsetWholeContentWrapper, 0, 0);
            }
            if(scrollRect.vertical)
            {
                if(null != rectTrans)
                {
                    offsetWholeContentWrapper += rectTrans.sizeDelta.y;
                }
                transform.localPosition = transform.localPosition + new Vector3(0, offsetWholeContentWrapper, 0);
            }

            // The move changes the content's position and size, so the wrapper is re-fitted as
            // well.
            updateContentPivotWhileKeepContentWrapperWorldPos();

            return lastActiveChild;
        }
        // Null when there is no active view to move.
        return null;
    }

    /*
     * 重构：挪动后刷新父GameObject的位置
     */
    private Transform moveFirstActiveChildToLast()
    {
        // Mirror of moveLastActiveChildToFirst: after the top view goes to the bottom, the content
        // shifts right or down by its size plus spacing.
        Transform firstActiveChild = getFirstActiveChild();
        if (null != firstActiveChild)
        {
            firstActiveChild.SetAsLastSibling();            
            float offsetWholeContenteWrapper = itemGoSpace;
            RectTransform rectTrans = firstActiveChild.gameObject.GetComponent<RectTransform>();
            if (scrollRect.horizontal)
            {
                if(null != rectTrans)
                {
                    offsetWholeContenteWrapper += rectTrans.sizeDelta.x;
                }
                transform.localPosition = transform.localPosition + new Vector3(offsetWholeContenteWrapper, 0, 0);
            }
            if(scrollRect.vertical)
            {
                if(null != rectTrans)
                {
                    offsetWholeContenteWrapper += rectTrans.sizeDelta.y;
                }
                transform.localPosition = transform.localPosition - new Vector3(0, offsetWholeContenteWrapper, 0);
            }

            updateContentPivotWhileKeepContentWrapperWorldPos();
            return firstActiveChild;
        }
        return null;
    }
   
    /// <summary>
    /// Rebuilds the layout at once and copies the content size onto the parent wrapper. It then
    /// moves the wrapper's pivot so a point taken from the content rect meets the wrapper's centre
    /// in the grandparent's space. This transform's world position is restored after each change.
    /// </summary>
    private void updateContentPivotWhileKeepContentWrapperWorldPos()
    {
        RectTransform rt_content = GetComponent<RectTransform>();
        // The forced rebuild makes the layout group's size and child positions reflect this
        // frame's moves before sizes are copied.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rt_content);
        // Saved so that resizing the wrapper or moving its pivot does not move the content on
        // screen.
        Vector3 worldPos = transform.position;

        // 计算Content的Rect数据
        GameObject wrapperlist = transform.parent.gameObject;
        GameObject v_bar = wrapperlist.transform.parent.gameObject;
        RectTransform content = GetComponent<RectTransform>();
        RectTransform wrapper = wrapperlist.GetComponent<RectTransform>();
        RectTransform v_barRectTransform = v_bar.GetComponent<RectTransform>();

        wrapper.sizeDelta = content.sizeDelta;

        transform.position = worldPos;

        Rect contentRect = content.rect;
        Vector2 originPivot = new Vector2(contentRect.x + contentRect.width * (0.5f - content.pivot.x),
                                          contentRect.y + contentRect.height * (content.pivot.y - 0.5f));
        
        // Carries the content point to world space and then into the grandparent's local space,
        // where the wrapper's localPosition lives.
        Vector2 worldPivot = v_barRectTransform.worldToLocalMatrix.MultiplyPoint(content.localToWorldMatrix.MultiplyPoint(originPivot));

        // Wrapper centre in its parent's space is its position minus size times (pivot - 0.5).
        // Example: localPosition (0, 0), size (400, 1000) and pivot (0.5, 1) give (0, -500).
        Vector2 wrapperLocalPivot = new Vector2(wrapper.localPosition.x - wrapper.sizeDelta.x * (wrapper.pivot.x - 0.5f),
                                                wrapper.localPosition.y - wrapper.sizeDelta.y * (wrapper.pivot.y - 0.5f));
        Vector2 offset = worldPivot - wrapperLocalPivot;
        // The offset as a fraction of the wrapper's size, negated. Example: offset (0, 50) on size
        // (400, 1000) changes the pivot by (0, -0.05).
        Vector2 diff =  -new Vector2(offset.x / wrapper.sizeDelta.x, offset.y / wrapper.sizeDelta.y);
        wrapper.pivot += diff;

        // Moving the pivot carries the wrapper's children with it, so the saved world position is
        // applied again.
        transform.position = worldPos;
        return;
    }

    /// <summary>
    /// 获取当前container的子物体中索引最大的已活跃物体的mockIndex
    /// </summary>
    private int getLastChildMockIndex()
    {
        // The tracked view's index plus the number of active views after it; firstCanViewGo must
        // be set. Example: index 5 with 4 active views after it gives 9.
        int lastIndex = firstCanViewGoMockIndex;

        int childCount = transform.childCount;
		RectTransform rect_first_can_view = firstCanViewGo.GetComponent<RectTransform>();
		int siblingIndex = rect_first_can_view.GetSiblingIndex();
        for (int i = siblingIndex + 1; i < childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (null != t && t.gameObject.activeInHierarchy)
            {
                lastIndex++;
            }
        }
        return lastIndex;
    }
    /// <summary>
    /// 必须确保存在第一个可以被填入数据的节点索引才行！
    /// </summary>
    private int getFirstChildMockIndex()
    {
        // The tracked view's index minus the active views before it. Example: index 5 with 1
        // active view above gives 4. It returns -1 when no view is tracked, which
        // updateAllItemData treats as nothing to fill.
        if(null != firstCanViewRect)
        {
            int actOutCanSeeChildCount = 0;
            int firstSiblingIndex = firstCanViewRect.GetSiblingIndex();
            for (int i = 0; i < firstSiblingIndex; i++)
            {
                Transform t = transform.GetChild(i);
                if (null != t && t.gameObject.activeInHierarchy)
                {
                    actOutCanSeeChildCount++;
                }
            }
            return firstCanViewGoMockIndex - actOutCanSeeChildCount;
        }
        return -1;
    }
            
    
    private void updateItemDataOnGameObject(GameObject go, int index)
    {
        // Passes back the table this view returned last time, or null on its first fill.
        object[] objs = null;
        if(null != updateItemDataCallback)
        {
            if(goExtraLuaData.ContainsKey(go))
            {
                objs = updateItemDataCallback.Call(go, index, goExtraLuaData[go]);
            }
            else
            {
                objs = updateItemDataCallback.Call(go, index, null);
            }
        }
        if(null != objs)
        {
            // Only the first return value is read; a null value leaves any earlier table for this
            // view in place.
            LuaTable extraLuaData = (LuaTable)objs[0];
            if(null != extraLuaData)
            {
                goExtraLuaData[go] = extraLuaData;
            }
        }

        // The index also goes to the view's represent_number text, after the callback has run.
        findChildAndSetText(go, prefabRepreNumGoPath, (index).ToString());
    }

    private void updateAllItemData()
    {
        int firstChildMockIndex = getFirstChildMockIndex();    //最上面的活动子物体的mock索引。
        if(firstChildMockIndex != -1)
        {
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; ++i) //依次刷新container下所有活着的子物体。
            {
                Transform t = transform.GetChild(i);
                if (null != t && t.gameObject.activeInHierarchy)
                {
                    // Indices rise by one per active view; inactive children use no index.
                    updateItemDataOnGameObject(t.gameObject, firstChildMockIndex++);
                }
            }
        }
    }

    void OnDestroy()
    {
        // Drops the reference to the Lua function when the component is destroyed.
        if (null != updateItemDataCallback)
        {
            updateItemDataCallback = null;
        }
    }    
}
