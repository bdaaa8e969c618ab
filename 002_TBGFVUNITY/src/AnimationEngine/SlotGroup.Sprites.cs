using System.Collections.Generic;

namespace AnimationEngine
{
	partial class SlotGroup
	{
		/// <summary>
		/// Sprites owned by the group, returned to EffectFactory by ReleaseEntries. Nothing fills
		/// them yet.
		/// </summary>
		private PortraitController[] slotSprites = new PortraitController[0];
		private PortraitController[] overlaySprites = new PortraitController[0];

		internal SlotGroup()
		{
			entries = new Dictionary<int, SlotEntry>();
			grids = new GridBase[2];
			slotUsed = new bool[SlotCount];
			slotKeys = new int[SlotCount];
			slotValues = new int[SlotCount];
			slotFlags = new bool[SlotCount];
			slotTimers = new double[SlotCount];
		}
	}
}
