namespace TBGFV.GameEngine
{
    /// <summary>
    /// The spell types; Missing is the fallback.
    /// </summary>
    internal enum MagicName
    {
        BS, BB, GS, GB, PS, PB, AC, RS, SC, TG, ES, FB, SS, BR, BW, GR,
        RB, MR, MM, SM, PR, PM, WB, WR, GW, GM, BM, RM, Break, Kill, TB, Missing
    }
}
