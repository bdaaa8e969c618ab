namespace App.WrappedText
{
	/// <summary>
	/// A text label with int forms of its settings, for the wait scenes.
	/// </summary>
	public class LabelElement : App.TextLabels.TextLabel
	{
		private int characterSpacing;

		/// <summary>
		/// Kept only: a TextMesh has no letter spacing.
		/// </summary>
		public void SetCharacterSpacing (int spacing)
		{
			characterSpacing = spacing;
		}

		/// <summary>
		/// 0 Left, 1 Center, 2 Right, as UnityEngine.TextAlignment.
		/// </summary>
		public void SetAlignment (int alignment)
		{
			SetAlignment ((UnityEngine.TextAlignment)alignment);
		}
	}
}
