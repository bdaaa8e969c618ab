/*
 * Manages a fixed set of slot entries, each keyed in a dictionary and tracked by parallel per-slot
 * arrays. ReleaseEntries lets every entry release itself, empties the dictionary, and hands the
 * slot and overlay sprites back to the EffectFactory singleton. SetEntriesActive toggles only the
 * slots marked as used, finding each entry through its stored key.
 */
using System.Collections.Generic;
using TBGFV.Bullets;
using TBGFV_UNITY.DataModel;
using TBGFV_UNITY.Mono.Serialized.DataModel;
using TBGFV_UNITY.Mono.Resource;
using UnityEngine;
using TBGFV.GameCharacters;


namespace AnimationEngine
{
    partial class SlotGroup
    {
        //------------CONSTANTS---------------------
        internal const int SlotCount = 16;
        /// <summary>
        /// SlotStep is 1/16, so SlotCount * SlotStep = 16 * 0.0625 = 1.0.
        /// </summary>
        private const double SlotStep = 0.0625;
        internal const double FadeDuration = 22;

		//Positions
		internal const float FontSize = 11f;
		/// <summary>
		/// Two anchor positions and two label offsets, so valid indexes are 0 and 1.
		/// </summary>
		internal static readonly Vector2[] AnchorPositions = {
			new Vector2(190 , 170),
			new Vector2(1730 , 170)
		};

		private static readonly Vector2[] LabelOffsets = {
			new Vector2(0, 90),
			new Vector2(0, 150)
		};

		//------------PRIVATES---------------------

		private bool isActive;
		private int activeCount;
		private Dictionary<int , SlotEntry> entries;
		private GridBase[] grids;
		private bool[] slotUsed;
		private int[] slotKeys, slotValues;
		private bool[] slotFlags;
		private double elapsed;
		private double[] slotTimers;

		//-----PUBLIC METHODS-----

		public void ReleaseEntries()
		{
			// Each entry releases itself before Clear runs. Clear drops the dictionary's only
			// references to them.
			foreach (var kvp in entries)
			{
				kvp.Value.Release();
			}

			entries.Clear();

			// The sprite arrays are handed back to EffectFactory one element at a time. The arrays
			// themselves are left unchanged.
			for (int i = 0; i < slotSprites.Length; i++)
			{
				EffectFactory.Instance().ReleaseSprite(slotSprites[i]);
			}
			for (int i = 0; i < overlaySprites.Length; i++)
			{
				EffectFactory.Instance().ReleaseSprite(overlaySprites[i]);
			}
		}

		public void SetEntriesActive(bool active)
		{
			for (int i = 0; i < slotUsed.Length; i++)
			{
				if (!slotUsed[i])
					continue;
				// For every used slot, slotKeys[i] must be a key in entries, or the indexer throws
				// KeyNotFoundException.
				SlotEntry entry = entries[slotKeys[i]];
				entry.SetActive(active);
			}
		}
	}

}
