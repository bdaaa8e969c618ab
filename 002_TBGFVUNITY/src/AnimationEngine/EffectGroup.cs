using System.Collections.Generic;
using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// Child effects timed in frames local to the group. The children are already placed in
	/// screen pixels, so the group's origin is not used.
	/// </summary>
	internal class EffectGroup : Effect
	{
		private List<Effect> children = new List<Effect>();

		internal void Init(int startFrame, Vector2 origin)
		{
			Init(startFrame, startFrame, Vector2.zero, Vector2.zero, false, false, 1f);
			children.Clear();
		}

		internal List<Effect> GetChildren()
		{
			return children;
		}

		/// <summary>
		/// Ends the group on its last child's end frame.
		/// </summary>
		internal void FitToChildren()
		{
			endFrame = startFrame;
			for (int i = 0; i < children.Count; i++)
			{
				endFrame = System.Math.Max(endFrame, startFrame + children[i].EndFrame());
			}
		}

		/// <summary>
		/// Every child gets the frame relative to the group's start, whatever the group's span.
		/// </summary>
		public override void SetValue(double frame)
		{
			for (int i = 0; i < children.Count; i++)
			{
				children[i].SetValue(frame - startFrame);
			}
		}
	}
}
