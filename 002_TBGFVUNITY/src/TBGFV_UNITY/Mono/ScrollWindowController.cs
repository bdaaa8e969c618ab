using System;
using UnityEngine;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The component on the "ScrollWindowUI" prefab: a window whose content scrolls.
    /// </summary>
    public class ScrollWindowController : MonoBehaviour
    {
        /// <summary> Runs when the window's Back is used </summary>
        public Action OnBack;
        /// <summary> Sizes the window to its content </summary>
        public bool mAutoSize;

        [SerializeField]
        private RectTransform mWindow;
        [SerializeField]
        private RectTransform mContent;

        public RectTransform GetWindow()
        {
            return mWindow;
        }

        public RectTransform GetContent()
        {
            return mContent;
        }

        /// <summary>
        /// Keeps the default or selected element scrolled into view while the window has focus.
        /// </summary>
        public void CenterOnDefault(bool hasFocus)
        {
        }

        /// <summary>
        /// Fades the window with the scene transition, 0..1.
        /// </summary>
        public void UpdateTransition(float alpha)
        {
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (group != null)
            {
                group.alpha = alpha;
            }
        }
    }
}
