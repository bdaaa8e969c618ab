namespace TBGFV.RandomUtilities
{
    /// <summary>
    /// A seeded xorshift generator: one seed gives one sequence on every machine, so a match can be
    /// played again from its seed.
    /// </summary>
    public class Random
    {
        private uint mState;

        public Random(int seed)
        {
            // Xorshift never leaves 0, so a zero seed takes a fixed non-zero state instead.
            mState = seed == 0 ? 0x9E3779B9u : (uint)seed;
        }

        /// <summary>
        /// A number from 0 to max - 1.
        /// </summary>
        public int Next(int max)
        {
            mState ^= mState << 13;
            mState ^= mState >> 17;
            mState ^= mState << 5;
            return (int)(mState % (uint)max);
        }
    }
}
