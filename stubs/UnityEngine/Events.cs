// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent) for the UI controls' events.
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Marks the events a clone gets fresh (listeners added at run time are not copied, as in Unity).</summary>
    internal interface IUnityEvent {
    }

    public class UnityEvent : IUnityEvent {
        readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_listeners.Add(call); }

        public void Invoke() {
            foreach (var call in m_listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : IUnityEvent {
        readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }

        public void Invoke(T0 arg0) {
            foreach (var call in m_listeners.ToArray()) call(arg0);
        }
    }
}
