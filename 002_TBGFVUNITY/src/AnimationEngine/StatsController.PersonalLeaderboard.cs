namespace AnimationEngine
{
    public partial class StatsController
    {
        /// <summary>
        /// The personal counterpart of RefreshLeaderboards: the player's own board, fetched at most
        /// once per RefreshInterval.
        /// </summary>
        public void RefreshPersonalLeaderboard()
        {
            if (System.DateTime.Now.Subtract(personalUpdated) >= RefreshInterval)
            {
                RequestLeaderboard("http://leaderboards.example:8082/leaderboards/" + GetUserName(), SetPersonalBoard);
            }
        }
    }
}
