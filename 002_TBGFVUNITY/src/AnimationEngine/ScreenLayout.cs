using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// The 1920x1080 pixel screen at 100 pixels per world unit.
	/// </summary>
	internal static class ScreenLayout
	{
		/// <summary>
		/// Lane element state ids are these values cast to int; lanes start in Bottom (4).
		/// </summary>
		internal enum Anchor
		{
			Left,
			Top,
			Right,
			Center,
			Bottom
		}

		/// <summary>
		/// World position of the pixel origin: world = pixel / 100 - TopLeft, with y negated.
		/// </summary>
		internal static readonly Vector2 TopLeft = new Vector2(9.6f, 5.4f);

		/// <summary>
		/// The screen centre in pixels.
		/// </summary>
		internal static readonly Vector2 Origin = new Vector2(960f, 540f);

		/// <summary>
		/// Text size factor per wrap pixel, so the default 500-pixel wrap gives a character size
		/// of 1 at any scale. The font does not change it.
		/// </summary>
		internal static float TextSizeFactor(Font font, float scale)
		{
			return scale / 500f;
		}
	}
}
