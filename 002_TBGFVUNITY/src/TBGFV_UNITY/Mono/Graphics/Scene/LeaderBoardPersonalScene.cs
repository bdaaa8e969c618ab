/*
 * Personal-ranking variant of the leaderboard: titled "Your Ranking", it asks the stats controller
 * for a personal refresh and reads the personal board.
 */
using AnimationEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene 
{
    public class LeaderBoardPersonalScene : LeaderboardScene
    {
        
        override protected string GetTitle() { return "Your Ranking"; }

        protected override void callStatUpdate()
        {
            StatsController.GetInstance().RefreshPersonalLeaderboard();
        }

        protected override TBGFV.DataModel.LeaderboardResponse GetLeaderboardResponse()
        {
            return leaderboardManager.PersonalBoard;
        }
    }
}
