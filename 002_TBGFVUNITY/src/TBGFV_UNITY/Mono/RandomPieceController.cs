using TBGFV.GameEngine.Input;
using UnityEngine;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// Plays both sides of the demo's random games: a pair of computer players of random levels
    /// for each game. The session it is attached to is played by the pair of its game.
    /// </summary>
    public class RandomPieceController
    {
        /// <summary>
        /// Computer levels run from 0 up to this, exclusive.
        /// </summary>
        private const int Levels = 6;

        private ComputerPlayer[][] mComputers = new ComputerPlayer[0][];
        private MatchSession mSession;
        private int mGame = -1;

        /// <summary>
        /// Prepares the computer players for that many games.
        /// </summary>
        public void Setup(int numGames)
        {
            mComputers = new ComputerPlayer[numGames][];
            for (int i = 0; i < numGames; i++)
            {
                mComputers[i] = new[] { RandomComputer(), RandomComputer() };
            }
            Debug.Log("Piece controller set up for " + numGames + " games");
        }

        private static ComputerPlayer RandomComputer()
        {
            return new ComputerPlayer((int)(Random.value * Levels) % Levels);
        }

        /// <summary>
        /// A session not attached before is the next game; attaching it again changes nothing.
        /// </summary>
        internal void Attach(MatchSession session)
        {
            if (session != mSession)
            {
                mSession = session;
                mGame++;
            }
        }

        /// <summary>
        /// Each computer sets its player's input for the attached session's next step.
        /// </summary>
        internal void Fill(PlayerInputState[] inputs)
        {
            for (int i = 0; i < inputs.Length; i++)
            {
                mComputers[mGame][i].Fill(mSession.GetPlayers()[i], inputs[i]);
            }
        }

        public void SetTextTransition(float alpha)
        {
        }
    }
}
