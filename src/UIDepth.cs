/*
 * Controls draw order and visibility of an object nested in a UI hierarchy. A short delay after
 * each enable, init either gives a UI object its own sorting Canvas and a GraphicRaycaster, or,
 * for a non-UI object, finds the nearest ancestor Mask or RectMask2D and the nearest ancestor
 * Canvas. For such objects Update switches the children on and off as the object moves in or out
 * of the mask's parent rect. It also moves the whole hierarchy to another layer while that Canvas
 * is disabled and back when it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDepth : MonoBehaviour {

    /// <summary>
    /// Selects which branch of init runs; false also forces every child active at init.
    /// </summary>
    public bool isUI = true;

    /// <summary>
    /// Sorting order for the added Canvas when isUI; in the other branch it is overwritten with the
    /// renderers' new order.
    /// </summary>
    public int order = 0;

    private Vector3 relativePos = Vector3.zero;

    private Transform[] allChilds;

    private Vector3 startWorldPos;

    /// <summary>
    /// Set only in the non-UI branch when a mask ancestor exists; gates the per-frame show/hide
    /// check.
    /// </summary>
    private bool bNeedToClip;

    /// <summary>
    /// Holds either a Mask or a RectMask2D, hence the common Component type.
    /// </summary>
    private Component clipMask;

    /// <summary>
    /// Size of the mask's parent rect, used as the full extents in inRect.
    /// </summary>
    private float rectTransformWidth;
    private float rectTransformHeight;

    private Canvas _parentCanvas;
    /// <summary>
    /// Last seen enabled state of the ancestor Canvas; starting at true means the first change
    /// acted on is a disable.
    /// </summary>
    private bool canvasEnable = true;

    /// <summary>
    /// -1 means not yet captured; it is captured on the first init only, so a later init while the
    /// object sits on the swapped layer does not record that layer as the original.
    /// </summary>
    private int currentLayer = -1;
	// Use this for initialization
	void Start () {
	
	}


    void OnEnable()
    {
        // init runs 0.1 seconds after each enable rather than at once; until then Update works
        // with whatever the previous init left.
        this.Invoke("init", 0.1f);
    }

    void init() {
        bNeedToClip = false;
        startWorldPos = transform.position;
        if (transform.childCount > 0)
        {
            // Children are snapshotted here; children added later are not shown or hidden.
            allChilds = new Transform[transform.childCount];
            for (int i = 0; i < transform.childCount; ++i)
            {
                allChilds[i] = transform.GetChild(i);
                if (!isUI)
                {
                    allChilds[i].gameObject.SetActive(true);
                }
            }
        }
        if (currentLayer == -1)
            currentLayer = gameObject.layer;
        if (isUI)
        {
            Canvas c = GetComponent<Canvas>();
            if (c == null) {
                c = gameObject.AddComponent<Canvas>();
            }
            // overrideSorting lets this nested Canvas sort by its own sortingOrder instead of its
            // parent's.
            c.overrideSorting = true;
            c.sortingOrder = order;

            // A nested Canvas needs its own GraphicRaycaster for its graphics to receive pointer
            // events.
            if (gameObject.GetComponent<GraphicRaycaster>() == null)
                gameObject.AddComponent<GraphicRaycaster>();
        }
        else {

            rectTransformWidth = 0;
            rectTransformHeight = 0;
            // A Mask ancestor is preferred; a RectMask2D is only searched for when none exists.
            clipMask = getMask(transform);
            if (clipMask == null)
            {
                clipMask = get2DMask(transform);
            }

            if (clipMask != null)
            {
                bNeedToClip = true;
                Vector3 r = getRelativePosToMask(transform, transform.localPosition);
                // The clip size is taken from the parent of the mask object, not from the mask
                // object itself; its rect gives the real size also with stretched anchors.
                rectTransformWidth = clipMask.transform.parent.GetComponent<RectTransform>().rect.width;
                rectTransformHeight = clipMask.transform.parent.GetComponent<RectTransform>().rect.height;
            }

            _parentCanvas = getRootCanvas(transform);
            int baseOrder = (_parentCanvas == null ? 0 : _parentCanvas.sortingOrder);
            // With no ancestor Canvas, or one at order 0 or below, renderers keep their orders;
            // with order 5, every renderer, including inactive ones, gets 6 and order becomes 6.
            if (baseOrder > 0) 
            {
                Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
                foreach (Renderer rend in renderers) 
                {
                    rend.sortingOrder = baseOrder + 1;
                    order = rend.sortingOrder;
                }
            }

        }
    }

    
    
    
    
	// Update is called once per frame
	void Update () {
        if (bNeedToClip)
        {
            // Recomputed every frame because the object or the content it sits in may move.
            relativePos = getRelativePosToMask(transform, transform.localPosition);
            if (inRect(relativePos))
            {
                this.show();
            }
            else
            {
                hide();
            }
        }

        if (null != _parentCanvas)
        {
            // Acts only when the Canvas's enabled state changes, not every frame.
            if (canvasEnable != _parentCanvas.enabled)
            {
                canvasEnable = _parentCanvas.enabled;
                if (true == canvasEnable)
                {
                    RalraTo.Util.SetLayerRecursively(this.gameObject, currentLayer);
                    this.gameObject.layer = currentLayer;
                }
                else
                {
                    // While the Canvas is disabled the whole hierarchy sits on the layer named
                    // "Water"; re-enabling restores currentLayer on it and on this object.
                    RalraTo.Util.SetLayerRecursively(this.gameObject, LayerMask.NameToLayer("Water"));
                }
            }
        }
	}

    /// <summary>
    /// Accepts positions inside the mask parent's rect, centred on the origin and shrunk by 30
    /// units on each side; e.g. width 400 and height 400 allow x in (-170, 170] and y in [-170,
    /// 170].
    /// </summary>
    private bool inRect(Vector3 pos)
    {
            if (pos.x - 30 > (0 - rectTransformWidth / 2))
            {
                if (pos.x + 30 > rectTransformWidth / 2) {
                    return false;
                }
            }
            else {
                return false;
            }

            if (pos.y + 30 > rectTransformHeight / 2)
            {
                return false;
            }
            if (pos.y < 30 - rectTransformHeight / 2)
            {
                return false;
            }

        return true;
    }

    /// <summary>
    /// Only children whose active state differs are toggled, so repeated calls each frame do not
    /// re-send SetActive.
    /// </summary>
    private void hide()
    {
        if(allChilds != null && allChilds.Length >0)
        {
            for(int i = 0; i < allChilds.Length; ++i)
            {
                if(allChilds[i].gameObject.activeSelf)allChilds[i].gameObject.SetActive(false);
            }
        }
    }

    private void show()
    {
        if (allChilds != null && allChilds.Length > 0)
        {
            for (int i = 0; i < allChilds.Length; ++i)
            {
                if (allChilds[i].gameObject.activeSelf == false) allChilds[i].gameObject.SetActive(true);                
            }
        }
    }

    /// <summary>
    /// Walks up from tr summing each parent's localPosition until the mask is reached, its own
    /// localPosition included; rotation and scale are ignored. E.g. object (10,0), parent (50,0),
    /// mask (0,-20) gives (60,-20). Without a mask, or if the root is reached first, it returns
    /// zero or the running sum.
    /// </summary>
    Vector3 getRelativePosToMask(Transform tr, Vector3 relative)
    {
        if (clipMask != null)
        {
            if (tr.parent != null && tr.parent != clipMask.transform)
            {
                return getRelativePosToMask(tr.parent, relative + tr.parent.localPosition);
            }
            else if (tr.parent != null && tr.parent == clipMask.transform)
            {
                return relative + tr.parent.localPosition;
            }
            else
            {
                return relative;
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Returns the nearest ancestor that has a Canvas, starting from the parent, or null if none
    /// does.
    /// </summary>
    Canvas getRootCanvas(Transform tr)
    {
        if (tr.parent != null)
        {
            Canvas r = tr.parent.GetComponent<Canvas>();

            if (r != null)
            {
                return r;
            }
            else
            {
                return getRootCanvas(tr.parent);
            }
        }
        return null;
    }

    void OnDestroy()
    {
        if (_parentCanvas != null)
        {
            _parentCanvas = null;
        }
    }

    /// <summary>
    /// Nearest ancestor with a Mask, starting from the parent, or null.
    /// </summary>
    private UnityEngine.UI.Mask getMask(Transform tr)
    {
        if (tr.parent != null)
        {
            UnityEngine.UI.Mask r = tr.parent.GetComponent<UnityEngine.UI.Mask>();
            if (r != null)
            {
                return r;
            }
            else
            {
                return getMask(tr.parent);
            }
        }
        return null;
    }

    /// <summary>
    /// Nearest ancestor with a RectMask2D, starting from the parent, or null.
    /// </summary>
    private UnityEngine.UI.RectMask2D get2DMask(Transform tr)
    {
        if (tr.parent != null)
        {
            UnityEngine.UI.RectMask2D r = tr.parent.GetComponent<UnityEngine.UI.RectMask2D>();
            if (r != null)
            {
                return r;
            }
            else
            {
                return get2DMask(tr.parent);
            }
        }
        return null;
    }
}
