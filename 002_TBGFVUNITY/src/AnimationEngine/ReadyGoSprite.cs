using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// The general single-sprite effect. The flag and speed are not used.
	/// </summary>
	internal class ReadyGoSprite : Effect
	{
		private float clipLeft;
		private float clipRight;

		internal void Init(PortraitController sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, bool flag, float speed)
		{
			Init(sprite, startFrame, endFrame, position, origin, flip);
			clipLeft = 0f;
			clipRight = 0f;
		}

		internal void Init(PortraitController sprite, int startFrame, int endFrame, Vector2 position, bool flag)
		{
			Init(sprite, startFrame, endFrame, position, Vector2.zero, false, flag, 1f);
		}

		internal PortraitController GetRenderer()
		{
			return sprite;
		}

		/// <summary>
		/// The point, in pixels from the sprite's centre, that stays in place while the effect
		/// scales and turns.
		/// </summary>
		internal void SetPivot(Vector2 pivot)
		{
			this.pivot = pivot;
			Refresh();
		}

		/// <summary>
		/// The two halves of a split word are clipped at 50 percent, one from each side. The clip
		/// is only kept, since nothing is drawn.
		/// </summary>
		internal void SetClipLeft(float percent)
		{
			clipLeft = percent;
		}

		internal void SetClipRight(float percent)
		{
			clipRight = percent;
		}
	}
}
