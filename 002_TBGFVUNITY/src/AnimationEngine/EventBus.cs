using System;
using UnityEngine;
using WelteLor.MathHelper.Tween;

namespace AnimationEngine
{
	/// <summary>
	/// Applies tweens to effects. A tween does nothing before its start frame and holds its end
	/// value after its end frame, so tweens added in time order hand over to each other.
	/// </summary>
	internal class EventBus
	{
		internal enum TweenProperty
		{
			/// <summary>x position, pixels.</summary>
			e,
			/// <summary>y position, pixels.</summary>
			F,
			/// <summary>One-frame placement: start is x and change is y.</summary>
			E,
			/// <summary>x scale.</summary>
			g,
			/// <summary>y scale.</summary>
			H,
			/// <summary>Alpha.</summary>
			f,
			/// <summary>Rotation in degrees.</summary>
			i,
			/// <summary>Spin in whole turns.</summary>
			I,
			/// <summary>A generic value; nothing shows it.</summary>
			A,
			/// <summary>A 0 to 100 value; nothing shows it.</summary>
			J,
			/// <summary>Sound only.</summary>
			L,
			/// <summary>Plays the animation whose hash is in the tween's animationHash.</summary>
			N,
			/// <summary>Shakes; nothing shows them.</summary>
			a,
			B,
			b,
			d
		}

		private static EventBus instance;

		internal static EventBus Instance()
		{
			return instance ?? (instance = new EventBus());
		}

		/// <summary>
		/// Applies the tween at the effect's local time, localTime. Its clip plays once, on the first
		/// frame at or after the tween's start.
		/// </summary>
		internal void Apply(Effect effect, TweenEffect tween)
		{
			double time = effect.localTime;
			if (time < tween.startFrame)
			{
				return;
			}
			if (tween.clip != null && !tween.clipPlayed)
			{
				tween.clipPlayed = true;
				Audio.SoundManager.Instance.PlayClip(tween.clip);
			}
			double length = tween.endFrame - tween.startFrame;
			double progress = length > 0 && time < tween.endFrame ? (time - tween.startFrame) / length : 1;
			float value = (float)(tween.start + tween.change * Ease(tween.tweenType, progress));
			Vector2 position = effect.PositionPx();
			Vector2 scale = effect.Scale();
			switch (tween.property)
			{
				case TweenProperty.e:
					effect.SetPositionPx(new Vector2(value, position.y));
					break;
				case TweenProperty.F:
					effect.SetPositionPx(new Vector2(position.x, value));
					break;
				case TweenProperty.E:
					effect.SetPositionPx(new Vector2((float)tween.start, (float)tween.change));
					break;
				case TweenProperty.g:
					effect.SetScale(new Vector2(value, scale.y));
					break;
				case TweenProperty.H:
					effect.SetScale(new Vector2(scale.x, value));
					break;
				case TweenProperty.f:
					effect.SetAlpha(value);
					break;
				case TweenProperty.i:
					effect.SetRotation(value);
					break;
				case TweenProperty.I:
					effect.SetRotation(value * 360f);
					break;
				case TweenProperty.N:
					AnimatedSprite sprite = effect.sprite as AnimatedSprite;
					if (sprite != null)
					{
						sprite.Play(tween.animationHash);
					}
					break;
			}
		}

		/// <summary>
		/// Maps progress 0..1 to eased progress 0..1.
		/// </summary>
		private static double Ease(TweenType type, double t)
		{
			switch (type)
			{
				case TweenType.Exponential:
					return t >= 1 ? 1 : 1 - Math.Pow(2, -10 * t);
				case TweenType.QuadraticIn:
					return t * t;
				case TweenType.QuadraticOutIn:
					return t < 0.5 ? 0.5 - 0.5 * (1 - 2 * t) * (1 - 2 * t) : 0.5 + 0.5 * (2 * t - 1) * (2 * t - 1);
				case TweenType.CubicOut:
					return 1 - Math.Pow(1 - t, 3);
				case TweenType.Elastic:
					return t <= 0 || t >= 1 ? t : Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1;
				default:
					return t;
			}
		}
	}
}
