using UnityEngine.EventSystems;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public class MenuInput
    {
        /// <summary>
        /// Turns UI menu navigation on or off.
        /// </summary>
        public void AllowInput(bool allow)
        {
            EventSystem.current.enabled = allow;
        }
    }
}
