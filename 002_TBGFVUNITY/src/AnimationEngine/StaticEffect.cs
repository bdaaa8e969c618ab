namespace AnimationEngine
{
	/// <summary>
	/// A single-sprite effect that is not pooled; nothing creates one yet.
	/// </summary>
	internal class StaticEffect : Effect
	{
		internal PortraitController GetRenderer()
		{
			return sprite;
		}
	}
}
