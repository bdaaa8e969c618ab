using System.Collections.Generic;
using TBGFV.DataModel;
using TBGFV.GameEngine.Input;
using UnityEngine;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// A match as the engine runs it: two players on boards of their own, each dealt the piece
    /// sequence of the same seed. Step advances it by one fixed step from the players' input
    /// states, so a match is repeated exactly by its seed and the inputs of every step. It ends
    /// when a player's HP runs out or a board tops out; the other player wins.
    /// </summary>
    public class MatchSession
    {
        private readonly MatchPlayer[] mPlayers;
        private readonly Replay mReplay;
        private bool mRunning;
        private int mStep;
        private int mWinner = -1;

        /// <summary>
        /// A session with no players.
        /// </summary>
        public MatchSession() : this(new string[0], new PieceShape[0], 0)
        {
        }

        public MatchSession(string[] characters, IList<PieceShape> shapes, int seed)
        {
            mPlayers = new MatchPlayer[characters.Length];
            for (int i = 0; i < characters.Length; i++)
            {
                mPlayers[i] = new MatchPlayer(i, characters[i], shapes, seed);
            }
            mReplay = new Replay(characters, shapes, seed);
        }

        public MatchPlayer[] GetPlayers()
        {
            return mPlayers;
        }

        /// <summary>
        /// The match so far: each player's input and HP at every step.
        /// </summary>
        public Replay GetReplay()
        {
            return mReplay;
        }

        /// <summary>
        /// Steps run so far.
        /// </summary>
        public int GetStep()
        {
            return mStep;
        }

        /// <summary>
        /// Lets the steps run; until then the match waits at its start.
        /// </summary>
        public void Begin()
        {
            mRunning = true;
        }

        public bool IsRunning()
        {
            return mRunning;
        }

        public bool IsOver()
        {
            return mWinner >= 0;
        }

        /// <summary>
        /// The winning player's index, or -1 while the match goes on.
        /// </summary>
        public int GetWinner()
        {
            return mWinner;
        }

        /// <summary>
        /// One step, inputs[i] being player i's. Player one steps first, so when both lose in the
        /// same step player one's loss counts.
        /// </summary>
        public void Step(PlayerInputState[] inputs)
        {
            if (!mRunning || IsOver())
            {
                return;
            }
            mStep++;
            for (int i = 0; i < mPlayers.Length; i++)
            {
                mPlayers[i].Step(inputs[i], mPlayers[1 - i]);
            }
            mReplay.Record(inputs, mPlayers);
            for (int i = 0; i < mPlayers.Length; i++)
            {
                if (mPlayers[i].GetHp() <= 0 || mPlayers[i].IsToppedOut())
                {
                    mWinner = 1 - i;
                    Debug.Log("Winner: P" + (mWinner + 1) + " " + mPlayers[mWinner].GetCharacter());
                    break;
                }
            }
        }
    }
}
