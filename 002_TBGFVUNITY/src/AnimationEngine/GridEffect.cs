using System.Collections.Generic;
using UnityEngine;

namespace AnimationEngine
{
	/// <summary>
	/// An effect anchored to a game board, with a list of indicator time windows. The style, row,
	/// column and layer are not used.
	/// </summary>
	internal class GridEffect : Effect
	{
		private List<Indicator> indicators = new List<Indicator>();
		private bool persistent;

		internal void Init(GridBase grid, Vector2 position, int startFrame, int endFrame, int style, int row, int column, int layer)
		{
			Init(startFrame, endFrame, position, Vector2.zero, false, false, 1f);
			indicators.Clear();
			persistent = false;
		}

		internal void AddIndicator(Indicator indicator)
		{
			indicators.Add(indicator);
		}

		internal List<Indicator> GetIndicators()
		{
			return indicators;
		}

		internal void ClearPersistent()
		{
			persistent = false;
		}

		/// <summary>
		/// Set on the markers that stay for the whole match.
		/// </summary>
		internal void SetPersistent(bool persistent)
		{
			this.persistent = persistent;
		}
	}
}
