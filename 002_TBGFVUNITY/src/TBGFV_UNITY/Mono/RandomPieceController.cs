namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// Feeds random pieces to the players of demo games, with its on-screen text.
    /// </summary>
    public class RandomPieceController
    {
        /// <summary>
        /// Prepares the piece sequences for that many games.
        /// </summary>
        public void Setup(int numGames)
        {
        }

        public void SetTextTransition(float alpha)
        {
        }
    }
}
