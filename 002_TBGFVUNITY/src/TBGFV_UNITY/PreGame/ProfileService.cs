namespace TBGFV_UNITY.PreGame
{
    /// <summary>
    /// Where the player's profile is kept.
    /// </summary>
    public enum ProfileService
    {
        LOCAL
    }
}
