namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class StoryEndingScene
    {
        /// <summary>
        /// The ending leaves for the main menu.
        /// </summary>
        protected override void OnProceed()
        {
            LoadingScene.LoadScene(GameSceneManager, true, GetScene<MainMenuScene>());
        }
    }
}
