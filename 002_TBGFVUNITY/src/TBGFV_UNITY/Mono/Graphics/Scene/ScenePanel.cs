using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// A UI panel that slides by an offset from where it was built and fades through its
    /// CanvasGroup. Mirrored negates the offset's x.
    /// </summary>
    public class ScenePanel : MonoBehaviour
    {
        private Vector3 home;

        private void Awake()
        {
            home = transform.localPosition;
        }

        public void SetPosition(Vector2 offset, bool mirrored)
        {
            transform.localPosition = home + new Vector3(mirrored ? -offset.x : offset.x, offset.y, 0f);
        }

        public void SetAlpha(float alpha)
        {
            GetComponent<CanvasGroup>().alpha = alpha;
        }
    }
}
