// Stand-in for UnityEngine.UI controls and layout: Button, Toggle, InputField and ScrollRect
// with their events, layout groups that place their children, and LayoutRebuilder. A test or
// the host plays the user by calling the pointer handlers (or setting values).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// eventData is ignored, so a click with any pointer button fires onClick; Unity's Button
        /// reacts only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn != value) { m_IsOn = value; onValueChanged.Invoke(value); } }
        }
        /// <summary>
        /// As with Button, the pointer button is not checked here; Unity toggles only on a left
        /// click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) isOn = !isOn; }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public Text textComponent;
        public int characterLimit;
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        /// <summary>
        /// Nothing in this stub invokes onEndEdit; Unity invokes it when the user finishes editing
        /// or submits.
        /// </summary>
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (m_Text == v) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public float elasticity = 0.1f;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public float scrollSensitivity = 1f;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public Vector2 velocity { get; set; }
        bool dragging;

        RectTransform View => viewport != null ? viewport : (RectTransform)transform;

        /// <summary>Scroll position from 0 to 1 on each axis (0 is left and bottom).</summary>
        public Vector2 normalizedPosition
        {
            get
            {
                if (content == null) return Vector2.zero;
                Rect v = View.rect, c = ContentRectInView();
                float Axis(float cMin, float cSize, float vMin, float vSize) => cSize <= vSize ? (vMin > cMin ? 1 : 0) : (vMin - cMin) / (cSize - vSize);
                return new Vector2(Axis(c.xMin, c.width, v.xMin, v.width), Axis(c.yMin, c.height, v.yMin, v.height));
            }
            set
            {
                if (content == null) return;
                Rect v = View.rect, c = ContentRectInView();
                Vector3 shift = new Vector3(
                    horizontal ? (v.xMin - value.x * (c.width - v.width)) - c.xMin : 0,
                    vertical ? (v.yMin - value.y * (c.height - v.height)) - c.yMin : 0, 0);
                Move(shift);
            }
        }
        public float horizontalNormalizedPosition { get { return normalizedPosition.x; } set { normalizedPosition = new Vector2(value, normalizedPosition.y); } }
        public float verticalNormalizedPosition { get { return normalizedPosition.y; } set { normalizedPosition = new Vector2(normalizedPosition.x, value); } }

        Rect ContentRectInView()
        {
            Rect r = content.rect;
            Vector3 min = View.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMin, r.yMin))),
                    max = View.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMax, r.yMax)));
            return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }

        void Move(Vector3 shiftInView)
        {
            if (shiftInView == Vector3.zero) return;
            Vector3 world = View.TransformVector(shiftInView);
            content.position += world;
            onValueChanged.Invoke(normalizedPosition);
        }

        public void StopMovement() => velocity = Vector2.zero;
        public void OnBeginDrag(PointerEventData e) { if (isActiveAndEnabled) { dragging = true; velocity = Vector2.zero; } }
        public void OnEndDrag(PointerEventData e) { dragging = false; if (!inertia) velocity = Vector2.zero; }
        public void OnDrag(PointerEventData e)
        {
            if (!dragging || content == null) return;
            Vector2 d = e.delta;
            if (!horizontal) d.x = 0;
            if (!vertical) d.y = 0;
            if (Time.unscaledDeltaTime > 0) velocity = d / Time.unscaledDeltaTime;
            Move(new Vector3(d.x, d.y, 0));
            if (movementType == MovementType.Clamped) Clamp();
        }
        public void OnScroll(PointerEventData e) => Move(new Vector3(horizontal ? e.scrollDelta.x : 0, vertical ? -e.scrollDelta.y : 0) * scrollSensitivity);

        void Clamp()
        {
            Rect v = View.rect, c = ContentRectInView();
            float Fix(float cMin, float cMax, float vMin, float vMax) =>
                cMax - cMin <= vMax - vMin ? vMax - cMax : cMin > vMin ? vMin - cMin : cMax < vMax ? vMax - cMax : 0;
            Vector3 shift = new Vector3(horizontal ? Fix(c.xMin, c.xMax, v.xMin, v.xMax) : 0, vertical ? Fix(c.yMin, c.yMax, v.yMin, v.yMax) : 0);
            Move(shift);
        }

        /// <summary>After a drag: inertia, then the content comes back inside the view.</summary>
        protected virtual void LateUpdate()
        {
            if (dragging || content == null) return;
            float dt = Time.unscaledDeltaTime;
            if (inertia && velocity.sqrMagnitude > 1f)
            {
                velocity *= Mathf.Pow(decelerationRate, dt);
                Move(new Vector3(velocity.x, velocity.y) * dt);
            }
            else velocity = Vector2.zero;
            // Elastic and Clamped both snap the content back inside the view within one frame
            // here. Unity eases Elastic content back over roughly elasticity seconds and resists
            // overscroll while dragging, which this stub lets move freely.
            if (movementType != MovementType.Unrestricted) Clamp();
        }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    /// <summary>Places the active children one after another along its axis, as Unity's layout
    /// groups do at each canvas update.</summary>
    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        public float spacing;
        public RectOffset padding = new RectOffset();
        /// <summary>
        /// childAlignment is stored but never read, so children are always packed from the
        /// upper-left corner; Unity's groups place them by this alignment.
        /// </summary>
        public TextAnchor childAlignment = TextAnchor.UpperLeft;
        protected abstract bool IsVertical { get; }

        public void SetLayout()
        {
            GetComponent<ContentSizeFitter>()?.Fit(PreferredSize());
            float pos = IsVertical ? padding.top : padding.left;
            foreach (Transform t in transform)
            {
                if (!(t is RectTransform child) || !child.gameObject.activeSelf) continue;
                Vector2 pivot = child.pivot;
                Vector2 size = child.rect.size;
                child.anchorMin = child.anchorMax = new Vector2(0, 1);
                child.anchoredPosition = IsVertical
                    ? new Vector2(padding.left + pivot.x * size.x, -(pos + (1 - pivot.y) * size.y))
                    : new Vector2(pos + pivot.x * size.x, -(padding.top + (1 - pivot.y) * size.y));
                pos += (IsVertical ? size.y : size.x) + spacing;
            }
        }

        /// <summary>The children's sizes and spacing along the axis, the largest child across it, with padding.</summary>
        Vector2 PreferredSize()
        {
            float along = 0, across = 0;
            int n = 0;
            foreach (Transform t in transform)
            {
                if (!(t is RectTransform child) || !child.gameObject.activeSelf) continue;
                Vector2 s = child.rect.size;
                along += IsVertical ? s.y : s.x;
                across = Mathf.Max(across, IsVertical ? s.x : s.y);
                n++;
            }
            along += Mathf.Max(0, n - 1) * spacing;
            return IsVertical ? new Vector2(across + padding.horizontal, along + padding.vertical) : new Vector2(along + padding.horizontal, across + padding.vertical);
        }

        protected virtual void LateUpdate() => SetLayout();
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected override bool IsVertical => false; }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected override bool IsVertical => true; }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            foreach (var g in layoutRoot.GetComponentsInChildren<HorizontalOrVerticalLayoutGroup>(true)) g.SetLayout();
        }
        /// <summary>
        /// Rebuilds at once here; Unity only marks the layout for rebuild and does the work at the
        /// next canvas update.
        /// </summary>
        public static void MarkLayoutForRebuild(RectTransform rect) => ForceRebuildLayoutImmediate(rect);
    }

    public class GraphicRaycaster : UIBehaviour { }
    /// <summary>
    /// referenceResolution and matchWidthOrHeight are not applied here; Unity's CanvasScaler uses
    /// them to scale the canvas to the screen size.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }
}
