namespace TBGFV.GameEngine
{
    /// <summary>
    /// Base of the spell handlers. One instance per spell type is shared by every TrackState, so
    /// a handler holds no per-track state.
    /// </summary>
    internal class SongLine_CommandMagic
    {
    }

    /// <summary>
    /// The handler of MagicName.GM.
    /// </summary>
    internal class ScreenMath : SongLine_CommandMagic
    {
    }
}
