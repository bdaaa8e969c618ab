using System;
using System.Collections;
using AnimationEngine;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// A full-screen cover over the scenes. Its alpha and its grey level (0 black, 1 white) each run
    /// from one value to another over some seconds; it starts clear.
    /// </summary>
    public class ScreenFader : MonoBehaviour
    {
        private SpriteRenderer cover;

        private void Awake()
        {
            cover = SpriteFactory.CreateRect(gameObject, new Color(0f, 0f, 0f, 0f), new Vector3(1920, 1920, 1), "FaderPixel", "CameraUI");
            cover.sortingOrder = 4;
        }

        public void TransitionAlpha(float from, float to, float seconds)
        {
            StartCoroutine(Run(from, to, seconds, alpha => SpriteFader.SetAlpha(cover, alpha)));
        }

        public void TransitionColor(float from, float to, float seconds)
        {
            StartCoroutine(Run(from, to, seconds, grey => cover.color = new Color(grey, grey, grey, cover.color.a)));
        }

        public Color GetState()
        {
            return cover.color;
        }

        private static IEnumerator Run(float from, float to, float seconds, Action<float> apply)
        {
            for (float t = 0f; t < seconds; t += Time.deltaTime)
            {
                apply(Mathf.Lerp(from, to, t / seconds));
                yield return null;
            }
            apply(to);
        }
    }
}
