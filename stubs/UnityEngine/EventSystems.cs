// Stand-in for the Unity engine: UnityEngine.EventSystems (UIBehaviour, EventSystem with keyboard navigation, pointer raycasts).
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine.UI;
using UnityHost;

namespace UnityEngine.EventSystems {
    public abstract class UIBehaviour : MonoBehaviour {
        protected virtual void OnRectTransformDimensionsChange() {
        }

        internal void DimensionsChanged() {
            OnRectTransformDimensionsChange();
        }
    }

    /// <summary>
    /// Navigates like Rewired's input module, with the system player's actions on the frame they are pressed.
    /// Up (action 1 positive) or Left (action 0 negative) selects the previous usable Selectable, Down or Right
    /// the next, in hierarchy order among those under the nearest ancestor of the selection that holds another
    /// one (no wrap). On a selected Scrollbar or Dropdown, Left/Right change its value instead. Action 2 submits:
    /// a Button invokes onClick, a Toggle flips. Nothing happens while nothing is selected.
    /// </summary>
    public class EventSystem : UIBehaviour {
        static EventSystem s_current;
        GameObject m_selected;

        /// <summary>The last enabled event system; one is created on an "EventSystem" object when there is none.</summary>
        public static EventSystem current {
            get {
                if (s_current == null) s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_current;
            }
        }

        public GameObject currentSelectedGameObject {
            get { return m_selected; }
        }

        /// <summary>null clears the selection.</summary>
        public void SetSelectedGameObject(GameObject selected) {
            m_selected = selected;
        }

        /// <summary>Active, enabled graphics whose rect (position, sizeDelta times scale) holds the pointer, front (last drawn) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
            raycastResults.Clear();
            var p = eventData.position;
            foreach (var go in Engine.Objects(null, true)) {
                var rect = go.m_transform as RectTransform;
                var graphic = go.GetComponent<Graphic>();
                if (rect == null || graphic == null || !graphic.m_enabled) continue;
                var c = rect.position;
                var s = rect.LossyScale();
                if (Math.Abs(p.x - c.x) <= Math.Abs(rect.m_size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(rect.m_size.y * s.y) / 2
                    && Engine.GroupsAllow(go, true)) {
                    raycastResults.Insert(0, new RaycastResult { gameObject = go });
                }
            }
        }

        void OnEnable() {
            s_current = this;
        }

        void Update() {
            if (this != s_current || m_selected == null || !m_selected.activeInHierarchy) return;
            var system = ReInput.players.SystemPlayer;
            var selectable = m_selected.GetComponent<Selectable>();
            bool usable = selectable != null && selectable.Usable();
            int h = system.GetButtonDown(0) ? 1 : system.GetNegativeButtonDown(0) ? -1 : 0;
            int v = system.GetButtonDown(1) ? 1 : system.GetNegativeButtonDown(1) ? -1 : 0;
            if (h != 0 && usable && selectable is Scrollbar) {
                // Keyboard steps of a tenth, snapped as a scrollbar with 11 steps snaps its value.
                var scrollbar = (Scrollbar)selectable;
                scrollbar.value = (float)Math.Round(scrollbar.value * 10f + h) / 10f;
            } else if (h != 0 && usable && selectable is Dropdown) {
                ((Dropdown)selectable).value += h;
            } else if (h != 0 || v != 0) {
                Move(v > 0 || h < 0 ? -1 : 1);
            }
            if (system.GetButtonDown(2) && usable) {
                if (selectable is Button) ((Button)selectable).onClick.Invoke();
                else if (selectable is Toggle) ((Toggle)selectable).isOn = !((Toggle)selectable).isOn;
            }
        }

        void Move(int step) {
            List<Selectable> list;
            for (var scope = m_selected.transform.parent; ; scope = scope.parent) {
                list = new List<Selectable>();
                foreach (var go in Engine.Objects(scope == null ? null : scope.m_gameObject, true)) {
                    var s = go.GetComponent<Selectable>();
                    if (s != null && s.Usable()) list.Add(s);
                }
                if (list.Count > 1 || scope == null) break;
            }
            if (list.Count == 0) return;
            int i = list.FindIndex(s => s.m_gameObject == m_selected);
            m_selected = list[i < 0 ? 0 : Math.Max(0, Math.Min(list.Count - 1, i + step))].m_gameObject;
        }
    }

    public class PointerEventData {
        public PointerEventData(EventSystem eventSystem) {
        }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult {
        public GameObject gameObject { get; set; }
    }
}
