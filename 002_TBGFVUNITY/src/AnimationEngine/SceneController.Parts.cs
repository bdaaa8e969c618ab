namespace AnimationEngine
{
	internal partial class SceneController
	{
		/// <summary>
		/// Clears the amulet and category info of the current save; no save keeps them yet.
		/// </summary>
		private void resetAmuletInfoAndCategoryInfoOnCurrentSave()
		{
		}
	}
}
