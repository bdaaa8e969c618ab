/*
 * Hands out one lazily created shared instance that holds a visibility flag. The flag starts false
 * and only Hide assigns it, so IsVisible always returns false here.
 */
namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The in-match HUD overlay.
    /// </summary>
    public class HudPanel
    {
        private static HudPanel instance;
        private bool visible;

        public static HudPanel GetInstance()
        {
            if (instance == null)
            {
                instance = new HudPanel();
            }
            return instance;
        }

        public bool IsVisible()
        {
            return visible;
        }

        public void Hide()
        {
            visible = false;
        }
    }
}
