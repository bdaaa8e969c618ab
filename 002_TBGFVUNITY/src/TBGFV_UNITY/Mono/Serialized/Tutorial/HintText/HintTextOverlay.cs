using UnityEngine;

namespace TBGFV_UNITY.Mono.Serialized.Tutorial.HintText
{
    /// <summary>
    /// The root of the hint text shown over the scenes; hidden until a scene shows it.
    /// </summary>
    public class HintTextOverlay
    {
        private GameObject root;

        public HintTextOverlay(Transform parent, LoadingManager loader, int sortingLayer, int sortingOrder)
        {
            root = new GameObject("HintTextOverlay");
            root.transform.SetParent(parent, false);
            root.SetActive(false);
        }

        public void SetVisible(bool visible)
        {
            root.SetActive(visible);
        }
    }
}
