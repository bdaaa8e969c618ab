// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, coroutines and their yield instructions.
using System.Collections;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject m_gameObject;

        public GameObject gameObject {
            get { return m_gameObject; }
        }

        public Transform transform {
            get { return m_gameObject == null ? null : m_gameObject.m_transform; }
        }

        public T GetComponent<T>() {
            return m_gameObject.GetComponent<T>();
        }

        /// <summary>Clears the list, then fills it with the components on this object and its active descendants.</summary>
        public void GetComponentsInChildren<T>(List<T> results) {
            results.Clear();
            results.AddRange(Engine.Collect<T>(m_gameObject, false));
        }

        /// <summary>Runs when the component is added by AddComponent or a prefab (not when cloned): adds what Unity requires.</summary>
        internal virtual void OnAttached() {
        }
    }

    public class Behaviour : Component {
        internal bool m_enabled = true;

        public bool enabled {
            get { return m_enabled; }
            set {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour b) Engine.SyncOne(b);
            }
        }
    }

    /// <summary>
    /// Unity messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) are found by reflection on the
    /// subclass, private ones too; this class declares none of them.
    /// </summary>
    public class MonoBehaviour : Behaviour {
        internal bool m_awoken;
        internal bool m_onEnabled;
        internal bool m_started;

        /// <summary>Runs the routine up to its first yield now, then once per frame; null (with a message) on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>Stops the coroutine that was started with this same iterator object.</summary>
        public void StopCoroutine(IEnumerator routine) {
            Engine.StopCoroutines(this, routine);
        }
    }

    public sealed class Coroutine {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal Engine.Wait m_wait;
        internal int m_frame;
        internal double m_until;
        internal object m_waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            m_owner = owner;
            m_root = routine;
            m_stack.Push(routine);
        }
    }

    /// <summary>Reusable: the delay is counted from each yield, in game time.</summary>
    public sealed class WaitForSeconds {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame {
        public WaitForEndOfFrame() {
        }
    }
}
