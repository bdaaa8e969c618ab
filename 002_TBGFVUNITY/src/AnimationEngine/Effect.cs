using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// Base of every timeline effect. It lives over [startFrame, endFrame] in its parent's frames, and its
	/// tweens run in local frames (localTime = frame - startFrame). Positions are in 1920x1080 pixels, top left
	/// origin, y down. An effect that owns a sprite pushes its state to it on every change.
	/// </summary>
	public class Effect
	{
		protected int startFrame;
		protected int endFrame;
		protected internal double localTime;
		protected List<TweenEffect> tweens = new List<TweenEffect>();
		protected Vector2 scale = Vector2.one;
		protected float alpha = 1f;
		protected bool visible;

		internal PortraitController sprite;
		protected Vector2 pivot;
		private Vector2 position;
		private float rotation;
		private int sortingLayerId;
		private int sortingOrder;
		private int lyricStateId;
		private int lyricRow;
		private float elapsedSeconds;

		/// <summary>
		/// Every init method of a pooled effect ends here, so old tweens and state are dropped.
		/// The flag is not used.
		/// </summary>
		protected internal void Init(int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, bool flag, float speed)
		{
			this.startFrame = startFrame;
			this.endFrame = endFrame;
			localTime = 0;
			tweens.Clear();
			scale = Vector2.one;
			alpha = 1f;
			visible = false;
			pivot = Vector2.zero;
			rotation = 0f;
			sortingLayerId = 0;
			sortingOrder = 0;
			elapsedSeconds = 0f;
			SetPositionPx(PortraitController.MirroredOffset(position, origin, flip));
		}

		/// <summary>
		/// The init of the effects that own a sprite: the effect places and shows the sprite.
		/// </summary>
		protected void Init(PortraitController sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip)
		{
			this.sprite = sprite;
			Init(startFrame, endFrame, position, origin, flip, false, 1f);
		}

		internal void AddTween(TweenEffect tween)
		{
			tweens.Add(tween);
		}

		internal List<TweenEffect> GetTweens()
		{
			return tweens;
		}

		public int StartFrame()
		{
			return startFrame;
		}

		public int EndFrame()
		{
			return endFrame;
		}

		public int FrameCount()
		{
			return endFrame - startFrame;
		}

		public virtual bool GetVisible()
		{
			return visible;
		}

		public virtual void SetVisible(bool visible)
		{
			this.visible = visible;
			Refresh();
		}

		public virtual int SortingLayerId()
		{
			return sortingLayerId;
		}

		public virtual void SetSortingLayerId(int layer)
		{
			sortingLayerId = layer;
			if (sprite != null)
			{
				sprite.SetSortingLayer(layer);
			}
		}

		public virtual int SortingOrder()
		{
			return sortingOrder;
		}

		public virtual void SetSortingOrder(int order)
		{
			sortingOrder = order;
			if (sprite != null)
			{
				sprite.SetSortingOrder(order);
			}
		}

		public virtual int ApplySortingOrder(int order)
		{
			SetSortingOrder(order);
			return order;
		}

		public virtual Vector2 PositionPx()
		{
			return position;
		}

		public virtual void SetPositionPx(Vector2 position)
		{
			this.position = position;
			Refresh();
		}

		public virtual float Rotation()
		{
			return rotation;
		}

		public virtual void SetRotation(float degrees)
		{
			rotation = degrees;
			Refresh();
		}

		public virtual Vector2 Scale()
		{
			return scale;
		}

		public virtual void SetScale(Vector2 scale)
		{
			this.scale = scale;
			Refresh();
		}

		public virtual float Alpha()
		{
			return alpha;
		}

		public virtual void SetAlpha(float alpha)
		{
			this.alpha = alpha;
			Refresh();
		}

		/// <summary>
		/// Shows the effect only inside its span and applies every tween at the local time.
		/// </summary>
		public virtual void SetValue(double frame)
		{
			bool inside = frame >= startFrame && frame <= endFrame;
			SetVisible(inside);
			if (inside)
			{
				localTime = LocalTime(frame - startFrame);
				for (int i = 0; i < tweens.Count; i++)
				{
					EventBus.Instance().Apply(this, tweens[i]);
				}
			}
		}

		/// <summary>
		/// Looping effects wrap the local time here.
		/// </summary>
		protected virtual double LocalTime(double time)
		{
			return time;
		}

		public virtual void Reset()
		{
		}

		/// <summary>
		/// Puts the sprite where the pivot, scaled and turned clockwise with the effect, lands on
		/// the effect's position.
		/// </summary>
		protected void Refresh()
		{
			if (sprite == null)
			{
				return;
			}
			double radians = rotation * Math.PI / 180.0;
			float x = pivot.x * scale.x;
			float y = pivot.y * scale.y;
			Vector2 turned = new Vector2((float)(x * Math.Cos(radians) - y * Math.Sin(radians)), (float)(x * Math.Sin(radians) + y * Math.Cos(radians)));
			sprite.SetPosition(position + pivot - turned);
			sprite.SetDimensions(scale);
			sprite.SetRotation(rotation);
			sprite.SetAlpha(visible ? alpha : 0f);
		}

		internal bool IsSongMasterElement()
		{
			return false;
		}

		internal void SetLyricElementStateID_LyricElement(int stateId)
		{
			lyricStateId = stateId;
		}

		internal int ElementLyricWidth
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Each element takes one row.
		/// </summary>
		internal int SetElementLyricY(int row)
		{
			lyricRow = row;
			return row + 1;
		}

		/// <summary>
		/// Used as a timed threshold: true once the effect's span, in seconds at 60 frames per
		/// second, has elapsed.
		/// </summary>
		public bool Tick(float deltaSeconds)
		{
			elapsedSeconds += deltaSeconds;
			return HasTimedOut();
		}

		public bool HasTimedOut()
		{
			return GetRemainingTime() <= 0f;
		}

		public float GetRemainingTime()
		{
			return FrameCount() / 60f - elapsedSeconds;
		}
	}
}
