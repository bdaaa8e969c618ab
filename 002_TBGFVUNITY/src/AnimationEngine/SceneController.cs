/*
 * Lazily created singleton that ends a stage through the StringBuilderUtil progress object. On
 * success it shows the result scene. On failure it resets mode and save info, then loads the main
 * menu through LoadingScene with the attached scene manager. AttachSceneManager must therefore run
 * before a failed stage ends.
 */
using System;
using TBGFV_UNITY.Mono.Graphics.Scene;

namespace AnimationEngine
{
	internal partial class SceneController
	{
		private static SceneController _instance;
		private StringBuilderUtil gameProgress;
		private SceneManager sceneManager;
		private GameResultScene gameResultScene;

		public SceneController ()
		{
			if(_instance != null) {
				// The constructor throws once an instance exists, so GetInstance is the only
				// repeatable way to obtain one.
				throw new Exception("Error: Instantiation failed: Use ***.getInstance() instead of new.");
			}
			gameProgress = StringBuilderUtil.getInstance();
		}
		
		internal static SceneController GetInstance() {
			if(_instance == null) {
				_instance = new SceneController();
			}
			return _instance;
		}
		
		public bool IsSceneBusy { get; private set; }

		/// <summary>
		/// Returns this so the call can be chained after GetInstance.
		/// </summary>
		public SceneController AttachSceneManager(SceneManager sceneManager) {
			this.sceneManager = sceneManager;
			return this;
		}

		private string regionName = string.Empty;

		private void endStage(bool success = true)
		{
			StringBuilderUtil.getInstance().endStage(success);
			if(success){
				gameResultScene.ShowResult();
			}else{
				StringBuilderUtil.getInstance().resetMR2Mode();
				resetAmuletInfoAndCategoryInfoOnCurrentSave();
				LoadingScene.LoadScene(sceneManager, true, new GameScene[] {GameScene.GetScene<MainMenuScene>()});
			}
		}
	}
}
