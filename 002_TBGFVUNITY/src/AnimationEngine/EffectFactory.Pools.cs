/*
 * Holds EffectFactory's pools, one for each reusable sprite or effect type, plus the grid markers.
 * CreatePools gives every pool a new empty stack and clears the markers, so objects held by
 * earlier pools are no longer reused.
 */
using System;
using System.Collections.Generic;

namespace AnimationEngine
{
	internal partial class EffectFactory
	{
		/// <summary>
		/// Maps an effect's type to the handler that releases it.
		/// </summary>
		private Dictionary<Type, EffectHandler> releaseHandlers;
		private Pool<PortraitController> spritePool;
		private Pool<AnimatedSprite> animatedSpritePool;
		private Pool<ReadyGoSprite> readyGoPool;
		private Pool<LoopingEffect> loopPool;
		private Pool<FramedEffect> framedPool;
		private Pool<SpriteFrameEffect> spriteFramePool;
		private Pool<AnimatedEffect> animatedEffectPool;
		private Pool<EffectGroup> groupPool;
		private Pool<TweenEffect> tweenPool;
		private Pool<GridEffect> gridEffectPool;
		private Pool<GridEffectGroup> gridGroupPool;
		private Pool<Indicator> indicatorPool;
		/// <summary>
		/// One unit marker per player, made on first use.
		/// </summary>
		private GridEffect[] unitMarkers;
		/// <summary>
		/// A single marker that belongs to no player; it is null until made.
		/// </summary>
		private GridEffect sharedMarker;

		/// <summary>
		/// Starts with empty pools and no markers.
		/// </summary>
		private void CreatePools()
		{
			spritePool = new Pool<PortraitController>();
			animatedSpritePool = new Pool<AnimatedSprite>();
			readyGoPool = new Pool<ReadyGoSprite>();
			loopPool = new Pool<LoopingEffect>();
			framedPool = new Pool<FramedEffect>();
			spriteFramePool = new Pool<SpriteFrameEffect>();
			animatedEffectPool = new Pool<AnimatedEffect>();
			groupPool = new Pool<EffectGroup>();
			tweenPool = new Pool<TweenEffect>();
			gridEffectPool = new Pool<GridEffect>();
			gridGroupPool = new Pool<GridEffectGroup>();
			indicatorPool = new Pool<Indicator>();
			// Two slots, one for each player index 0 and 1, each null until its marker is made.
			unitMarkers = new GridEffect[2];
			sharedMarker = null;
		}
	}
}
