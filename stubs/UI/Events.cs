// Stand-in for Unity's events (UnityEngine.Events, UnityEngine.EventSystems): UnityAction,
// UnityEvent with listeners added in code and calls wired as the inspector would (kept when an
// object is cloned), and the pointer and drag handler interfaces.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal class PersistentCall
        {
            internal Object target;
            internal string method;
            internal object argument;
        }

        internal List<PersistentCall> persistent = new List<PersistentCall>();

        /// <summary>A call wired as in the inspector: target's method, with a fixed argument or the event's own.</summary>
        public void AddPersistentListener(Object target, string method, object argument = null)
        {
            persistent.Add(new PersistentCall { target = target, method = method, argument = argument });
        }

        protected void InvokePersistent(object dynamicArgument)
        {
            foreach (PersistentCall call in persistent.ToArray())
            {
                MethodInfo m = call.target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A method with a parameter gets the fixed argument, or the event's own argument
                // when the fixed one is null; Unity chooses by the call's listener mode, so a
                // fixed null argument stays null there.
                object[] args = m.GetParameters().Length == 0 ? null : new[] { call.argument ?? dynamicArgument };
                try
                {
                    m.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            InvokePersistent(null);
            Array.ForEach(listeners.ToArray(), l => l());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            Array.ForEach(listeners.ToArray(), l => l(arg0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
