namespace Torritix.TechHub.Common.Constants;

/// <summary>
/// LCD sub functions of the A3 BIOS call interface, sent as a byte in AH.
/// The BIOS call codes are not in the tree: the value below is a plain value, not the code the
/// BIOS expects, and must be replaced by that before a call reaches a real BIOS.
/// </summary>
public enum LcdRequest : byte
{
    /// <summary>LCD control; the LCD function is chosen in BL.</summary>
    LcdControl = 1,
}
