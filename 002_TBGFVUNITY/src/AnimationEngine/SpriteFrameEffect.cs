using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// A FramedEffect over a plain sprite: its local time wraps every loopLength frames. The
	/// speed is not used.
	/// </summary>
	internal class SpriteFrameEffect : Effect
	{
		private float loopLength;

		internal void Init(PortraitController sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float loopLength, float speed)
		{
			Init(sprite, startFrame, endFrame, position, origin, flip);
			this.loopLength = loopLength;
		}

		protected override double LocalTime(double time)
		{
			return time % loopLength;
		}

		internal PortraitController GetRenderer()
		{
			return sprite;
		}
	}
}
