using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// An effect whose sprite animation loops for its whole span. The speed is not used.
	/// </summary>
	internal class LoopingEffect : Effect
	{
		internal void Init(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, float speed)
		{
			Init(sprite, startFrame, endFrame, position, Vector2.zero, false);
		}

		internal void Init(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float speed)
		{
			Init(sprite, startFrame, endFrame, position, origin, flip);
		}

		internal AnimatedSprite GetRenderer()
		{
			return (AnimatedSprite)sprite;
		}
	}
}
