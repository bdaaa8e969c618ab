using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public class BButton : Button
    {
        /// <summary>
        /// Presses the button from code, as a click would.
        /// </summary>
        public void Press()
        {
            onClick.Invoke();
        }
    }
}
