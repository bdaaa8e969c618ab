namespace AnimationEngine
{
	/// <summary>
	/// The release handler of one effect type in EffectFactory's table.
	/// </summary>
	internal delegate void EffectHandler(Effect effect);

	/// <summary>
	/// One fresh object of each pooled type, from EffectFactory.CreateBundle.
	/// </summary>
	internal class EffectBundle
	{
		internal PortraitController sprite;
		internal AnimatedSprite animatedSprite;
		internal ReadyGoSprite readyGo;
		internal AnimatedEffect animatedEffect;
		internal EffectGroup group;
		internal TweenEffect tween;
		internal GridEffect gridEffect;
		internal GridEffectGroup gridGroup;
		internal Indicator indicator;
	}
}
