namespace Audio
{
    /// <summary>
    /// Element type of ChannelBuffers' views; no member is used.
    /// </summary>
    internal class UnitView
    {
    }
}
