using TBGFV.GameEngine.Input;
using UnityEngine;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// A computer-controlled player. Called once before every match step, it writes the player's
    /// input state as a person's keys would: for each new piece it presses shift towards the
    /// lowest column, one press at a time, waits, then hard-drops. It does not turn pieces or
    /// cast magic. A higher level waits less before each drop.
    /// </summary>
    public class ComputerPlayer
    {
        /// <summary>
        /// The rows a new piece can take up, above the rows read for the column heights.
        /// </summary>
        private const int SpawnRows = 5;
        private const int SpawnColumn = MatchPlayer.Width / 2 - 1;

        private readonly int mWaitSteps;
        private bool mPlanned;
        private int mColumn;
        private int mShifts;
        private int mWait;

        public ComputerPlayer(int level)
        {
            mWaitSteps = System.Math.Max(4, 40 - 6 * level);
        }

        /// <summary>
        /// Sets input for the next step of player, which this computer plays.
        /// </summary>
        public void Fill(MatchPlayer player, PlayerInputState input)
        {
            // Every button press lasts one step, so the step after one releases everything.
            bool pressed = input.shiftLeft || input.shiftRight || input.confirmDrop;
            input.shiftLeft = false;
            input.shiftRight = false;
            input.confirmDrop = false;
            if (pressed)
            {
                return;
            }

            if (!mPlanned)
            {
                mPlanned = true;
                mColumn = LowestColumn(player);
                mShifts = mColumn - SpawnColumn;
                mWait = mWaitSteps;
            }
            if (mShifts != 0)
            {
                input.shiftLeft = mShifts < 0;
                input.shiftRight = mShifts > 0;
                mShifts -= mShifts < 0 ? -1 : 1;
            }
            else if (--mWait <= 0)
            {
                input.confirmDrop = true;
                mPlanned = false;
                Debug.Log("Computer " + player.GetCharacter() + " drops a piece at column " + mColumn);
            }
        }

        /// <summary>
        /// The leftmost of the lowest columns, reading only the rows below those a new piece takes.
        /// </summary>
        private static int LowestColumn(MatchPlayer player)
        {
            int best = 0;
            int bestHeight = int.MaxValue;
            for (int x = 0; x < MatchPlayer.Width; x++)
            {
                int height = MatchPlayer.Height - SpawnRows;
                while (height > 0 && !player.IsFilled(x, height - 1))
                {
                    height--;
                }
                if (height < bestHeight)
                {
                    best = x;
                    bestHeight = height;
                }
            }
            return best;
        }
    }
}
