using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// Replaces the stack, after XNA's LoadingScreen: every scene is told to exit, and once they
    /// are gone and nothing is loading, the new scenes are added in order, the first at the bottom.
    /// The menu background stays under the new scenes unless they bring a background of their own.
    /// The two times fade the screen overlay in before the switch and out after it.
    /// </summary>
    public class LoadingScene : GameScene
    {
        private GameScene[] scenesToLoad;
        private int keptScenes;
        private bool loadingIsSlow;
        private float fadeOutTime;
        private TransitionPositionDelegate fadeIn;

        public static void LoadScene(SceneManager manager, bool loadingIsSlow, params GameScene[] scenes)
        {
            Load(manager, loadingIsSlow, 0f, 0f, null, scenes);
        }

        public static void LoadScene(SceneManager manager, bool loadingIsSlow, float fadeInTime, float fadeOutTime, params GameScene[] scenes)
        {
            Load(manager, loadingIsSlow, fadeInTime, fadeOutTime, null, scenes);
        }

        public static void LoadScene(SceneManager manager, bool loadingIsSlow, float fadeInTime, float fadeOutTime, Color fadeColor, params GameScene[] scenes)
        {
            Load(manager, loadingIsSlow, fadeInTime, fadeOutTime, fadeColor, scenes);
        }

        private static void Load(SceneManager manager, bool loadingIsSlow, float fadeInTime, float fadeOutTime, Color? fadeColor, GameScene[] scenes)
        {
            bool keepBackground = System.Array.Find(scenes, s => s is BackgroundScene) == null;
            int kept = 0;
            foreach (GameScene scene in manager.GetScenes())
            {
                if (keepBackground && scene.GetType() == typeof(BackgroundScene))
                {
                    kept++;
                    continue;
                }
                scene.ExitScene();
            }

            LoadingScene loading = GetScene<LoadingScene>();
            loading.keptScenes = kept;
            loading.scenesToLoad = scenes;
            loading.loadingIsSlow = loadingIsSlow;
            loading.fadeOutTime = fadeOutTime;
            if (fadeInTime > 0f)
            {
                loading.fadeIn = Ramp(fadeInTime, true);
                if (fadeColor.HasValue)
                {
                    manager.FadeInWithColor(loading.fadeIn, fadeColor.Value);
                }
                else
                {
                    manager.FadeIn(loading.fadeIn);
                }
            }
            if (loadingIsSlow)
            {
                manager.SetLoadingIndicator = true;
            }
            manager.AddScene(loading);
        }

        /// <summary>
        /// Runs from 0 to exactly 1 (or from 1 to exactly 0) over the seconds, from now on.
        /// </summary>
        private static TransitionPositionDelegate Ramp(float seconds, bool up)
        {
            float start = Time.time;
            return () =>
            {
                float t = Mathf.Clamp01((Time.time - start) / seconds);
                return up ? t : 1f - t;
            };
        }

        public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);

            if (GameSceneManager.SceneCount > keptScenes + 1 || GameSceneManager.Loading.IsLoading || fadeIn != null && fadeIn() < 1f)
            {
                return;
            }

            GameSceneManager.RemoveScene(this);
            foreach (GameScene scene in scenesToLoad)
            {
                if (scene != null)
                {
                    GameSceneManager.AddScene(scene);
                }
            }
            if (fadeOutTime > 0f)
            {
                GameSceneManager.FadeOut(Ramp(fadeOutTime, false));
            }
            if (loadingIsSlow)
            {
                GameSceneManager.SetLoadingIndicator = false;
            }
        }
    }
}
