/*
 * Reports to a Lua function when active children of a ScrollRect's content start or stop
 * overlapping the viewport. Start, retried from LateUpdate until it succeeds, snapshots the
 * children and the viewport's world corners, flags the first visible children and reports them as
 * entering. LateUpdate then rechecks only neighbours of flagged children and calls back with
 * (inView, child) on each change; when none is flagged it reruns the initial scan. The callback
 * must be set through Init before the first successful Start, or those initial enter events go
 * unreported.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
using System.Collections.Generic;

/// <summary>
/// 特殊回调
/// for ScrollView，列表滚动组件
/// 通过设置父节点ScrollRect组件，提供进入退出的事件回调
/// </summary>
public class UIPageEnterExitCallback : MonoBehaviour {

      private ScrollRect scrollRect;

    /// <summary>
    /// 激活状态的孩子节点列表(显示项列表)
    /// </summary>
    private List<RectTransform> activeChildren;

    /// <summary>
    /// One in-view flag per active child, in the same order.
    /// </summary>
    private List<bool> activeChildrenInViewFlag;

    private bool inited = false;

	private LuaFunction funcCallback;
	
    /// <summary>
    /// Reused buffers for GetWorldCorners, which fills four entries.
    /// </summary>
    private Vector3[] viewPortWorldCorners = new Vector3[4];
    private Vector3[] childWorldCorners = new Vector3[4];



    private void Awake()
    {
    }

	// Use this for initialization
	void Start () {
		scrollRect = this.GetComponent<ScrollRect> ();
		if (null == scrollRect) {
			return;
		}
		if (null == scrollRect.viewport) {
			return;
		}
		if (null == scrollRect.content) {
			return;
		}

		// The child list is taken once, at Start or, while no child is active (a list filled
		// later), at the first LateUpdate that finds one; children activated later are not tracked.
		this.activeChildren = this.getActiveChildren (scrollRect.content);
		if (null == this.activeChildren) {
			return;
		}

		this.activeChildrenInViewFlag = new List<bool> (activeChildren.Count);
		for (int i = 0; i < activeChildren.Count; i++) {
			this.activeChildrenInViewFlag.Add (false);
		}


		// The viewport corners are taken once here, so later movement of the viewport itself is
		// not seen.
		scrollRect.viewport.GetWorldCorners(viewPortWorldCorners);
		Canvas.ForceUpdateCanvases ();

		this.initActiveChildrenInViewFlag ();

		inited = true;
	}

	public void Init (LuaFunction funcCallback) {
		this.funcCallback = funcCallback;
	}

      /// <summary>
      /// Returns the child's current overlap and calls back only when it differs from the stored
      /// flag; out-of-range indices, such as i - 1 at 0 or i + 1 at the end, return false without a
      /// callback.
      /// </summary>
      bool checkChildInViewAndNotifyChange(int checkChildIndex)
      {
	      if (checkChildIndex >= 0 && checkChildIndex < this.activeChildren.Count) 
	      {
		      RectTransform tran = activeChildren [checkChildIndex];
		      if (tran != null) 
		      {
			      tran.GetWorldCorners(childWorldCorners);
			      bool currentInView = UIExHelper.isCornersAOverlapCornersB(childWorldCorners, viewPortWorldCorners);
			      if (currentInView != activeChildrenInViewFlag [checkChildIndex]) 
			      {
				      activeChildrenInViewFlag [checkChildIndex] = currentInView;
				      if (null != funcCallback) {
					      funcCallback.Call (currentInView,activeChildren[checkChildIndex].gameObject);
				      }
			      }
			      return currentInView;
		      }
	      }
	      return false;
      }

    /// <summary>
    /// Scans in order and stops right after the child following the first visible one; e.g. with
    /// children 2, 3 and 4 in view it flags 2 and 3 and reports both as entering, and later frames
    /// find 4.
    /// </summary>
    private void initActiveChildrenInViewFlag()
      {
        bool existInView = false;

	      for (int i = 0; i < activeChildren.Count; i++) 
	      {
		      RectTransform tran = activeChildren [i];
		      if (tran != null) 
		      {
			      tran.GetWorldCorners(childWorldCorners);
			      bool bInView = UIExHelper.isCornersAOverlapCornersB(childWorldCorners, viewPortWorldCorners);
			      activeChildrenInViewFlag[i] = bInView;
			      if (existInView)
                  {
                      break;
                  }
                  existInView = bInView;
		      }
	      }

	      for (int i = 0; i < activeChildren.Count; i++) 
	      {
		      if (activeChildrenInViewFlag [i]) 
		      {
			      if (null != funcCallback) 
			      {
				      funcCallback.Call (true, activeChildren[i].gameObject);
			      }
		      }
	      }
      }

      void LateUpdate()
      {
          // Start is retried each frame until it succeeds; nothing else runs in that frame.
          if( false == inited )
          {
              Start();
              return;
          }

          //全部显示项看不到
          bool allNotInView = true;

          for (int i = 0; i < activeChildren.Count; i++) 
          {
              if (this.activeChildrenInViewFlag [i]) 
              {
                  allNotInView = false;
              }
          }

          // With no flagged child there is no anchor for the neighbour checks, so the initial scan
          // is repeated.
          if (allNotInView) {
              this.initActiveChildrenInViewFlag ();
              return;
          }

            // Each flagged child has its neighbours and itself rechecked; the loop stops at a
            // flagged child directly after a visible one, once that child's next neighbour is
            // checked. E.g. flags on 2 and 3, both visible: 1, 2 and 3 are checked, then 4, then
            // it stops.
            int cur_visible_index = -999;
            for (int i = 0; i < activeChildren.Count; i++)
            {
                if (this.activeChildrenInViewFlag[i])
                {
                    int checkChildIndex = 0;
                    bool curVisible = false;
                    if (cur_visible_index != i - 1)
                    {
                        checkChildIndex = i - 1;
                        this.checkChildInViewAndNotifyChange(checkChildIndex);
                        checkChildIndex = i;
                        curVisible = this.checkChildInViewAndNotifyChange(checkChildIndex);
                    }

                    checkChildIndex = i + 1;
                    this.checkChildInViewAndNotifyChange(checkChildIndex);
                    
                    if (cur_visible_index == i - 1)
                    {
                        break;
                    }

                    if (curVisible)
                    {
                        cur_visible_index = i;
                    }
                }
            }

      }



      /// <summary>
      /// Children active in the hierarchy in sibling order, or null when none is active.
      /// </summary>
      private List<RectTransform> getActiveChildren(Transform root) 
      {
	      List<RectTransform> arrActiveChild = new List<RectTransform>();

	      if (root != null) {
		      int num = root.childCount;
		      for ( int j = 0; j < num; j++) {
			      Transform tran = root.GetChild(j);
			      if ((tran != null) && (tran.gameObject.activeInHierarchy)) {
				      arrActiveChild.Add(tran.gameObject.GetComponent<RectTransform>());
			      }
		      }
	      }

	      if (arrActiveChild.Count > 0) {
		      return arrActiveChild;
	      } else {
		      return null;
	      }
      }

	void OnDestroy () {
		if (funcCallback != null) {
			funcCallback = null;
		}
	}



}
