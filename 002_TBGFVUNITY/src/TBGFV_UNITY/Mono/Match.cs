namespace TBGFV_UNITY.Mono
{
    public class Match
    {
        private MatchClock mClock = new MatchClock();

        public MatchClock Clock()
        {
            return mClock;
        }
    }

    public class MatchClock
    {
        private float mElapsed;

        /// <summary>
        /// Match time in seconds.
        /// </summary>
        public float Elapsed()
        {
            return mElapsed;
        }
    }
}
