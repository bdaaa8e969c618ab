namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The session that owns the current match and the flow between matches.
    /// </summary>
    public class GameSession
    {
        private static GameSession _instance;

        private bool mRunning;
        private Match mCurrentMatch = new Match();
        private ConnectionManager mConnectionManager = new ConnectionManager();
        private string mMenuBackground = "background";
        /// <summary>
        /// Each local player's rank; every win raises the winner's by one.
        /// </summary>
        private int[] mRanks = { 1, 1 };

        public static GameSession GetInstance()
        {
            if (_instance == null)
            {
                _instance = new GameSession();
            }
            return _instance;
        }

        /// <summary>
        /// True while a match or demo is loaded and running.
        /// </summary>
        public bool IsReady()
        {
            return mRunning;
        }

        public void Stop()
        {
            mRunning = false;
        }

        /// <summary>
        /// Starts the attract-mode demo.
        /// </summary>
        public void StartDemo(bool fromIdle)
        {
        }

        /// <summary>
        /// Releases the match's resources when the gameplay scene exits.
        /// </summary>
        public void Cleanup()
        {
            if (mCurrentMatch.Boards() != null)
            {
                mCurrentMatch.Boards().Release();
            }
            mCurrentMatch = new Match();
            mRunning = false;
        }

        /// <summary>
        /// Makes the match the current one, loaded and running.
        /// </summary>
        public void BeginMatch(Match match)
        {
            mCurrentMatch = match;
            mRunning = true;
        }

        public int GetRank(int player)
        {
            return mRanks[player];
        }

        public void RaiseRank(int player)
        {
            mRanks[player]++;
        }

        /// <summary>
        /// The main menu's dismiss (its button or F11): ends the session.
        /// </summary>
        public void Dismiss()
        {
            UnityEngine.Debug.Log("Session dismissed");
            Stop();
        }

        public ConnectionManager GetConnectionManager()
        {
            return mConnectionManager;
        }

        public Match CurrentMatch()
        {
            return mCurrentMatch;
        }

        /// <summary>
        /// Sprite name of the menu background, under "Backgrounds/".
        /// </summary>
        public string MenuBackground()
        {
            return mMenuBackground;
        }

        /// <summary>
        /// Plays the replay file at path.
        /// </summary>
        public void PlayReplay(string path)
        {
        }
    }
}
