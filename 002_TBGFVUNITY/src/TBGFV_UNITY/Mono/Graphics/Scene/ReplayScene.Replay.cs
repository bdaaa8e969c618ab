using AnimationEngine;
using TBGFV.DataModel;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class ReplayScene
    {
        private Replay replay;
        private ReplayMap combatMap;

        /// <summary>
        /// The replay Load plays.
        /// </summary>
        public ReplayScene SetReplay(Replay replay)
        {
            this.replay = replay;
            return this;
        }

        /// <summary>
        /// Once the last step has played, the menu background and the main menu come back.
        /// </summary>
        private void Update()
        {
            if (replay != null && replay.IsOver() && IsIdle())
            {
                UnityEngine.Debug.Log("Replay ended: " + replay);
                BackgroundScene background = GetScene<BackgroundScene>();
                background.SetSpriteBackground(GameSession.GetInstance().MenuBackground(), 1920, 1920);
                LoadingScene.LoadScene(GameSceneManager, false, background, GetScene<MainMenuScene>());
            }
        }
    }
}
