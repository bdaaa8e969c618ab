using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// A one-shot effect playing one animation of its sprite over its span. The speed is not
	/// used.
	/// </summary>
	internal class AnimatedEffect : Effect
	{
		internal void Init(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, float speed)
		{
			Init(sprite, startFrame, endFrame, position, Vector2.zero, false);
		}

		internal void Init(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float speed)
		{
			Init(sprite, startFrame, endFrame, position, origin, flip);
		}

		/// <summary>
		/// The angle is negated when mirrored.
		/// </summary>
		internal void SetAngle(float angle, bool mirrored)
		{
			SetRotation(mirrored ? -angle : angle);
		}

		internal AnimatedSprite GetRenderer()
		{
			return (AnimatedSprite)sprite;
		}
	}
}
