/*
 * Holds a track's effect lists, three shared ones and one per lane, and the constructor that sizes
 * every per-lane array to LaneCount before resetting the track.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnimationEngine
{
	internal partial class TrackState
	{
		/// <summary>
		/// Two lanes, so every per-lane array and the per-lane list array have this length.
		/// </summary>
		private const int LaneCount = 2;

		private int numberOfPlayersIndex;
		private List<Effect> songLyricElementList_Main = new List<Effect>(DefaultCapacity);
		private List<Effect> songMasterMainDisplaySongLineLyricElementList = new List<Effect>(DefaultCapacity);
		/// <summary>
		/// Allocating the array leaves each lane's slot null until the constructor's loop gives it
		/// a list.
		/// </summary>
		private List<Effect>[] songLyricElementList_Player = new List<Effect>[LaneCount];
		private List<Effect> songLyricElementList_ScreenHUD = new List<Effect>(DefaultCapacity);

		/// <summary>
		/// One entry per lane in every per-lane array; Reset then sets the unset times and makes
		/// the lanes visible.
		/// </summary>
		internal TrackState()
		{
			Positions = new Vector2[LaneCount];
			hitFlags = new bool[LaneCount];
			highlightFlags = new bool[LaneCount];
			missedFlags = new bool[LaneCount];
			finishedFlags = new bool[LaneCount];
			visibleFlags = new bool[LaneCount];
			startTimes = new int[LaneCount];
			endTimes = new int[LaneCount];
			firstTimes = new int[LaneCount];
			lastTimes = new int[LaneCount];
			for (int i = 0; i < LaneCount; i++)
			{
				songLyricElementList_Player[i] = new List<Effect>(DefaultCapacity);
			}
			IsDirty = true;
			// Reset comes last, once every array it fills exists.
			Reset();
		}
	}
}
