namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    /// <summary>
    /// A transition value from 0 to 1, polled once per frame.
    /// </summary>
    public delegate float TransitionPositionDelegate();
}
