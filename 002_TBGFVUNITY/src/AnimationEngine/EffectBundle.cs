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
		internal PortraitController xv;
		internal AnimatedSprite a;
		internal ReadyGoSprite B;
		internal AnimatedEffect b;
		internal EffectGroup C;
		internal TweenEffect c;
		internal GridEffect D;
		internal GridEffectGroup d;
		internal Indicator E;
	}
}
