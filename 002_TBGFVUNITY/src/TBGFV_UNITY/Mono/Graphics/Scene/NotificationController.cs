using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The component on prefab "NotificationUI".
    /// </summary>
    public class NotificationController : MonoBehaviour
    {
    }
}
