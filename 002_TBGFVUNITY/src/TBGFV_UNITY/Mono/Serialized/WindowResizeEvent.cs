/*
 * When its RectTransform dimensions change, this calls every registered ResizeHandler with the
 * current screen width and height. Listeners are combined into one multicast delegate, and nothing
 * is called while none are registered.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Audio;

namespace TBGFV_UNITY.Mono.Serialized {
    public class WindowResizeEvent : UIBehaviour {
        private ResizeHandler _onWindowResize;

        public void AddListener(
        ResizeHandler listener) {
            _onWindowResize+=listener;
        }

        public void RemoveListener(
        ResizeHandler listener) {
            _onWindowResize-=listener;
        }

        protected override void OnRectTransformDimensionsChange() {
            if(_onWindowResize!=null) {
                _onWindowResize(Screen.width,Screen.height);
            }
        }
    }
}
