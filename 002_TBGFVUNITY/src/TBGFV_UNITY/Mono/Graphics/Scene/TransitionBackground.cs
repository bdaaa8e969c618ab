namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// The background the versus screen hands to the engine for the match.
    /// </summary>
    public class TransitionBackground
    {
    }
}
