namespace Audio
{
    using UnityEngine;

    /// <summary>
    /// Receives the visual changes of one piece; nothing listens yet.
    /// </summary>
    internal class Notifier
    {
        internal void OnColorIndexChanged(int colorIndex)
        {
        }

        internal void OnProgressChanged(float progress)
        {
        }

        internal void OnRotationChanged(Vector3 euler)
        {
        }

        internal void OnStateIndexChanged(int stateIndex)
        {
        }
    }
}
