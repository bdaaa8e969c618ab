using UnityEngine;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The text window of prefab "TextWindowUI": a CanvasGroup and a background Image on its root,
    /// with the Text in a child. Positions are centred-canvas coordinates, (0,0) being the centre.
    /// </summary>
    public class BlankWindowController : MonoBehaviour
    {
        public bool DESTROY_ON_EXIT = true;
        public bool mAutoSelect = true;
        /// <summary>
        /// False shows the window at full alpha instead of fading it with the scene.
        /// </summary>
        public bool isfading = true;

        public CanvasGroup GetCanvasGroup()
        {
            return GetComponent<CanvasGroup>();
        }

        public Image GetBackground()
        {
            return GetComponent<Image>();
        }

        public void SetWindowPos(Vector2 position)
        {
            transform.localPosition = position;
        }

        public void SetTextWindowDim(float width, float height)
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        }

        public void Move(Vector2 delta)
        {
            SetWindowPos((Vector2)transform.localPosition + delta);
        }

        public void UpdateTransition(float alpha)
        {
            GetCanvasGroup().alpha = alpha;
        }
    }
}
