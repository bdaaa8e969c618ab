namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The players' boards in a match.
    /// </summary>
    public class Gameboards
    {
    }

    public class PlayerAttributes
    {
    }
}
