// Stand-in for the Unity engine: GameObject (active state, components, scene search).
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        /// <summary>Part of a loaded prefab or asset: not in the scene, gets no messages.</summary>
        internal bool m_asset;

        /// <summary>A new, active object at the scene root.</summary>
        public GameObject(string name) : this(name, false) {
            Engine.Roots.Add(this);
        }

        internal GameObject(string name, bool asset) {
            m_name = name;
            m_asset = asset;
            Attach(new Transform());
        }

        internal void Attach(Component c) {
            c.m_gameObject = this;
            if (c is Transform t) {
                m_transform = t;
                m_components.Insert(0, t);
                return;
            }
            m_components.Add(c);
            if (c is MonoBehaviour b && !m_asset) Engine.Behaviours.Add(b);
        }

        public Transform transform {
            get { return m_transform; }
        }

        public GameObject gameObject {
            get { return this; }
        }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy {
            get {
                for (var t = m_transform; t != null; t = t.m_parent) {
                    if (!t.m_gameObject.m_activeSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value) {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.Sync(this);
        }

        /// <summary>Constructs T with its parameterless constructor; Awake and OnEnable run at once when the object is active.</summary>
        public T AddComponent<T>() where T : Component {
            var c = Engine.AddComponent(this, typeof(T));
            if (c is MonoBehaviour b) Engine.SyncOne(b);
            return (T)c;
        }

        public T GetComponent<T>() {
            foreach (var c in m_components) {
                if (!c.m_destroyed && c is T t) return t;
            }
            return default(T);
        }

        /// <summary>Depth first, this object first; only active objects, as in Unity.</summary>
        public T GetComponentInChildren<T>() {
            var list = Engine.Collect<T>(this, false);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() {
            return Engine.Collect<T>(this, false).ToArray();
        }

        /// <summary>The first active object with that name (depth first from the roots).</summary>
        public static GameObject Find(string name) {
            foreach (var go in Engine.Objects(null, true)) {
                if (go.m_name == name) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            foreach (var go in Engine.Objects(null, true)) {
                if (go.tag == tag) return go;
            }
            return null;
        }
    }
}
