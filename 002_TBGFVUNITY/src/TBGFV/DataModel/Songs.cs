namespace TBGFV.DataModel
{
    /// <summary>
    /// Songs. Each name is the song's key in the bundles' Songs lists; NONE plays nothing.
    /// </summary>
    public enum Songs
    {
        NONE,
        LAKE
    }
}
