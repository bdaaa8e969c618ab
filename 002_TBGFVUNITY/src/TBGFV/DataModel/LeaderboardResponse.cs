/*
 * One leaderboard reply: its rows and the last refresh time, which may be null.
 */
using System;
using System.Collections.Generic;

namespace TBGFV.DataModel
{
    public class LeaderboardResponse
    {
        public List<LeaderboardData> List;
        public DateTime? LastUpdated;
    }
}
