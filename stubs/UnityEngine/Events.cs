// Stand-in for UnityEngine.Events and UnityEngine.EventSystems: delegates, UnityEvents and the
// pointer handler interfaces that a tap is sent through.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }

    public class UnityEvent<T0, T1>
    {
        readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) => calls.Add(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (var c in calls.ToArray()) c(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    public static class ExecuteEvents
    {
        /// <summary>Whether a tap reaches target: it is active and no CanvasGroup above it blocks raycasts.</summary>
        public static bool reaches(GameObject target) =>
            target != null && target.activeInHierarchy && CanvasGroup.allows(target.transform, g => g.blocksRaycasts);

        /// <summary>A tap: down, up and click go to every handler on the object, as the EventSystem sends them.</summary>
        public static bool tap(GameObject target)
        {
            if (!reaches(target)) return false;
            var data = new PointerEventData();
            bool handled = false;
            foreach (var c in target.components.ToArray())
            {
                if (c is IPointerDownHandler d && ((Behaviour)c).enabled) EngineLoop.guard(() => d.OnPointerDown(data));
            }
            foreach (var c in target.components.ToArray())
            {
                if (c is IPointerUpHandler u && ((Behaviour)c).enabled) EngineLoop.guard(() => u.OnPointerUp(data));
            }
            foreach (var c in target.components.ToArray())
            {
                if (c is IPointerClickHandler h && ((Behaviour)c).enabled) { EngineLoop.guard(() => h.OnPointerClick(data)); handled = true; }
            }
            return handled;
        }
    }
}
