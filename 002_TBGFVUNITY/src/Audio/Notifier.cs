namespace Audio
{
    using UnityEngine;

    /// <summary>
    /// Receives the visual changes of one piece; nothing listens yet.
    /// </summary>
    internal class Notifier
    {
        internal void alz(int colorIndex)
        {
        }

        internal void alz(float progress)
        {
        }

        internal void alz(Vector3 euler)
        {
        }

        internal void a(int stateIndex)
        {
        }
    }
}
