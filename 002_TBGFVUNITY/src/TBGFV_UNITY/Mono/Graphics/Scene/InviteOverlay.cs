using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The root of the invitation overlay, under the overlay canvas.
    /// </summary>
    public class InviteOverlay
    {
        public InviteOverlay(Transform parent, LoadingManager loader, int sortingLayer, int sortingOrder)
        {
            new GameObject("InviteOverlay").transform.SetParent(parent, false);
        }
    }
}
