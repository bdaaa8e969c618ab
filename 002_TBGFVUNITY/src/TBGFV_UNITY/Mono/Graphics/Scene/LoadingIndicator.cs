/*
 * Shows or hides the indicator by activating or deactivating its own game object.
 */
using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public class LoadingIndicator : MonoBehaviour
    {
        public void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }
    }
}
