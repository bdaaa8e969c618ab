/*
 * Declares a handler class for every spell type but one. Each is an empty subclass of
 * SongLine_CommandMagic named with the suffix of its MagicName member, so the classes differ only
 * in type and none holds data.
 */
namespace TBGFV.GameEngine
{
    /// <summary>
    /// The classes follow MagicName's order, starting from BS.
    /// </summary>
    internal class CommandMagic_BS : SongLine_CommandMagic { }
    internal class CommandMagic_BB : SongLine_CommandMagic { }
    internal class CommandMagic_GS : SongLine_CommandMagic { }
    internal class CommandMagic_GB : SongLine_CommandMagic { }
    internal class CommandMagic_PS : SongLine_CommandMagic { }
    internal class CommandMagic_PB : SongLine_CommandMagic { }
    internal class CommandMagic_AC : SongLine_CommandMagic { }
    internal class CommandMagic_RS : SongLine_CommandMagic { }
    internal class CommandMagic_SC : SongLine_CommandMagic { }
    internal class CommandMagic_TG : SongLine_CommandMagic { }
    internal class CommandMagic_ES : SongLine_CommandMagic { }
    internal class CommandMagic_FB : SongLine_CommandMagic { }
    internal class CommandMagic_SS : SongLine_CommandMagic { }
    internal class CommandMagic_BR : SongLine_CommandMagic { }
    internal class CommandMagic_BW : SongLine_CommandMagic { }
    internal class CommandMagic_GR : SongLine_CommandMagic { }
    internal class CommandMagic_RB : SongLine_CommandMagic { }
    internal class CommandMagic_MR : SongLine_CommandMagic { }
    internal class CommandMagic_MM : SongLine_CommandMagic { }
    internal class CommandMagic_SM : SongLine_CommandMagic { }
    internal class CommandMagic_PR : SongLine_CommandMagic { }
    internal class CommandMagic_PM : SongLine_CommandMagic { }
    internal class CommandMagic_WB : SongLine_CommandMagic { }
    internal class CommandMagic_WR : SongLine_CommandMagic { }
    internal class CommandMagic_GW : SongLine_CommandMagic { }
    /// <summary>
    /// MagicName.GM falls between GW and BM, but its handler is ScreenMath, not a class of this
    /// pattern.
    /// </summary>
    internal class CommandMagic_BM : SongLine_CommandMagic { }
    internal class CommandMagic_RM : SongLine_CommandMagic { }
    /// <summary>
    /// Break and Kill, like Missing at the end, are spelled as words rather than two-letter codes.
    /// </summary>
    internal class CommandMagic_Break : SongLine_CommandMagic { }
    internal class CommandMagic_Kill : SongLine_CommandMagic { }
    internal class CommandMagic_TB : SongLine_CommandMagic { }
    /// <summary>
    /// Stands for MagicName.Missing, the fallback spell type.
    /// </summary>
    internal class CommandMagic_Missing : SongLine_CommandMagic { }
}
