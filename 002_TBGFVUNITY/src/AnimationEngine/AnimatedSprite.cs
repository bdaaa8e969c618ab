using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// A sprite with named animations. The selected animation is kept by its hash; the sheet's
	/// frames count as one clip played at 60 frames per second.
	/// </summary>
	internal class AnimatedSprite : PortraitController
	{
		private int animation;

		internal void Play(string animationName)
		{
			Play(Animator.StringToHash(animationName));
		}

		internal void Play(int animationHash)
		{
			animation = animationHash;
		}

		/// <summary>
		/// Shows a fixed frame instead of an animation.
		/// </summary>
		internal void ShowFrame(int frame)
		{
			animation = 0;
			SetSprite(frame);
		}

		/// <summary>
		/// The clip length in seconds.
		/// </summary>
		internal float ClipLength()
		{
			return data != null ? data.Sprites.Length / 60f : 0f;
		}

		/// <summary>
		/// The number of times the clip plays.
		/// </summary>
		internal float PlayCount()
		{
			return 1f;
		}

		internal override EffectKind GetKind()
		{
			return EffectKind.Movable;
		}
	}
}
