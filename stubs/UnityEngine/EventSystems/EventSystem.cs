// Stand-in for UnityEngine.EventSystems: EventSystem.current with its input module, pointer
// data, and the handler interfaces. A test or the host acts as the event system by calling the
// handler methods; the input modules keep pointer data for the touches and mouse that the
// stand-in Input holds.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public bool used { get; private set; }
        public void Use() => used = true;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) { }
        public int pointerId;
        public Vector2 position, delta, pressPosition, scrollDelta;
        public InputButton button;
        public GameObject pointerEnter, pointerPress, pointerDrag, rawPointerPress;
        public bool dragging, eligibleForClick;
        public int clickCount;
        public float clickTime;
    }

    public interface IEventSystemHandler { }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        /// <summary>
        /// This is the first input module on the same object, enabled or not; Unity's is the module
        /// the event system has selected as active in its update.
        /// </summary>
        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();

        protected override void OnEnable() { base.OnEnable(); if (current == null) current = this; }
        /// <summary>
        /// Disabling the current one leaves current null here even while another event system stays
        /// enabled; Unity then falls back to the next enabled one.
        /// </summary>
        protected override void OnDisable() { if (current == this) current = null; base.OnDisable(); }

        /// <summary>True when the pointer's data names an object under it.</summary>
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(PointerInputModule.kMouseLeftId);
        public bool IsPointerOverGameObject(int pointerId)
        {
            var m = currentInputModule as PointerInputModule;
            return m != null && m.m_PointerData.TryGetValue(pointerId, out PointerEventData d) && d.pointerEnter != null;
        }
    }

    public abstract class BaseInputModule : UIBehaviour { }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        protected internal Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        /// <summary>Records what the pointer is over, as the module's raycast would.</summary>
        public PointerEventData SetPointer(int id, Vector2 position, GameObject over)
        {
            if (!m_PointerData.TryGetValue(id, out PointerEventData d)) m_PointerData[id] = d = new PointerEventData(null) { pointerId = id };
            d.delta = position - d.position;
            d.position = position;
            d.pointerEnter = over;
            return d;
        }
    }

    public class StandaloneInputModule : PointerInputModule { }
    public class TouchInputModule : PointerInputModule { }
}
