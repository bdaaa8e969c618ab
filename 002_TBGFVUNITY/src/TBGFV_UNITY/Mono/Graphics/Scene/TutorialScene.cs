/*
 * Puts the "TutorialLauncherUI" clone on the main canvas and shows the leaderboard's return hint.
 * Button 3 from either player, or system button 10, loads the main menu through a loading scene.
 * Exit hides the hint and destroys the launcher.
 */
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The tutorial launcher, with the hint text telling how to leave; Back returns to the main menu.
    /// </summary>
    public class TutorialScene : GameScene
    {
        private GameObject mLauncher;

        public override void Load()
        {
            mLauncher = GameSceneManager.Loading.ClonePrefab(null, "TutorialLauncherUI");
            mLauncher.transform.SetParent(GameSceneManager.MainCanvas.transform, false);
            GameSceneManager.HintOverlay.SetText(LeaderboardScene.ReturnHint);
            GameSceneManager.HintOverlay.SetVisible(true);
        }

        public override void HandleInput()
        {
            if (InputManager.CheckButtonDown(3, PlayerNum.One)
                || InputManager.CheckButtonDown(3, PlayerNum.Two)
                || InputManager.IsSystemButtonDown(10))
            {
                LoadingScene.LoadScene(GameSceneManager, true, GetScene<MainMenuScene>());
            }
        }

        /// <summary>
        /// The hint overlay belongs to the scene manager, not this scene, so it stays on over the
        /// next scene unless it is hidden here.
        /// </summary>
        public override void Exit()
        {
            GameSceneManager.HintOverlay.SetVisible(false);
            Destroy(mLauncher);
        }
    }
}
