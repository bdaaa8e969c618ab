// Stand-in for the Unity engine's player loop: the scene, Unity messages, coroutines, Destroy, Instantiate and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace UnityHost {
    internal static class Engine {
        internal enum Wait { Frame, Seconds, EndOfFrame, Until }

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Exception> Exceptions = new List<Exception>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();
        static readonly Assembly s_stubs = typeof(Object).Assembly;
        internal static int FrameCount;
        internal static double Now;
        internal static bool QuitRequested;

        /// <summary>Input edges, clock, Start, the event system's Update, Update, coroutines, end-of-frame coroutines, destroys.</summary>
        internal static void Frame() {
            Input.BeginFrame();
            FrameCount++;
            // Game time advances by a fixed 1/60 s per frame, so Now and every WaitForSeconds
            // follow the frame count, whereas Unity's clock follows the real time that passes
            // between frames.
            Now = FrameCount / 60.0;
            WWW.Poll();
            var behaviours = Behaviours.ToArray();
            foreach (var b in behaviours) {
                if (Live(b) && !b.m_started) {
                    b.m_started = true;
                    Send(b, "Start");
                }
            }
            // The event system's Update goes first, as an input module runs before the scripts: a key that
            // submits a button has done so before the scripts read the same key.
            foreach (var b in behaviours.OrderBy(b => b is EventSystem ? 0 : 1)) {
                if (Live(b) && b.m_started) Send(b, "Update");
            }
            // Only Start and Update are sent each frame; Unity also sends FixedUpdate and
            // LateUpdate, which no behaviour receives in this stub.
            RunCoroutines(false);
            RunCoroutines(true);
            ProcessDestroys();
        }

        static bool Live(MonoBehaviour b) {
            return !b.m_destroyed && b.m_onEnabled;
        }

        internal static void Report(Exception e) {
            Exceptions.Add(e);
            Console.WriteLine("[Exception] " + e);
        }

        static void Send(MonoBehaviour b, string message) {
            var method = FindMessage(b.GetType(), message);
            if (method == null) return;
            try {
                var result = method.Invoke(b, null);
                // Any message that returns an IEnumerator is started as a coroutine, Awake and
                // Update included, whereas Unity does not run Awake or Update as coroutines.
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            } catch (TargetInvocationException e) {
                Report(e.InnerException ?? e);
            }
        }

        /// <summary>The most derived parameterless instance method of that name, any access, cached per type.</summary>
        static MethodInfo FindMessage(Type type, string message) {
            string key = type.AssemblyQualifiedName + ":" + message;
            MethodInfo method;
            if (s_messages.TryGetValue(key, out method)) return method;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType) {
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            }
            return s_messages[key] = method;
        }

        /// <summary>Brings every behaviour under the object up to date with its active/enabled state.</summary>
        internal static void Sync(GameObject root) {
            if (root.m_asset) return;
            foreach (var go in Objects(root, false)) {
                foreach (var c in go.m_components.ToArray()) {
                    if (c is MonoBehaviour b) SyncOne(b);
                }
            }
        }

        /// <summary>Awake once the object is first active; OnEnable/OnDisable as enabled-and-active changes; coroutines stop when inactive.</summary>
        internal static void SyncOne(MonoBehaviour b) {
            var go = b.m_gameObject;
            if (b.m_destroyed || go == null || go.m_asset) return;
            if (!b.m_awoken && go.activeInHierarchy) {
                b.m_awoken = true;
                Send(b, "Awake");
            }
            bool active = go.activeInHierarchy;
            bool on = active && b.m_enabled && !b.m_destroyed;
            if (on && !b.m_onEnabled) {
                b.m_onEnabled = true;
                Send(b, "OnEnable");
            } else if (!on && b.m_onEnabled) {
                b.m_onEnabled = false;
                Send(b, "OnDisable");
            }
            if (!active) StopCoroutines(b, null);
        }

        /// <summary>Objects under root (or the whole scene), depth first in child order; activeOnly skips inactive subtrees.</summary>
        internal static List<GameObject> Objects(GameObject root, bool activeOnly) {
            var list = new List<GameObject>();
            if (root == null) {
                foreach (var r in Roots.ToArray()) AddTree(r, activeOnly, list);
            } else if (!activeOnly || root.activeInHierarchy) {
                AddTree(root, activeOnly, list);
            }
            return list;
        }

        static void AddTree(GameObject go, bool activeOnly, List<GameObject> list) {
            if (activeOnly && !go.m_activeSelf) return;
            list.Add(go);
            foreach (var child in go.m_transform.m_children) AddTree(child.m_gameObject, activeOnly, list);
        }

        internal static List<T> Collect<T>(GameObject root, bool includeInactive) {
            var list = new List<T>();
            foreach (var go in Objects(root, !includeInactive)) {
                foreach (var c in go.m_components) {
                    if (!c.m_destroyed && c is T t) list.Add(t);
                }
            }
            return list;
        }

        internal static Component Find(GameObject go, Type type) {
            foreach (var c in go.m_components) {
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        /// <summary>No enabled CanvasGroup at or above the object turns off interaction (or raycasts).</summary>
        internal static bool GroupsAllow(GameObject go, bool raycast) {
            for (var t = go.m_transform; t != null; t = t.m_parent) {
                foreach (var c in t.m_gameObject.m_components) {
                    // Nothing stops the walk upward, so every enabled group up to the root counts,
                    // whereas in Unity a group with ignoreParentGroups set keeps the groups above
                    // it from applying.
                    if (c is CanvasGroup g && g.m_enabled && !(raycast ? g.blocksRaycasts : g.interactable)) return false;
                }
            }
            return true;
        }

        /// <summary>Attaches a new component and lets it add what it requires; a Transform type returns the transform.</summary>
        internal static Component AddComponent(GameObject go, Type type) {
            if (typeof(Transform).IsAssignableFrom(type)) return type == typeof(RectTransform) ? MakeRect(go) : go.m_transform;
            var c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            c.OnAttached();
            return c;
        }

        /// <summary>Replaces the object's Transform by a RectTransform with the same placement, parent and children.</summary>
        internal static RectTransform MakeRect(GameObject go) {
            var old = go.m_transform;
            if (old is RectTransform existing) return existing;
            var rect = new RectTransform { m_parent = old.m_parent, m_pos = old.m_pos, m_euler = old.m_euler, m_scale = old.m_scale };
            rect.m_children.AddRange(old.m_children);
            foreach (var child in rect.m_children) child.m_parent = rect;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rect;
            go.m_components.Remove(old);
            go.Attach(rect);
            old.m_destroyed = true;
            return rect;
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays) {
            if (t.m_parent == parent) return;
            for (var p = parent; p != null; p = p.m_parent) {
                if (p == t) return;
            }
            var position = t.position;
            var scale = t.LossyScale();
            float rotation = t.WorldRotation();
            var go = t.m_gameObject;
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            else Roots.Remove(go);
            t.m_parent = parent;
            if (parent != null) parent.m_children.Add(t);
            else if (!go.m_asset) Roots.Add(go);
            if (worldPositionStays) {
                t.position = position;
                // Only the z angle is carried over to keep the world rotation, and the scale is
                // divided axis by axis, whereas Unity keeps the full 3D world rotation.
                t.m_euler.z = rotation - (parent == null ? 0f : parent.WorldRotation());
                var ps = parent == null ? new Vector3(1, 1, 1) : parent.LossyScale();
                t.m_scale = new Vector3(Transform.Divide(scale.x, ps.x), Transform.Divide(scale.y, ps.y), Transform.Divide(scale.z, ps.z));
            }
            Sync(go);
        }

        internal static void DimensionsChanged(GameObject go) {
            foreach (var c in go.m_components.ToArray()) {
                if (c is UIBehaviour u && u.m_onEnabled) Notify(u);
            }
        }

        internal static void ScreenResized() {
            foreach (var b in Behaviours.ToArray()) {
                if (b is UIBehaviour u && Live(u)) Notify(u);
            }
        }

        static void Notify(UIBehaviour u) {
            try {
                u.DimensionsChanged();
            } catch (Exception e) {
                Report(e);
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object o) {
            if ((object)o == null || o.m_destroyed || s_destroyQueue.Contains(o)) return;
            s_destroyQueue.Add(o);
        }

        static void ProcessDestroys() {
            while (s_destroyQueue.Count > 0) {
                var batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (var o in batch) {
                    // A queued Transform is dropped silently; Unity also refuses to destroy a
                    // Transform but logs an error.
                    if (o.m_destroyed || o is Transform) continue;
                    if (o is GameObject go) DestroyObject(go);
                    else if (o is Component c) DestroyComponents(new List<Component> { c });
                    else o.m_destroyed = true;
                }
            }
            Behaviours.RemoveAll(b => b.m_destroyed);
        }

        static void DestroyObject(GameObject go) {
            var components = new List<Component>();
            foreach (var g in Objects(go, false)) components.AddRange(g.m_components);
            DestroyComponents(components);
            var t = go.m_transform;
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            else Roots.Remove(go);
            foreach (var c in components) c.m_gameObject.m_destroyed = true;
        }

        /// <summary>OnDisable for the enabled ones, then OnDestroy for the awoken ones.</summary>
        static void DestroyComponents(List<Component> components) {
            foreach (var c in components) {
                if (c is MonoBehaviour b && b.m_onEnabled) {
                    b.m_onEnabled = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (var c in components) {
                if (c is MonoBehaviour b && b.m_awoken) Send(b, "OnDestroy");
            }
            foreach (var c in components) {
                c.m_destroyed = true;
                if (!(c is Transform)) c.m_gameObject.m_components.Remove(c);
                if (c is MonoBehaviour b) StopCoroutines(b, null);
            }
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original) {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component component) {
                var copy = (GameObject)Instantiate(component.m_gameObject);
                return copy.m_components[component.m_gameObject.m_components.IndexOf(component)];
            }
            if (!(original is GameObject source)) {
                var copy = original.ShallowCopy();
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var clone = CloneTree(source, null, map, pairs);
            clone.m_name = source.m_name + "(Clone)";
            Roots.Add(clone);
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            Sync(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs) {
            var go = new GameObject(source.m_name, false) { tag = source.tag, m_activeSelf = source.m_activeSelf };
            if (source.m_transform is RectTransform sourceRect) MakeRect(go).m_size = sourceRect.m_size;
            var t = go.m_transform;
            var st = source.m_transform;
            t.m_pos = st.m_pos;
            t.m_euler = st.m_euler;
            t.m_scale = st.m_scale;
            map[source] = go;
            map[st] = t;
            if (parent != null) {
                t.m_parent = parent;
                parent.m_children.Add(t);
            }
            foreach (var c in source.m_components) {
                if (c is Transform || c.m_destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in st.m_children) {
                if (!child.m_gameObject.m_destroyed) CloneTree(child.m_gameObject, t, map, pairs);
            }
            return go;
        }

        /// <summary>
        /// Stand-in components copy all their state but [NonSerialized] fields; game components copy the fields Unity
        /// serializes (public or [SerializeField], not readonly, delegates or dictionaries). References into the tree
        /// point at the copies; arrays and lists are new containers; events start empty.
        /// </summary>
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map) {
            if (source is Behaviour sb) ((Behaviour)copy).m_enabled = sb.m_enabled;
            for (var t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (t.Assembly == s_stubs ? NotSerialized(f) : !Serialized(f)) continue;
                    f.SetValue(copy, Remap(f.GetValue(source), map));
                }
            }
        }

        static bool Serialized(FieldInfo f) {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !NotSerialized(f)
                && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(IDictionary).IsAssignableFrom(f.FieldType);
        }

        static bool NotSerialized(FieldInfo f) {
            return f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        static object Remap(object value, Dictionary<Object, Object> map) {
            if (value is Object o) {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            // Unity's clone keeps the persistent listeners that the event was given in the
            // inspector, which this copy does not.
            if (value is IUnityEvent) return Activator.CreateInstance(value.GetType());
            if (value is Array array && array.Rank == 1) {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType) {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other object, such as an instance of a [Serializable] class, is shared between
            // the source and the copy, whereas Unity's Instantiate gives the clone its own copy of
            // such a value.
            return value;
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (routine == null) return null;
            var go = owner.m_gameObject;
            if (owner.m_destroyed || go == null || go.m_asset || !go.activeInHierarchy) {
                Console.WriteLine("[Error] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine) {
            foreach (var co in s_coroutines) {
                if (co.m_owner == owner && (routine == null || co.m_root == routine)) co.m_done = true;
            }
        }

        /// <summary>Runs the routine to its next wait; a yielded IEnumerator runs nested to its end first.</summary>
        static void Step(Coroutine co) {
            while (!co.m_done) {
                var top = co.m_stack.Peek();
                bool more;
                try {
                    more = top.MoveNext();
                } catch (Exception e) {
                    Report(e);
                    co.m_done = true;
                    return;
                }
                if (co.m_done) return;
                if (!more) {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) co.m_done = true;
                    continue;
                }
                var y = top.Current;
                co.m_frame = FrameCount;
                if (y is IEnumerator nested) {
                    co.m_stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds seconds) {
                    co.m_wait = Wait.Seconds;
                    co.m_until = Now + seconds.m_seconds;
                } else if (y is WaitForEndOfFrame) {
                    co.m_wait = Wait.EndOfFrame;
                } else if (y is Coroutine || y is WWW || y is AsyncOperation) {
                    co.m_wait = Wait.Until;
                    co.m_waitFor = y;
                } else {
                    co.m_wait = Wait.Frame;
                }
                return;
            }
        }

        static bool Ready(Coroutine co) {
            switch (co.m_wait) {
                case Wait.Frame: return co.m_frame < FrameCount;
                case Wait.Seconds: return co.m_frame < FrameCount && Now + 1e-5 >= co.m_until;
                // An AsyncOperation counts as finished at once, and this case has no frame check,
                // so such a yield can resume in the same frame's pass; Unity waits until the
                // operation is done.
                case Wait.Until: return co.m_waitFor is Coroutine c ? c.m_done : !(co.m_waitFor is WWW w) || w.isDone;
                default: return false;
            }
        }

        static void RunCoroutines(bool endOfFrame) {
            foreach (var co in s_coroutines.ToArray()) {
                if (co.m_done) continue;
                var owner = co.m_owner;
                if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy) {
                    co.m_done = true;
                } else if (endOfFrame ? co.m_wait == Wait.EndOfFrame : Ready(co)) {
                    Step(co);
                }
            }
            s_coroutines.RemoveAll(co => co.m_done);
        }
    }
}
