using System;
using TBGFV_UNITY.Mono.Graphics.Scene;

namespace AnimationEngine
{
	internal partial class SceneController
	{
		private Action<bool> resultWatcher;
		private ResultModel lastResult;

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
		/// The result of the last match that ended.
		/// </summary>
		internal ResultModel GetLastResult()
		{
			return lastResult;
		}

		/// <summary>
		/// Ends the finished match's stage with a success, which shows its result screen.
		/// </summary>
		internal void EndMatch(ResultModel result)
		{
			lastResult = result;
			gameResultScene = GameScene.GetScene<GameResultScene>();
			gameResultScene.SetSceneManager(sceneManager);
			gameResultScene.Configure(result, resultWatcher);
			endStage(true);
		}
	}
}
