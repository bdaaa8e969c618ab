namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// A match as the engine runs it.
    /// </summary>
    public class MatchSession
    {
    }
}
