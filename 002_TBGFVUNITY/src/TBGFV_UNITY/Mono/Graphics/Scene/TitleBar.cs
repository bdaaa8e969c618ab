using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The screen-title bar the menu scenes share; it fades with the scene showing it.
    /// </summary>
    public class TitleBar
    {
        private CanvasGroup group;

        public TitleBar(Transform parent)
        {
            GameObject bar = new GameObject("TitleBar");
            bar.transform.SetParent(parent, false);
            group = bar.AddComponent<CanvasGroup>();
            bar.SetActive(false);
        }

        public void SetVisible(bool visible)
        {
            group.gameObject.SetActive(visible);
        }

        public void MyUpdate()
        {
        }

        public void SetAlpha(float alpha)
        {
            group.alpha = alpha;
        }
    }
}
