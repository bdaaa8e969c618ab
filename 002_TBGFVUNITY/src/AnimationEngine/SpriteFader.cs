using UnityEngine;

namespace AnimationEngine
{
	internal static class SpriteFader
	{
		/// <summary>
		/// Keeps the colour and changes only the alpha.
		/// </summary>
		internal static void SetAlpha(SpriteRenderer renderer, float alpha)
		{
			Color color = renderer.color;
			color.a = alpha;
			renderer.color = color;
		}
	}
}
