using System;
using TBGFV_UNITY.Mono.Graphics.Scene;

namespace AnimationEngine
{
	internal partial class SceneController
	{
		private Action<bool> resultWatcher;

		/// <summary>
		/// Clears the amulet and category info of the current save; no save keeps them yet.
		/// </summary>
		private void resetAmuletInfoAndCategoryInfoOnCurrentSave()
		{
		}

		/// <summary>
		/// The mode that starts a match is told, from the result screen, whether to play again.
		/// </summary>
		internal void SetResultWatcher(Action<bool> watcher)
		{
			resultWatcher = watcher;
		}

		/// <summary>
		/// Ends the finished match's stage with a success, which shows its result screen.
		/// </summary>
		internal void EndMatch(ResultModel result)
		{
			gameResultScene = GameScene.GetScene<GameResultScene>();
			gameResultScene.SetSceneManager(sceneManager);
			gameResultScene.Configure(result, resultWatcher);
			endStage(true);
		}
	}
}
