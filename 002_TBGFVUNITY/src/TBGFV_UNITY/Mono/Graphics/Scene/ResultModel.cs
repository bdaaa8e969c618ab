namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The outcome of a match, for the result screen: the winner, both players as the match left
    /// them, and the winner's rank before the win raised it by one.
    /// </summary>
    public class ResultModel
    {
        public readonly int Winner;
        public readonly MatchPlayer[] Players;
        public readonly int RankBefore;

        public ResultModel(int winner, MatchPlayer[] players, int rankBefore)
        {
            Winner = winner;
            Players = players;
            RankBefore = rankBefore;
        }
    }
}
