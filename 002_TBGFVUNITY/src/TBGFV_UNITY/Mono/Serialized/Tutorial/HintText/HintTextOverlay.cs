/*
 * Builds a hidden text object under a given parent, then lets callers set its string and show or
 * hide it. The constructor makes a root object, gets a blue-font text object under it from the
 * loader, and puts its renderer in the given sorting layer and order.
 */
using TBGFV_UNITY.Graphics.Sprites.Lib;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Serialized.Tutorial.HintText
{
    /// <summary>
    /// The hint text shown over the scenes, in the game's blue text; hidden until a scene shows it.
    /// </summary>
    public class HintTextOverlay
    {
        private GameObject root;
        private TextMesh text;

        public HintTextOverlay(Transform parent, LoadingManager loader, int sortingLayer, int sortingOrder)
        {
            root = new GameObject("HintTextOverlay");
            root.transform.SetParent(parent, false);
            GameObject textObject = loader.GetTextObject(root.transform, GameFont.BlueText);
            text = textObject.GetComponent<TextMesh>();
            MeshRenderer renderer = textObject.GetComponent<MeshRenderer>();
            renderer.sortingLayerID = sortingLayer;
            renderer.sortingOrder = sortingOrder;
            // SetVisible later toggles this root, which also shows or hides the text object
            // beneath it.
            root.SetActive(false);
        }

        public void SetText(string hint)
        {
            text.text = hint;
        }

        public void SetVisible(bool visible)
        {
            root.SetActive(visible);
        }
    }
}
