namespace TBGFV_UNITY.Mono
{
    /// <summary>
    /// The loaded game configuration.
    /// </summary>
    public class GameConfig
    {
    }
}
