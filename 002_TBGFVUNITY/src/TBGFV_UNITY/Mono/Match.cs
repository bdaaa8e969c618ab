using TBGFV.DataModel;

namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The session's current match: its mode, the engine session, the operator that runs it, its
    /// boards and its clock. A match made with no arguments is the empty one kept between matches.
    /// </summary>
    public class Match
    {
        private MatchClock mClock = new MatchClock();
        private GameMode mMode;
        private MatchSession mSession;
        private SceneOperator mOperator;
        private Gameboards mBoards;

        public Match()
        {
        }

        public Match(GameMode mode, MatchSession session, Gameboards boards)
        {
            mMode = mode;
            mSession = session;
            mBoards = boards;
            mOperator = new SceneOperator(session, mClock);
        }

        public MatchClock Clock()
        {
            return mClock;
        }

        public GameMode Mode()
        {
            return mMode;
        }

        public MatchSession Session()
        {
            return mSession;
        }

        public SceneOperator Operator()
        {
            return mOperator;
        }

        public Gameboards Boards()
        {
            return mBoards;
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

        internal void Advance(float seconds)
        {
            mElapsed += seconds;
        }
    }
}
