using System.Collections.Generic;
using TBGFV.GameEngine.Input;
using UnityEngine;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// One player's side of a versus match: the locked cells (column, row; row 0 at the bottom),
    /// the falling piece, HP and the magic meter. A button acts once when pressed, except soft drop,
    /// which speeds the fall while held. Every state change happens in Step, so the state after each
    /// step depends only on the seed and the inputs.
    /// </summary>
    public class MatchPlayer
    {
        public const int Width = 10;
        public const int Height = 20;
        public const int MaxHp = 100;
        public const int MaxMagic = 3;
        /// <summary>
        /// HP the opponent loses per cleared row, and per magic point spent.
        /// </summary>
        public const int RowDamage = 10;
        public const int MagicDamage = 10;
        /// <summary>
        /// Steps per row of fall, normally and while soft dropping.
        /// </summary>
        public const int FallSteps = 30;
        public const int SoftDropSteps = 3;

        private readonly int mIndex;
        private readonly string mCharacter;
        private readonly IList<PieceShape> mShapes;
        private readonly TBGFV.RandomUtilities.Random mRandom;
        private readonly bool[,] mCells = new bool[Width, Height];
        private readonly PlayerInputState mLastInput = new PlayerInputState();

        private PieceShape mShape;
        private int[] mPieceX;
        private int[] mPieceY;
        private int mX;
        private int mY;
        private int mFallTimer;

        private int mHp = MaxHp;
        private int mMagic;
        private int mRowsCleared;
        private bool mToppedOut;

        public MatchPlayer(int index, string character, IList<PieceShape> shapes, int seed)
        {
            mIndex = index;
            mCharacter = character;
            mShapes = shapes;
            mRandom = new TBGFV.RandomUtilities.Random(seed);
            Spawn();
        }

        public string GetCharacter()
        {
            return mCharacter;
        }

        public int GetHp()
        {
            return mHp;
        }

        public int GetMagic()
        {
            return mMagic;
        }

        public int GetRowsCleared()
        {
            return mRowsCleared;
        }

        public bool IsToppedOut()
        {
            return mToppedOut;
        }

        /// <summary>
        /// True for a locked cell or a cell of the falling piece.
        /// </summary>
        public bool IsFilled(int x, int y)
        {
            if (mCells[x, y])
            {
                return true;
            }
            if (mShape != null)
            {
                for (int i = 0; i < mPieceX.Length; i++)
                {
                    if (mX + mPieceX[i] == x && mY + mPieceY[i] == y)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// One step: shifts, turns, magic and hard drop act on their presses, then the piece falls.
        /// </summary>
        internal void Step(PlayerInputState input, MatchPlayer opponent)
        {
            if (mShape != null)
            {
                if (Pressed(input.shiftLeft, mLastInput.shiftLeft))
                {
                    TryMove(-1, 0, mPieceX, mPieceY);
                }
                if (Pressed(input.shiftRight, mLastInput.shiftRight))
                {
                    TryMove(1, 0, mPieceX, mPieceY);
                }
                if (Pressed(input.turnLeft, mLastInput.turnLeft))
                {
                    TryMove(0, 0, Negate(mPieceY), mPieceX);
                }
                if (Pressed(input.turnRight, mLastInput.turnRight))
                {
                    TryMove(0, 0, mPieceY, Negate(mPieceX));
                }
                if (Pressed(input.useMagic, mLastInput.useMagic) && mMagic > 0)
                {
                    opponent.TakeDamage(mMagic * MagicDamage);
                    mMagic = 0;
                    Debug.Log("P" + (mIndex + 1) + " used magic: P" + (opponent.mIndex + 1) + " HP " + opponent.mHp);
                }
                if (Pressed(input.confirmDrop, mLastInput.confirmDrop))
                {
                    while (TryMove(0, -1, mPieceX, mPieceY))
                    {
                    }
                    Lock(opponent);
                }
                else if (++mFallTimer >= (input.shiftDown ? SoftDropSteps : FallSteps))
                {
                    mFallTimer = 0;
                    if (!TryMove(0, -1, mPieceX, mPieceY))
                    {
                        Lock(opponent);
                    }
                }
            }

            mLastInput.CopyFrom(input);
        }

        private static bool Pressed(bool now, bool before)
        {
            return now && !before;
        }

        private static int[] Negate(int[] values)
        {
            int[] result = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = -values[i];
            }
            return result;
        }

        /// <summary>
        /// Moves the piece by (dx, dy) with the given cell offsets, if every cell lands inside the
        /// board on an empty cell.
        /// </summary>
        private bool TryMove(int dx, int dy, int[] pieceX, int[] pieceY)
        {
            if (!Fits(mX + dx, mY + dy, pieceX, pieceY))
            {
                return false;
            }
            mX += dx;
            mY += dy;
            mPieceX = pieceX;
            mPieceY = pieceY;
            return true;
        }

        private bool Fits(int x, int y, int[] pieceX, int[] pieceY)
        {
            for (int i = 0; i < pieceX.Length; i++)
            {
                int cx = x + pieceX[i];
                int cy = y + pieceY[i];
                if (cx < 0 || cx >= Width || cy < 0 || cy >= Height || mCells[cx, cy])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The next piece from the seeded sequence, at the top centre; if it does not fit there,
        /// the player has topped out.
        /// </summary>
        private void Spawn()
        {
            mShape = mShapes[mRandom.Next(mShapes.Count)];
            mPieceX = mShape.X;
            mPieceY = mShape.Y;
            int top = 0;
            for (int i = 0; i < mPieceY.Length; i++)
            {
                top = System.Math.Max(top, mPieceY[i]);
            }
            mX = Width / 2 - 1;
            mY = Height - 1 - top;
            mFallTimer = 0;
            if (!Fits(mX, mY, mPieceX, mPieceY))
            {
                mShape = null;
                mToppedOut = true;
                Debug.Log("P" + (mIndex + 1) + " topped out");
            }
        }

        /// <summary>
        /// Locks the piece, clears the full rows (each one damages the opponent and fills the magic
        /// meter) and brings the next piece.
        /// </summary>
        private void Lock(MatchPlayer opponent)
        {
            for (int i = 0; i < mPieceX.Length; i++)
            {
                mCells[mX + mPieceX[i], mY + mPieceY[i]] = true;
            }

            int cleared = 0;
            for (int y = 0; y < Height; y++)
            {
                bool full = true;
                for (int x = 0; x < Width && full; x++)
                {
                    full = mCells[x, y];
                }
                if (!full)
                {
                    continue;
                }
                for (int above = y; above < Height; above++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        mCells[x, above] = above + 1 < Height && mCells[x, above + 1];
                    }
                }
                cleared++;
                y--;
            }

            if (cleared > 0)
            {
                mRowsCleared += cleared;
                mMagic = System.Math.Min(MaxMagic, mMagic + cleared);
                opponent.TakeDamage(cleared * RowDamage);
                Debug.Log("P" + (mIndex + 1) + " cleared " + cleared + " row(s): P" + (opponent.mIndex + 1) + " HP " + opponent.mHp);
            }
            Spawn();
        }

        private void TakeDamage(int damage)
        {
            mHp = System.Math.Max(0, mHp - damage);
        }
    }
}
