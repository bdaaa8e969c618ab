/*
 * Fades one of two screen-border overlays, found by name in the scene, by setting the alpha of
 * every CanvasRenderer under it. The current and currentRenderer fields name the overlay that the
 * Show and FadeActive methods act on, and the specific fade methods reassign them too. Each fade
 * runs as a coroutine that sets the alpha once per frame, either read from a
 * TransitionPositionDelegate or stepped by elapsed time, and deactivates the overlay once it
 * reaches zero. Awake must run before any other method.
 */
using WelteLor.TBGFV;
using System.Collections;
using UnityEngine;
using TBGFV_UNITY.GameStateManager;
using TBGFV_UNITY.SceneStateManager;


namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public class LetterboxManager : MonoBehaviour
    {

        #region my crap
        private const float DEFAULT_SPEED = 1f;

        private GameObject nebula;
        private GameObject blackbar;

        /// <summary>
        /// Overlay that FadeActiveBorders and FadeActiveBordersByAlpha fade; currentRenderer holds
        /// the renderers they hand to the coroutine.
        /// </summary>
        private GameObject current;
        private CanvasRenderer[] currentRenderer;


        private CanvasRenderer[] nebulaRenderer;
        private CanvasRenderer[] blackbarRenderer;

        void Awake()
        {
            nebula = GameObject.Find("SpaeraBorders");
            blackbar = GameObject.Find("BlackBorders");
            nebulaRenderer = nebula.GetComponentsInChildren<CanvasRenderer>();
            blackbarRenderer = blackbar.GetComponentsInChildren<CanvasRenderer>();
            // Both arrays are indexed by the nebula count, so the black border overlay needs at
            // least as many CanvasRenderers as the nebula one; every fade loop below is bounded
            // the same way.
            for (int i = 0; i < nebulaRenderer.Length; i++)
            {
                nebulaRenderer[i].SetAlpha(0);
                blackbarRenderer[i].SetAlpha(0);

            }
            // Both overlays start hidden and fully transparent, with the nebula overlay as the
            // current one.
            nebula.SetActive(false);
            blackbar.SetActive(false);
            current = nebula;
            currentRenderer = nebulaRenderer;
        }

        public void ShowBlackBorders()
        {
            // Hides the previously current overlay but leaves the new one inactive; it appears
            // only when a fade method calls SetActive(true).
            current.SetActive(false);
            current = blackbar;
            currentRenderer = blackbarRenderer;
        }

        public void ShowSphereBorders()
        {
            current.SetActive(false);
            current = nebula;
            currentRenderer = nebulaRenderer;
        }

        public void FadeActiveBorders(TransitionPositionDelegate test, float targetAlpha)
        {
            current.SetActive(true);
            StartCoroutine(RunBlackBarLerp(test, targetAlpha, currentRenderer, current));
        }

        public void FadeSphereBorders(TransitionPositionDelegate func, float targetAlpha)
        {
            // Selects and activates the nebula overlay without deactivating the one that was
            // current before.
            current = nebula;
            currentRenderer = nebulaRenderer;
            nebula.SetActive(true);

            StartCoroutine(RunBlackBarLerp(func, targetAlpha, nebulaRenderer, nebula));
        }

        public void FadeBlackBorders(TransitionPositionDelegate func, float targetAlpha)
        {
            current = blackbar;
            currentRenderer = blackbarRenderer;
            blackbar.SetActive(true);

            StartCoroutine(RunBlackBarLerp(func, targetAlpha, blackbarRenderer, blackbar));
        }

        public void FadeActiveBordersByAlpha(float startAlpha, float targetAlpha, float speed = DEFAULT_SPEED)
        {
            current.SetActive(true);

            StartCoroutine(FadeTimedRoutine(startAlpha, targetAlpha, currentRenderer, current, speed));

        }

        public void FadeSphereBordersByAlpha(float startAlpha, float targetAlpha, float speed = DEFAULT_SPEED)
        {
            currentRenderer = nebulaRenderer;

            nebula.SetActive(true);

            StartCoroutine(FadeTimedRoutine(startAlpha, targetAlpha, nebulaRenderer, nebula, speed));

        }

        public void FadeBlackBordersByAlpha(float startAlpha, float targetAlpha, float speed = DEFAULT_SPEED)
        {
            currentRenderer = blackbarRenderer;

            blackbar.SetActive(true);

            StartCoroutine(FadeTimedRoutine(startAlpha, targetAlpha, blackbarRenderer, blackbar, speed));
        }

        /// <summary>
        /// Each frame reads the alpha from func and applies it, so the delegate alone sets the pace
        /// of the fade.
        /// </summary>
        IEnumerator RunBlackBarLerp(TransitionPositionDelegate func, float targetAlpha, CanvasRenderer[] renderers, GameObject borders)
        {
            float alpha = func();
            for (int i = 0; i < nebulaRenderer.Length; i++)
            {
                renderers[i].SetAlpha(alpha);
            }

            while (true)
            {
                alpha = func();
                for (int i = 0; i < nebulaRenderer.Length; i++)
                {
                    renderers[i].SetAlpha(alpha);
                }

                // Only targets of exactly 1 or 0 end the loop; with any other targetAlpha the
                // coroutine keeps following func every frame.
                if ((targetAlpha == 1f && alpha >= targetAlpha) ||
                    (targetAlpha == 0f && alpha <= targetAlpha))
                {
                    break;
                }

                yield return null;
            }

            // A finished fade-out deactivates the overlay; a fade-in leaves it active.
            if (targetAlpha == 0f)
            {
                borders.SetActive(false);
            }
        }

        public IEnumerator FadeTimedRoutine(float startAlpha, float targetAlpha, CanvasRenderer[] renderers, GameObject borders, float speed)
        {
            // Alpha moves by speed * alphaDelta per second, so a fade takes about 1/speed seconds:
            // start 0, target 1, speed 2 gives delta 1, about 0.033 per frame at 60 fps, reaching
            // 1 after roughly 0.5 s.
            float alphaDelta = targetAlpha - startAlpha;
            float alpha = startAlpha;

            for (int i = 0; i < nebulaRenderer.Length; i++)
            {
                renderers[i].SetAlpha(startAlpha);
            }

            while (true)
            {
                alpha = alpha + speed * Time.deltaTime * alphaDelta;

                for (int i = 0; i < nebulaRenderer.Length; i++)
                {
                    renderers[i].SetAlpha(alpha);
                }

                // The last step can overshoot, e.g. to 1.02, and that value is still applied
                // before the check ends the loop.
                if ((targetAlpha == 0f && alpha <= 0f) ||
                    (targetAlpha == 1f && alpha >= 1f))
                {
                    break;
                }

                yield return null;
            }


            if (targetAlpha == 0f)
            {
                borders.SetActive(false);
            }
        }

        #endregion


    }
}
