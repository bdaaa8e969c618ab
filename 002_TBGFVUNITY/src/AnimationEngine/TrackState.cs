/*
 * Holds one track's display and timing state. It keeps pooled lyric elements in a main list, a
 * song master list, one list per player lane and a screen HUD list, plus per-player flag and time
 * arrays. The Add methods file each element into its list and set its state ID. RecalculateLayout
 * then assigns rows and finds the widest element, while SetHighlighted and SetAutoPlay push state
 * into elements already added. Reset returns every element to the EffectFactory pool and restores
 * the per-player arrays, but only while Dirty is set. MagicHandlers is a single static lookup from
 * MagicName to a command handler.
 */
using System.Collections.Generic;
using App.TextLabels;
using Audio;
using TBGFV.DataModel;
using TBGFV.GameEngine;
using UnityEngine;

namespace AnimationEngine
{
	internal partial class TrackState
	{
		protected const int DefaultCapacity = 20;
		protected int Progress;
		protected int MaxWidth;
		protected string Title;
		protected GridBase [] Segments;
		protected Vector2 [] Positions;
		protected List<int> [] LaneIndices;
		protected bool IsEnabled;
		protected bool IsLocked;
		protected bool IsDirty;
		internal bool IsReady;
		/// <summary>
		/// Per-player times, indexed by player. Reset sets all four arrays to int.MaxValue, while
		/// ResetLanes overwrites only the start and end times.
		/// </summary>
		private int [] startTimes;
		private int [] endTimes;
		private int [] firstTimes;
		private int [] lastTimes;
		internal int CurrentIndex;
		/// <summary>
		/// Reset sets this to int.MaxValue along with the per-player times.
		/// </summary>
		internal int NextEventTime;
		/// <summary>
		/// Per-player flags, indexed like the time arrays. Reset walks all eight per-player arrays
		/// using highlightFlags.Length, so each of them must be at least that long.
		/// </summary>
		private bool [] hitFlags;
		private bool [] highlightFlags;
		private bool [] missedFlags;
		private bool [] finishedFlags;
		internal Songs Song;
		internal bool IsPlaying;
		private bool [] visibleFlags;
		internal bool IsComplete;
		internal int SongOffset;
		private SongLine_CommandMagic [] commandMagics;

		internal string Caption
		{
			get
			{
				return Title;
			}
			set
			{
				Title = value;
			}
		}

		internal int Combo
		{
			get
			{
				return Progress;
			}
			set
			{
				Progress = value;
			}
		}

		/// <summary>
		/// The getter hands out the array itself, so a caller writing into its elements changes
		/// Segments directly.
		/// </summary>
		internal GridBase [] Markers
		{
			get
			{
				return Segments;
			}
			set
			{
				Segments = value;
			}
		}

		internal Vector2 CurrentPosition
		{
			get
			{
				// Indexes Positions by numberOfPlayersIndex cast to int; a value outside the array
				// throws IndexOutOfRangeException.
				return Positions [(int)numberOfPlayersIndex];
			}
		}

		internal List<int> [] LaneIndexGroups
		{
			get
			{
				return LaneIndices;
			}
		}

		internal bool Enabled
		{
			get
			{
				return IsEnabled;
			}
			set
			{
				IsEnabled = value;
			}
		}

		internal bool Locked
		{
			get
			{
				return IsLocked;
			}
			set
			{
				IsLocked = value;
			}
		}

		internal bool Dirty
		{
			get
			{
				return IsDirty;
			}
			set
			{
				IsDirty = value;
			}
		}

		internal int Width
		{
			get
			{
				return MaxWidth;
			}
		}

		/// <summary>
		/// Lays out every element's Y and records the widest ElementLyricWidth in MaxWidth, which
		/// Width reports.
		/// </summary>
		internal void RecalculateLayout()
		{
			// Starts from 0 so the result covers only elements present now; with all lists empty,
			// Width reports 0.
			MaxWidth = 0;
			int row = 4;
			for (int i_songLyricElement = 0; i_songLyricElement < songLyricElementList_Main.Count; i_songLyricElement++)
			{
				if (songLyricElementList_Main [i_songLyricElement].ElementLyricWidth > MaxWidth)
				{
					MaxWidth = songLyricElementList_Main [i_songLyricElement].ElementLyricWidth;
				}
				// SetElementLyricY receives a starting row and returns a row that seeds the next
				// element. The increment below adds one row between main elements: if the first
				// element starts at 4 and returns 5, the next starts at 6.
				row = songLyricElementList_Main [i_songLyricElement].SetElementLyricY (row);
				row++;
			}
			for (int i_numberOfPlayers = 0; i_numberOfPlayers < songLyricElementList_Player.Length; i_numberOfPlayers++)
			{
				// Each player lane restarts at row 1 and has no extra increment, so lane elements
				// follow each other directly. Every lane's numbering is independent of the others
				// and of the main list.
				row = 1;
				for (int i_songLyricElement = 0; i_songLyricElement < songLyricElementList_Player [i_numberOfPlayers].Count; i_songLyricElement++)
				{
					if (songLyricElementList_Player [i_numberOfPlayers] [i_songLyricElement].ElementLyricWidth > MaxWidth)
					{
						MaxWidth = songLyricElementList_Player [i_numberOfPlayers] [i_songLyricElement].ElementLyricWidth;
					}
					row = songLyricElementList_Player [i_numberOfPlayers] [i_songLyricElement].SetElementLyricY (row);
				}
			}
			// The HUD list restarts at row 4 like the main list rather than continuing from the
			// rows the main list used.
			row = 4;
			for (int i_songLyricElement = 0; i_songLyricElement < songLyricElementList_ScreenHUD.Count; i_songLyricElement++)
			{
				if (songLyricElementList_ScreenHUD [i_songLyricElement].ElementLyricWidth > MaxWidth)
				{
					MaxWidth = songLyricElementList_ScreenHUD [i_songLyricElement].ElementLyricWidth;
				}
				row = songLyricElementList_ScreenHUD [i_songLyricElement].SetElementLyricY (row);
				row++;
			}
		}

		internal virtual void Reset()
		{
			// The whole reset is skipped unless IsDirty is set, so a second call without
			// re-marking the state does nothing.
			if (IsDirty)
			{
				for (int i_songLyricElement = 0; i_songLyricElement < songLyricElementList_Main.Count; i_songLyricElement++)
				{
					// Each element is released to the pool before the list is cleared; once Clear
					// runs, the references are gone and the elements could no longer be returned.
					EffectFactory.Instance().Release (songLyricElementList_Main [i_songLyricElement]);
				}
				songLyricElementList_Main.Clear();
				for (int i_songLyricElement = 0; i_songLyricElement < songMasterMainDisplaySongLineLyricElementList.Count; i_songLyricElement++)
				{
					EffectFactory.Instance().Release (songMasterMainDisplaySongLineLyricElementList [i_songLyricElement]);
				}
				songMasterMainDisplaySongLineLyricElementList.Clear();
				for (int i_numberOfPlayers = 0; i_numberOfPlayers < songLyricElementList_Player.Length; i_numberOfPlayers++)
				{
					for (int i_songLyricElement = 0; i_songLyricElement < songLyricElementList_Player [i_numberOfPlayers].Count; i_songLyricElement++)
					{
						EffectFactory.Instance().Release (songLyricElementList_Player [i_numberOfPlayers] [i_songLyricElement]);
					}
					songLyricElementList_Player [i_numberOfPlayers].Clear();
				}
				for (int i_songLyricElement = 0; i_songLyricElement < songLyricElementList_ScreenHUD.Count; i_songLyricElement++)
				{
					EffectFactory.Instance().Release (songLyricElementList_ScreenHUD [i_songLyricElement]);
				}
				songLyricElementList_ScreenHUD.Clear();
				// Cleared here so a repeated Reset stays a no-op until something sets Dirty again.
				IsDirty = false;
				for (int i_numberOfPlayers = 0; i_numberOfPlayers < highlightFlags.Length; i_numberOfPlayers++)
				{
					highlightFlags [i_numberOfPlayers] = false;
					hitFlags [i_numberOfPlayers] = false;
					missedFlags [i_numberOfPlayers] = false;
					finishedFlags [i_numberOfPlayers] = false;
					// int.MaxValue is the value left when no time has been set, so any comparison
					// against a real play time treats it as not yet reached.
					startTimes [i_numberOfPlayers] = int.MaxValue;
					endTimes [i_numberOfPlayers] = int.MaxValue;
					firstTimes [i_numberOfPlayers] = int.MaxValue;
					lastTimes [i_numberOfPlayers] = int.MaxValue;
					// Visibility is restored to true, unlike the other flags, which reset to
					// false.
					visibleFlags [i_numberOfPlayers] = true;
				}
				IsComplete = false;
				NextEventTime = int.MaxValue;
			}
		}

		internal void AddNote(Effect _objectToPool_SongLyricElement)
		{
			// Song master elements go to their own list. RecalculateLayout never positions that
			// list, but Reset still releases it.
			if (_objectToPool_SongLyricElement.IsSongMasterElement())
			{
				songMasterMainDisplaySongLineLyricElementList.Add (_objectToPool_SongLyricElement);
			}
			else
			{
				songLyricElementList_Main.Add (_objectToPool_SongLyricElement);
			}
			// Both main and song master elements get state ID 5; queued HUD elements get 2 and
			// lane elements get 4.
			_objectToPool_SongLyricElement.SetLyricElementStateID_LyricElement (5);
		}

		internal void AddQueuedNote(Effect _objectToPool_SongLyricElement)
		{
			songLyricElementList_ScreenHUD.Add (_objectToPool_SongLyricElement);
			_objectToPool_SongLyricElement.SetLyricElementStateID_LyricElement (2);
		}

		internal void AddLaneNote(Effect _objectToPool_SongLyricElement, int _numberOfPlayerIndex)
		{
			// The player index must be within songLyricElementList_Player, or the indexer throws.
			songLyricElementList_Player [_numberOfPlayerIndex].Add (_objectToPool_SongLyricElement);
			_objectToPool_SongLyricElement.SetLyricElementStateID_LyricElement (4);
		}

		internal bool IsHit(int _numberOfPlayersIndex)
		{
			return hitFlags [_numberOfPlayersIndex];
		}

		internal void SetHit(int _numberOfPlayersIndex, bool _value)
		{
			hitFlags [_numberOfPlayersIndex] = _value;
		}

		internal void SetStartTime(int _numberOfPlayersIndex, int _value)
		{
			startTimes [_numberOfPlayersIndex] = _value;
		}

		internal bool IsHighlighted(int _numberOfPlayersIndex)
		{
			return highlightFlags [_numberOfPlayersIndex];
		}

		internal void SetHighlighted(int _numberOfPlayersIndex, bool _value)
		{
			// Acts only on a change, so repeating the current value does not reapply state to the
			// lane's elements.
			if (highlightFlags [_numberOfPlayersIndex] != _value)
			{
				highlightFlags [_numberOfPlayersIndex] = _value;
				// The new state ID is the integer value of the anchor: Left when highlighted,
				// Bottom when not. Only the given player's lane elements are updated.
				ScreenLayout.Anchor anchor = ScreenLayout.Anchor.Bottom;
				if (_value == true)
				{
					anchor = ScreenLayout.Anchor.Left;
				}
				List<Effect> songLyricListSectionList = songLyricElementList_Player [_numberOfPlayersIndex];
				for (int i = 0; i < songLyricListSectionList.Count; i++)
				{
					songLyricListSectionList [i].SetLyricElementStateID_LyricElement ((int)anchor);
				}
			}
		}

		internal bool IsVisible(int _numberOfPlayersIndex)
		{
			return visibleFlags [_numberOfPlayersIndex];
		}

		internal void SetVisible(int _numberOfPlayersIndex, bool _value)
		{
			visibleFlags [_numberOfPlayersIndex] = _value;
		}

		internal bool IsMissed(int _numberOfPlayersIndex)
		{
			return missedFlags [_numberOfPlayersIndex];
		}

		internal void SetMissed(int _numberOfPlayersIndex, bool _value)
		{
			missedFlags [_numberOfPlayersIndex] = _value;
		}

		internal void SetFirstTime(int _numberOfPlayersIndex, int _value)
		{
			firstTimes [_numberOfPlayersIndex] = _value;
		}

		internal bool IsFinished(int _numberOfPlayersIndex)
		{
			return finishedFlags [_numberOfPlayersIndex];
		}

		internal void SetLastTime(int _numberOfPlayersIndex, int _value)
		{
			lastTimes [_numberOfPlayersIndex] = _value;
		}

		internal void SetEndTime(int _numberOfPlayersIndex, int _value)
		{
			endTimes [_numberOfPlayersIndex] = _value;
		}

		internal void ResetLanes(int _value)
		{
			// Bounded by endTimes.Length and writes the same value into both the end and start
			// time of every lane.
			for (int i_numberOfPlayers = 0; i_numberOfPlayers < endTimes.Length; i_numberOfPlayers++)
			{
				SetEndTime (i_numberOfPlayers, _value);
				SetStartTime (i_numberOfPlayers, _value);
			}
		}

		internal void SetAutoPlay(bool _value)
		{
			for (int i_songLyricElement = 0; i_songLyricElement < songLyricElementList_Main.Count; i_songLyricElement++)
			{
				// Only main-list elements that are CommandLabel instances are affected; other
				// element types are skipped. The song master, lane and HUD lists are not touched.
				CommandLabel commandLabel = songLyricElementList_Main [i_songLyricElement] as CommandLabel;
				if (commandLabel != null)
				{
					commandLabel.GetPlaybackController().SetAutoPlay (_value);
				}
			}
		}

		/// <summary>
		/// Static and built once when the type initializes, so each handler instance is shared by
		/// every TrackState. The collection initializer calls Add for each entry, so a repeated key
		/// would throw during type initialization. The GM entry maps to a ScreenMath instance
		/// rather than a CommandMagic_ class.
		/// </summary>
		internal static readonly Dictionary<MagicName, SongLine_CommandMagic> MagicHandlers = new Dictionary<MagicName, SongLine_CommandMagic>()
		{
			{ MagicName.BS, new CommandMagic_BS() },
			{ MagicName.BB, new CommandMagic_BB() },
			{ MagicName.GS, new CommandMagic_GS() },
			{ MagicName.GB, new CommandMagic_GB() },

			{ MagicName.PS, new CommandMagic_PS() },
			{ MagicName.PB, new CommandMagic_PB() },
			{ MagicName.AC, new CommandMagic_AC() },
			{ MagicName.RS, new CommandMagic_RS() },

			{ MagicName.SC, new CommandMagic_SC() },
			{ MagicName.TG, new CommandMagic_TG() },
			{ MagicName.ES, new CommandMagic_ES() },
			{ MagicName.FB, new CommandMagic_FB() },
			{ MagicName.SS, new CommandMagic_SS() },
			{ MagicName.BR, new CommandMagic_BR() },
			{ MagicName.BW, new CommandMagic_BW() },
			{ MagicName.GR, new CommandMagic_GR() },

			{ MagicName.RB, new CommandMagic_RB() },
			{ MagicName.MR, new CommandMagic_MR() },
			{ MagicName.MM, new CommandMagic_MM() },
			{ MagicName.SM, new CommandMagic_SM() },

			{ MagicName.PR, new CommandMagic_PR() },
			{ MagicName.PM, new CommandMagic_PM() },
			{ MagicName.WB, new CommandMagic_WB() },
			{ MagicName.WR, new CommandMagic_WR() },

			{ MagicName.GW, new CommandMagic_GW() },
			{ MagicName.GM, new ScreenMath() },
			{ MagicName.BM, new CommandMagic_BM() },
			{ MagicName.RM, new CommandMagic_RM() },

			{ MagicName.Break, new CommandMagic_Break() },
			{ MagicName.Kill, new CommandMagic_Kill() },
			{ MagicName.TB, new CommandMagic_TB() },
			{ MagicName.Missing, new CommandMagic_Missing() }
		};
	}
}
