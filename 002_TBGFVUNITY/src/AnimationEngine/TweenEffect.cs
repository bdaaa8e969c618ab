using UnityEngine;
using WelteLor.MathHelper.Tween;
using TweenProperty = AnimationEngine.EventBus.TweenProperty;

namespace AnimationEngine
{
	/// <summary>
	/// One property animated from start to start + change over [startFrame, endFrame] of its
	/// effect's local frames. EventBus applies it.
	/// </summary>
	public class TweenEffect
	{
		internal TweenProperty property;
		internal double start;
		internal double change;
		internal double startFrame;
		internal double endFrame;
		internal TweenType tweenType;
		internal AudioClip clip;
		internal bool clipPlayed;
		/// <summary>
		/// The animation hash of a TweenProperty.N tween.
		/// </summary>
		internal int animationHash;

		internal void Init(TweenProperty property, double start, double change, double startFrame, double endFrame, TweenType tweenType, AudioClip clip)
		{
			this.property = property;
			this.start = start;
			this.change = change;
			this.startFrame = startFrame;
			this.endFrame = endFrame;
			this.tweenType = tweenType;
			this.clip = clip;
			clipPlayed = false;
			animationHash = 0;
		}

		internal double GetEndFrame()
		{
			return endFrame;
		}
	}
}
