using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// The game board of one player.
	/// </summary>
	internal class GridBase
	{
		/// <summary>
		/// The animation of the shared board marker.
		/// </summary>
		internal static int sharedMarkerAnimation = Animator.StringToHash("sharedMarker");

		/// <summary>
		/// The frame of the "blockTiles" sprite that this board's tiles show.
		/// </summary>
		internal int tileFrame;

		private Vector2 position;

		internal Vector2 GetPosition()
		{
			return position;
		}
	}
}
