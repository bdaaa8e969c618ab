using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// An effect whose local time wraps every loopLength frames, so its tweens repeat. The speed
	/// is not used.
	/// </summary>
	internal class FramedEffect : Effect
	{
		private float loopLength;

		internal void Init(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, float loopLength, float speed)
		{
			Init(sprite, startFrame, endFrame, position, Vector2.zero, false, loopLength, speed);
		}

		internal void Init(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float loopLength, float speed)
		{
			Init(sprite, startFrame, endFrame, position, origin, flip);
			this.loopLength = loopLength;
		}

		protected override double LocalTime(double time)
		{
			return time % loopLength;
		}

		internal AnimatedSprite GetRenderer()
		{
			return (AnimatedSprite)sprite;
		}
	}
}
