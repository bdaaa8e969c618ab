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
        }

        public void Dismiss()
        {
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
