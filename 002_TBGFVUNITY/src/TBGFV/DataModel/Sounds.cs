namespace TBGFV.DataModel
{
    /// <summary>
    /// Sound effects. Each name is the clip's key in the bundles' SoundEffects lists, spelled
    /// exactly, so lower-case members stay lower-case. None plays nothing.
    /// </summary>
    public enum Sounds
    {
        None,
        ButtonClick,
        Cancel,
        confirm,
        ready,
        go,
        impact,
        RotatePop,
        Timer,
        Sling,
        Smack,
        Smack2,
        Bwoom,
        Puff,
        Whoosh,
        Tap,
        Exit,
        OrbLoop,
        Flame,
        FlameBurst
    }
}
