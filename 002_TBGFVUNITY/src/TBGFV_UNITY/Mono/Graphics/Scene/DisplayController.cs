/*
 * Changes the screen resolution and refresh rate, keeping the current full-screen setting as it
 * is.
 */
using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public class DisplayController
    {
        public void SetResolution(int width, int height, int refreshRate)
        {
            Screen.SetResolution(width, height, Screen.fullScreen, refreshRate);
        }
    }
}
