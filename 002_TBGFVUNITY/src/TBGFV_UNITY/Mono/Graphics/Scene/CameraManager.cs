/*
 * Moves the camera object: Move and SetPos change only x and y, Zoom shifts only z, and Reset
 * returns to the full position recorded in Awake.
 */
using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The camera: panning moves it in x and y, zooming moves it along z.
    /// </summary>
    public class CameraManager : MonoBehaviour
    {
        /// <summary>
        /// Captured once in Awake, so Reset relies on Awake having run.
        /// </summary>
        private Vector3 home;

        private void Awake()
        {
            home = transform.position;
        }

        public void Zoom(float zoom)
        {
            transform.position += new Vector3(0f, 0f, zoom);
        }

        public void Move(Vector2 delta)
        {
            transform.position += new Vector3(delta.x, delta.y, 0f);
        }

        /// <summary>
        /// Converting the position to Vector2 drops z.
        /// </summary>
        public Vector2 GetPos()
        {
            return transform.position;
        }

        public void SetPos(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        public void Reset()
        {
            transform.position = home;
        }
    }
}
