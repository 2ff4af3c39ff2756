// Stand-in for UnityEngine.EventSystems: handler interfaces, event data and an EventSystem with no pointer over anything.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;
        public GameObject firstSelectedGameObject;
        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 10;

        static EventSystem() { Engine.ResetHooks += systems.Clear; }
        public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } set { systems.Remove(value); systems.Insert(0, value); } }
        public GameObject currentSelectedGameObject { get { return selected; } }
        public bool alreadySelecting { get { return false; } }

        protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { this.selected = selected; }
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }

    public class BaseEventData
    {
        readonly EventSystem system;
        public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
        public bool used { get; private set; }
        public void Use() { used = true; }
        public void Reset() { used = false; }
        public GameObject selectedObject { get { return system != null ? system.currentSelectedGameObject : null; } set { system?.SetSelectedGameObject(value); } }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId;
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public Vector2 scrollDelta;
        public InputButton button;
        public int clickCount;
        public float clickTime;
        public bool dragging;
        public bool eligibleForClick;
        public bool useDragThreshold = true;
        public GameObject pointerEnter;
        public GameObject pointerPress;
        public GameObject rawPointerPress;
        public GameObject pointerDrag;
        public Camera enterEventCamera;
        public Camera pressEventCamera;
        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
    }
}
