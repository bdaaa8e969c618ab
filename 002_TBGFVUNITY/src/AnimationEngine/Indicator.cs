namespace AnimationEngine
{
	/// <summary>
	/// A time window shown on a grid effect.
	/// </summary>
	internal class Indicator
	{
		private int startFrame;
		private int endFrame;

		internal void Init(int startFrame, int endFrame)
		{
			this.startFrame = startFrame;
			this.endFrame = endFrame;
		}
	}
}
