using System;
using System.Collections.Generic;

namespace AnimationEngine
{
	internal partial class EffectFactory
	{
		private Dictionary<Type, EffectHandler> ww;
		private Pool<PortraitController> wx;
		private Pool<AnimatedSprite> wy;
		private Pool<ReadyGoSprite> wz;
		private Pool<LoopingEffect> xa;
		private Pool<FramedEffect> xb;
		private Pool<SpriteFrameEffect> xc;
		private Pool<AnimatedEffect> xd;
		private Pool<EffectGroup> xe;
		private Pool<TweenEffect> xf;
		private Pool<GridEffect> xg;
		private Pool<GridEffectGroup> xh;
		private Pool<Indicator> xi;
		/// <summary>
		/// One unit marker per player, made on first use.
		/// </summary>
		private GridEffect[] xk;
		private GridEffect xl;

		/// <summary>
		/// Starts with empty pools and no markers.
		/// </summary>
		private void B()
		{
			wx = new Pool<PortraitController>();
			wy = new Pool<AnimatedSprite>();
			wz = new Pool<ReadyGoSprite>();
			xa = new Pool<LoopingEffect>();
			xb = new Pool<FramedEffect>();
			xc = new Pool<SpriteFrameEffect>();
			xd = new Pool<AnimatedEffect>();
			xe = new Pool<EffectGroup>();
			xf = new Pool<TweenEffect>();
			xg = new Pool<GridEffect>();
			xh = new Pool<GridEffectGroup>();
			xi = new Pool<Indicator>();
			xk = new GridEffect[2];
			xl = null;
		}
	}
}
