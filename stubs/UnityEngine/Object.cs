// Stand-in for the Unity engine: Object (names, Unity's null for destroyed objects, Destroy, Instantiate) and ScriptableObject.
using UnityHost;

namespace UnityEngine {
    public class Object {
        internal string m_name = "";
        internal bool m_destroyed;

        /// <summary>A component answers with its GameObject's name, as in Unity.</summary>
        public string name {
            get { return this is Component c ? (c.m_gameObject == null ? "" : c.m_gameObject.m_name) : m_name; }
            set {
                if (this is Component c) {
                    if (c.m_gameObject != null) c.m_gameObject.m_name = value;
                } else {
                    m_name = value;
                }
            }
        }

        /// <summary>Destroyed at the end of the frame; null is ignored.</summary>
        public static void Destroy(Object obj) {
            Engine.Destroy(obj);
        }

        /// <summary>A GameObject (or a component's GameObject) is copied with its whole tree; other objects are copied shallowly.</summary>
        public static T Instantiate<T>(T original) where T : Object {
            return (T)Engine.Instantiate(original);
        }

        /// <summary>Destroyed objects compare equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) {
            bool aNull = (object)a == null || a.m_destroyed;
            bool bNull = (object)b == null || b.m_destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return base.Equals(other);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override string ToString() {
            return name + " (" + GetType().FullName + ")";
        }

        internal Object ShallowCopy() {
            return (Object)MemberwiseClone();
        }
    }

    public class ScriptableObject : Object {
    }
}
