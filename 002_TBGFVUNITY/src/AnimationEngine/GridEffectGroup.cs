using System.Collections.Generic;

namespace AnimationEngine
{
	/// <summary>
	/// A timeline of grid effects.
	/// </summary>
	internal class GridEffectGroup : Effect
	{
		private List<GridEffect> items = new List<GridEffect>();

		internal List<GridEffect> GetItems()
		{
			return items;
		}

		/// <summary>
		/// Called right after the group is taken from its pool.
		/// </summary>
		internal void ClearItems()
		{
			items.Clear();
		}
	}
}
