namespace TBGFV.DataModel
{
    /// <summary>
    /// One row of a leaderboard; Placement is zero-based.
    /// </summary>
    public class LeaderboardData
    {
        public int Placement;
        public string Username;
        public int Wins;
        public int Losses;
        public int LadderPoints;
    }
}
