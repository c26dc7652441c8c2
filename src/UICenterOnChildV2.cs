/*
 * Snaps a ScrollRect so that one active child of its content sits centred in the viewport, either
 * after a drag ends or on request to step to the previous, next or a given page. Init records each
 * child's centre along the scroll axis in content-local space. The target helpers turn the gap
 * between the current item's centre and the viewport centre into a target content position,
 * updating the current index as they go. LateUpdate eases the content toward that target and
 * raises onMoveFinished on arrival, while drag and scroll events cancel the easing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using LuaInterface;

  /// <summary>
  /// Adding this component also adds a ScrollRect if the object has none; Init still checks that
  /// its viewport and content are set.
  /// </summary>
  [RequireComponent (typeof(ScrollRect))]
  public class UICenterOnChildV2 : MonoBehaviour, IEndDragHandler, IDragHandler,IScrollHandler
  {
      private ScrollRect scrollRect;
      private RectTransform rectTranContent;
      private RectTransform rectTranViewPort;
      private int iChildNum = 0;
      /// <summary>
      /// Size along the scroll axis of the last child Init measured; getContentNearTargetPos
      /// divides by it, and it stays 1 until a child is measured.
      /// </summary>
      private float fItemSpece = 1;
      /// <summary>
      /// Target content position along the scroll axis that LateUpdate eases toward while
      /// bStatrMove is set.
      /// </summary>
      private float fNearPos = 0.0f;
      /// <summary>
      /// Forms the per-frame lerp factor together with scrollRect.elasticity and deltaTime; e.g.
      /// elasticity 0.1 at 60 fps gives 100 * 0.1 / 60 ≈ 0.17, so each frame covers about a sixth
      /// of the remaining distance.
      /// </summary>
      private float fSpeed = 100;
      /// <summary>
      /// Centre of each active child along the scroll axis in content-local coordinates, indexed
      /// like listChild.
      /// </summary>
      private float[] arrCenterPoint;
      private List<RectTransform> listChild;
	  /// <summary>
	  /// Fraction of an item's size the current item must be off-centre at drag end before the snap
	  /// moves to a neighbour; with items 200 wide that is more than 20 units.
	  /// </summary>
	  private float fScorllRate = 0.1f;
      private bool bStatrMove = false;
      private bool bIsHorizontal = false;

	  private Vector2 viewPortRectCenter = new Vector2(0,0);
	  private Vector2 viewPortRectCenterInContentSpace = new Vector2(0,0);

	  private bool bInited = false;
	  /// <summary>
	  /// Index of the centred item; every target helper and ShowPageInstant read it and may change
	  /// it.
	  /// </summary>
	  private int iIndex = 0;

	  private LuaFunction funcCallback;
	
	public delegate void OnMoveFinished();
	/// <summary>
	/// Invoked once when a LateUpdate easing reaches its target; ShowPageInstant does not raise it.
	/// </summary>
	public OnMoveFinished onMoveFinished = null;


      private void Awake()
      {
		Init();
    }

	/// <summary>
	/// Returns at once after a successful run; any missing ScrollRect, viewport or content leaves
	/// bInited false, so a later call tries again.
	/// </summary>
	public void Init()
	{
		if (bInited) {
			return;
		}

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

		rectTranContent = scrollRect.content.GetComponent<RectTransform>();
		rectTranViewPort = scrollRect.viewport.GetComponent<RectTransform>();
		// An unrestricted ScrollRect without inertia neither pulls the content back nor keeps it
		// gliding after release, so after a drag the snap easing is the only motion.
		scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
		scrollRect.inertia = false;

		// If both directions are enabled, horizontal wins and only x is snapped.
		bIsHorizontal = (scrollRect.horizontal == true)?true:false;

		// getActiveChildren returns null rather than an empty list when no child is active; such a
		// content (a list filled later) leaves it uninitialised until Init is called again.
		listChild = this.getActiveChildren();
		if (null == listChild) {
			return;
		}
		iChildNum = listChild.Count;
		arrCenterPoint = new float[iChildNum];


		// Forces pending layout so child positions and rects are current before they are read.
		Canvas.ForceUpdateCanvases ();
		for (int i = 0; i < iChildNum; i++) {
			RectTransform tran = listChild[i];
			if (null != tran) {
				if (bIsHorizontal) {
					// The centre is the pivot position plus the rect's centre offset from the
					// pivot; e.g. localPosition.x 300 with a rect from 0 to 200 gives 400.
					arrCenterPoint [i] = tran.localPosition.x + (tran.rect.xMin + tran.rect.xMax) * 0.5f;
					fItemSpece = tran.rect.width;
				} else {
					arrCenterPoint [i] = tran.localPosition.y + (tran.rect.yMin + tran.rect.yMax) * 0.5f;
					fItemSpece = tran.rect.height;
				}
			} 
		}

		bInited = true;
	}

	public void SetFuncCallback (LuaFunction func)
	{
		funcCallback = func;
	}

      private void LateUpdate()
      {
		if (bStatrMove && bInited) {
			Vector2 pos = rectTranContent.localPosition;

			if (bIsHorizontal) {
				pos.x = Mathf.Lerp(rectTranContent.localPosition.x, fNearPos, fSpeed * scrollRect.elasticity * Time.deltaTime);
				rectTranContent.localPosition = pos;
				// Within one unit the content is set exactly on the target, since the lerp alone
				// only keeps closing a fraction of the gap.
				if (Mathf.Abs (rectTranContent.localPosition.x - fNearPos) < 1) {
					pos.x = fNearPos;
					rectTranContent.localPosition = pos;
					bStatrMove = false;
					if (onMoveFinished != null)
						onMoveFinished.Invoke();
				}
			} else {
				pos.y = Mathf.Lerp(rectTranContent.localPosition.y, fNearPos, fSpeed * scrollRect.elasticity * Time.deltaTime);
				rectTranContent.localPosition = pos;
				if (Mathf.Abs (rectTranContent.localPosition.y - fNearPos) < 1) {
					pos.y = fNearPos;
					rectTranContent.localPosition = pos;
					bStatrMove = false;
					if (onMoveFinished != null)
						onMoveFinished.Invoke();
				}
			}
		}
      }

	/// <summary>
	/// Moves the content at once so the item at newPageIndex is centred; an out-of-range index
	/// keeps the current index but still recentres that item. The two subtractions reduce to
	/// viewportCentre - newItemCentre; e.g. viewport centre 150 and new item centre 400 shift the
	/// content by -250.
	/// </summary>
	public void ShowPageInstant (int newPageIndex)
	{
		// Cancels any running easing so LateUpdate does not pull the content back toward the old
		// target.
		bStatrMove = false;

		float toTargetPosDelta = 0;
		// With no children the offset stays 0, the content is left in place and the callback still
		// receives the current index.
		if (iChildNum > 0) {
			float viewPortCenter = getViewPortCenterInContentSpace();
			float deltaOldItem = arrCenterPoint [iIndex] - viewPortCenter;
			float baseOldItem = arrCenterPoint [iIndex];

			if (newPageIndex >= 0 && newPageIndex < iChildNum) {
				iIndex = newPageIndex;
			}
			float baseNewItem = arrCenterPoint [iIndex];

			toTargetPosDelta -= deltaOldItem;
			toTargetPosDelta -= (baseNewItem - baseOldItem);
		}
		Vector2 pos = rectTranContent.localPosition;
		if (bIsHorizontal) {
			pos.x += toTargetPosDelta;
			rectTranContent.localPosition = pos;
		} else {
			pos.y += toTargetPosDelta;
			rectTranContent.localPosition = pos;
		}
		if (null != funcCallback) {
			funcCallback.Call(iIndex);
		}
	}

	public void MoveToPrePage () 
	{
		// getContentPreTargetPos lowers iIndex itself, so the callback gets the new index; at the
		// first item the target just recentres it.
		bStatrMove = true;
		fNearPos = this.getContentPreTargetPos();
		if (null!= funcCallback) {
			funcCallback.Call(iIndex);
		}
	}

	public void MoveToNextPage () 
	{
		bStatrMove = true;
		fNearPos = this.getContentNextTargetPos();
		if (null!= funcCallback) {
			funcCallback.Call(iIndex);
		}
	}

      public void OnEndDrag(PointerEventData eventData)
      {
          // The drag has ended; from here LateUpdate eases toward the nearest item chosen by
          // getContentNearTargetPos.
          bStatrMove = true;
          fNearPos = this.getContentNearTargetPos();
	      if (null!= funcCallback) {
		      funcCallback.Call(iIndex);
	      }
      }
      public void OnDrag(PointerEventData eventData)
      {
          // Stops easing while the pointer moves the content, so the two do not fight.
          bStatrMove = false;
      }
      public void OnScroll(PointerEventData eventData)
      {
          bStatrMove = false;
      }

	/// <summary>
	/// Returns the current content position plus viewportCentre - previousItemCentre, lowering
	/// iIndex by one unless it is already 0; with no children it returns the current position
	/// unchanged.
	/// </summary>
	private float getContentPreTargetPos () 
	{
		float near = 0;
		float toTargetPosDelta = 0;
		if (iChildNum > 0) {
			float viewPortCenter = getViewPortCenterInContentSpace();
			float deltaOldItem = arrCenterPoint [iIndex] - viewPortCenter;
			float baseOldItem = arrCenterPoint [iIndex];
			if (iIndex > 0) {
				iIndex--;
			}
			float baseNewItem = arrCenterPoint [iIndex];

			toTargetPosDelta -= deltaOldItem;
			toTargetPosDelta -= (baseNewItem - baseOldItem);
		}

		if (bIsHorizontal) {
			near = rectTranContent.localPosition.x + toTargetPosDelta;
		} else {
			near = rectTranContent.localPosition.y + toTargetPosDelta;
		}
		return near;
	}

	/// <summary>
	/// Same as getContentPreTargetPos, but steps iIndex up to at most iChildNum - 1.
	/// </summary>
	private float getContentNextTargetPos () 
	{
		float near = 0;
		float toTargetPosDelta = 0;
		if (iChildNum > 0) {
			float viewPortCenter = getViewPortCenterInContentSpace();
			float deltaOldItem = arrCenterPoint [iIndex] - viewPortCenter;
			float baseOldItem = arrCenterPoint [iIndex];
			if (iIndex < (iChildNum - 1)) {
				iIndex++;
			}
			float baseNewItem = arrCenterPoint [iIndex];

			toTargetPosDelta -= deltaOldItem;
			toTargetPosDelta -= (baseNewItem - baseOldItem);
		}

		if (bIsHorizontal) {
			near = rectTranContent.localPosition.x + toTargetPosDelta;
		} else {
			near = rectTranContent.localPosition.y + toTargetPosDelta;
		}
		return near;
	}

	/// <summary>
	/// Maps the viewport rect's centre from viewport-local space through world space into
	/// content-local space, so it can be compared directly with arrCenterPoint whatever offsets and
	/// scales lie between the two.
	/// </summary>
	private float getViewPortCenterInContentSpace () 
	{
		Rect viewPortRect = rectTranViewPort.rect;
		viewPortRectCenter.x = (viewPortRect.xMin + viewPortRect.xMax) * 0.5f;
		viewPortRectCenter.y = (viewPortRect.yMin + viewPortRect.yMax) * 0.5f;

		viewPortRectCenterInContentSpace = (Vector2)rectTranContent.worldToLocalMatrix.MultiplyPoint3x4 (
			rectTranViewPort.localToWorldMatrix.MultiplyPoint3x4(viewPortRectCenter));

		float viewPortCenter = 0;
		if (bIsHorizontal) {
			viewPortCenter = viewPortRectCenterInContentSpace.x;
		} else {
			viewPortCenter = viewPortRectCenterInContentSpace.y;
		}
		return viewPortCenter;
	}

	/// <summary>
	/// Picks the item to snap to after a drag and returns the content position that centres it.
	/// With fItemSpece 200 and the current item 30 units off centre, 30 / 200 = 0.15 exceeds 0.1
	/// and a neighbour is chosen; at 15 units the current item is recentred.
	/// </summary>
	private float getContentNearTargetPos () 
	{
		float near = 0;
		float toTargetPosDelta = 0;
		if (iChildNum > 0) {
			float viewPortCenter = getViewPortCenterInContentSpace();
			float deltaOldItem = arrCenterPoint [iIndex] - viewPortCenter;
			float baseOldItem = arrCenterPoint [iIndex];

			// The offset is measured from the current index, so even a long drag moves the
			// selection by at most one item.
			bool bNextPage = (System.Math.Abs (deltaOldItem) / fItemSpece > fScorllRate);
			if (bNextPage) {
				// An item left of (or, laid out downward, above) the viewport center means the next
				// item is chosen; the index is clamped at both ends.
				if (bIsHorizontal ? deltaOldItem < 0 : deltaOldItem > 0) {
					if (iIndex < (iChildNum - 1)) {
						iIndex++;
					}
				} else {
					if (iIndex > 0) {
						iIndex--;
					}
				}
			}
			float baseNewItem = arrCenterPoint [iIndex];

			toTargetPosDelta -= deltaOldItem;
			toTargetPosDelta -= (baseNewItem - baseOldItem);
		}

		if (bIsHorizontal) {
			near = rectTranContent.localPosition.x + toTargetPosDelta;
		} else {
			near = rectTranContent.localPosition.y + toTargetPosDelta;
		}
		return near;
	}

	/// <summary>
	/// Collects content children that are active in the hierarchy, in sibling order, which becomes
	/// the page order; inactive children get no index.
	/// </summary>
	private List<RectTransform> getActiveChildren () 
	{
		List<RectTransform> arrActiveChild = new List<RectTransform>();
		if (rectTranContent != null) {
			int num = rectTranContent.childCount;
			for ( int j = 0; j < num; j++) {
				Transform tran = rectTranContent.GetChild(j);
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

	void OnDestroy() 
	{
		funcCallback = null;
	}

  }
