/*
 * The two kinds a sprite reports through GetKind.
 */
namespace AnimationEngine
{
	internal enum EffectKind
	{
		Sprite2,
		/// <summary>
		/// AnimatedSprite reports Movable, and the base sprite reports Sprite2.
		/// </summary>
		Movable
	}
}
