using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public class LoadingIndicator : MonoBehaviour
    {
        public void A(bool visible)
        {
            gameObject.SetActive(visible);
        }
    }
}
