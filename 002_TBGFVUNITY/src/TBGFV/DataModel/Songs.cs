namespace TBGFV.DataModel
{
    /// <summary>
    /// Songs. Each name is the song's key in the bundles' Songs lists; NONE plays nothing. Each
    /// selectable character's theme is named as the character, in capitals, and its bundle holds it.
    /// </summary>
    public enum Songs
    {
        NONE,
        LAKE,
        EVILEMPEROR,
        DOUBT,
        GEMINIBLACK,
        BARTLEY,
        ROULETTE,
        MASQUERADE,
        JOAQUIN
    }
}
