using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The large rank number.
    /// </summary>
    public class RankDisplay : MonoBehaviour
    {
        public void Move(Vector2 delta)
        {
            transform.localPosition += new Vector3(delta.x, delta.y, 0f);
        }

        public void UpdateDisplay()
        {
        }
    }
}
