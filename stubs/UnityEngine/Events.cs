// Stand-in for UnityEngine.Events (UnityEvent, UnityAction), UnityEngine.EventSystems (the
// pointer interfaces, PointerEventData, EventSystem, EventTrigger, ExecuteEvents) and
// UnityEngine.SceneManagement. The host's click goes through ExecuteEvents.Click.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public override void RemoveAllListeners() { calls.Clear(); }
        /// <summary>
        /// Only the listeners added in code are called; Unity's UnityEvent also calls the
        /// persistent listeners set in the Inspector.
        /// </summary>
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        /// <summary>
        /// This stub has no RemoveListener, unlike Unity's UnityEvent&lt;T0&gt;.
        /// </summary>
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public override void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, so this stub keeps no selected object or input
        /// module, unlike Unity's BaseEventData.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public InputButton button { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem instance;
        private GameObject selected;

        public static EventSystem current
        {
            // With no live EventSystem, this getter creates one on a new object, unlike Unity,
            // where current is null until an EventSystem is enabled.
            get { return instance ? instance : (instance = new GameObject("EventSystem").AddComponent<EventSystem>()); }
            set { instance = value; }
        }

        public GameObject currentSelectedGameObject { get { return selected; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (this.selected == selected) return;
            BaseEventData data = new BaseEventData(this);
            if (this.selected) ExecuteEvents.Execute<IDeselectHandler>(this.selected, h => h.OnDeselect(data));
            this.selected = selected;
            if (selected) ExecuteEvents.Execute<ISelectHandler>(selected, h => h.OnSelect(data));
        }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6,
        Scroll = 7, UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12,
        BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16
    }

    /// <summary>
    /// Only these seven pointer and selection handlers are implemented, so entries for the other
    /// EventTriggerType values, such as Drag, Drop or Submit, never run here, while Unity's
    /// EventTrigger handles those too.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler,
        IPointerUpHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler
    {
        [Serializable]
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        private List<Entry> entries;

        public List<Entry> triggers { get { return entries ?? (entries = new List<Entry>()); } set { entries = value; } }

        private void Run(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Run(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Run(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Run(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Run(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Run(EventTriggerType.PointerClick, eventData); }
        public virtual void OnSelect(BaseEventData eventData) { Run(EventTriggerType.Select, eventData); }
        public virtual void OnDeselect(BaseEventData eventData) { Run(EventTriggerType.Deselect, eventData); }
    }

    public static class ExecuteEvents
    {
        private static GameObject entered;

        /// <summary>Calls the handler on every active, enabled component of the object that has it.</summary>
        public static bool Execute<T>(GameObject target, Action<T> functor) where T : IEventSystemHandler
        {
            bool any = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    any = true;
                    try { functor(handler); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            return any;
        }

        /// <summary>The nearest object, from the target up through its parents, that handles T.</summary>
        public static GameObject GetEventHandler<T>(GameObject target) where T : IEventSystemHandler
        {
            for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                if (t.GetComponents<Component>().Any(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))) return t.gameObject;
            }
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, Action<T> functor) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, functor);
            return handler;
        }

        /// <summary>
        /// The host's pointer click on an object: the pointer leaves what it rested on and enters
        /// the target, then down (which moves the selection), up and click go to the nearest
        /// handlers, as the EventSystem sends them.
        /// </summary>
        public static void Click(GameObject target, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { button = button };
            MoveTo(target, data);
            // A press away from the selected object clears the selection; a selectable then
            // selects itself.
            if (GetEventHandler<ISelectHandler>(target) != EventSystem.current.currentSelectedGameObject) EventSystem.current.SetSelectedGameObject(null);
            data.pointerPress = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data)) ?? GetEventHandler<IPointerClickHandler>(target);
            ExecuteHierarchy<IPointerUpHandler>(data.pointerPress ?? target, h => h.OnPointerUp(data));
            if (target && target.activeInHierarchy) ExecuteHierarchy<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        /// <summary>The host's pointer moves onto an object (null: off every object).</summary>
        public static void MoveTo(GameObject target, PointerEventData data = null)
        {
            data = data ?? new PointerEventData(EventSystem.current);
            if (entered == target) return;
            // Exit goes to every object from the old target up to its root, and enter to every
            // object from the new target up to its root, parents the two share included; Unity
            // sends neither to the parents both chains share.
            if (entered) foreach (Transform t in Chain(entered)) Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            entered = target;
            if (target) foreach (Transform t in Chain(target)) Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
        }

        private static IEnumerable<Transform> Chain(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parent) yield return t;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeName = string.Empty;

        public static Scene GetActiveScene() { return new Scene { name = activeName }; }

        /// <summary>Loads at the end of the frame: the objects not kept are destroyed and the host builds the scene.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
