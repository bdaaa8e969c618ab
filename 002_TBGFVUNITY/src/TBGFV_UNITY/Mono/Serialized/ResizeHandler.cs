namespace TBGFV_UNITY.Mono.Serialized
{
    /// <summary>
    /// Receives the screen size in pixels.
    /// </summary>
    public delegate void ResizeHandler(int width, int height);
}
