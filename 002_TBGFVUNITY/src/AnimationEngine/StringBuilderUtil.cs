namespace AnimationEngine
{
    /// <summary>
    /// Despite its name, the game-progress singleton: the stage and mode the player is in.
    /// </summary>
    internal class StringBuilderUtil
    {
        private static StringBuilderUtil instance;

        public static StringBuilderUtil getInstance()
        {
            if (instance == null)
            {
                instance = new StringBuilderUtil();
            }
            return instance;
        }

        /// <summary>
        /// Closes the current stage; no stage progress is kept yet.
        /// </summary>
        public void endStage(bool success)
        {
        }

        /// <summary>
        /// Clears the current game mode; no mode is kept yet.
        /// </summary>
        public void resetMR2Mode()
        {
        }
    }
}
