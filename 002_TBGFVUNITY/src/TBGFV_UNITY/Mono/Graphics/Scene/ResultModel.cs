namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The outcome of a match, for the result screen.
    /// </summary>
    public class ResultModel
    {
    }
}
