// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local and world placement).
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine {
    /// <summary>
    /// World placement composes parent position, z rotation and scale (a 2D engine: x/y Euler angles are
    /// kept but do not rotate children).
    /// </summary>
    public class Transform : Component {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_pos;
        internal Vector3 m_euler;
        internal Vector3 m_scale = new Vector3(1, 1, 1);

        /// <summary>Setting it keeps the world position; null detaches to the scene root.</summary>
        public Transform parent {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent) {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays) {
            Engine.SetParent(this, parent, worldPositionStays);
        }

        public int childCount {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index) {
            return m_children[index];
        }

        /// <summary>A direct child by name, or a descendant by "a/b" path; inactive ones too.</summary>
        public Transform Find(string name) {
            Transform t = this;
            foreach (var part in name.Split('/')) {
                Transform next = null;
                foreach (var c in t.m_children) {
                    if (c.m_gameObject.m_name == part) {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition {
            get { return m_pos; }
            set { m_pos = value; }
        }

        public Vector3 localScale {
            get { return m_scale; }
            set { m_scale = value; }
        }

        public Vector3 position {
            get { return m_parent == null ? m_pos : m_parent.ToWorld(m_pos); }
            set { m_pos = m_parent == null ? value : m_parent.ToLocal(value); }
        }

        /// <summary>Each angle is returned in 0..360.</summary>
        public Vector3 eulerAngles {
            get {
                var e = m_euler;
                e.z = WorldRotation();
                return Normalized(e);
            }
            set {
                m_euler = value;
                if (m_parent != null) m_euler.z -= m_parent.WorldRotation();
            }
        }

        public void Rotate(Vector3 eulers) {
            m_euler = m_euler + eulers;
        }

        internal float WorldRotation() {
            return m_euler.z + (m_parent == null ? 0f : m_parent.WorldRotation());
        }

        internal Vector3 LossyScale() {
            if (m_parent == null) return m_scale;
            var p = m_parent.LossyScale();
            return new Vector3(p.x * m_scale.x, p.y * m_scale.y, p.z * m_scale.z);
        }

        internal Vector3 ToWorld(Vector3 local) {
            var s = LossyScale();
            var v = Rotated(new Vector3(local.x * s.x, local.y * s.y, local.z * s.z), WorldRotation());
            return position + v;
        }

        internal Vector3 ToLocal(Vector3 world) {
            var s = LossyScale();
            var v = Rotated(world - position, -WorldRotation());
            return new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
        }

        internal static float Divide(float a, float b) {
            return b == 0f ? 0f : a / b;
        }

        static Vector3 Rotated(Vector3 v, float degrees) {
            if (degrees == 0f) return v;
            double r = degrees * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        static Vector3 Normalized(Vector3 e) {
            return new Vector3(Angle(e.x), Angle(e.y), Angle(e.z));
        }

        static float Angle(float a) {
            a %= 360f;
            return a < 0f ? a + 360f : a;
        }
    }

    /// <summary>Pivot and anchors are the centre: the rect is sizeDelta around the position.</summary>
    public sealed class RectTransform : Transform {
        internal Vector2 m_size = new Vector2(100, 100);

        /// <summary>A change tells the UIBehaviours on this object (OnRectTransformDimensionsChange).</summary>
        public Vector2 sizeDelta {
            get { return m_size; }
            set {
                if (m_size == value) return;
                m_size = value;
                Engine.DimensionsChanged(m_gameObject);
            }
        }
    }
}
