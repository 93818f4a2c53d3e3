namespace Torritix.TechHub.Common.Constants;

/// <summary>
/// Toggles of the A3 one-time-boot request, sent as a byte in BH.
/// The BIOS call codes are not in the tree: the value below is a plain value, not the code the
/// BIOS expects, and must be replaced by that before a call reaches a real BIOS.
/// </summary>
public enum PartialToggle : byte
{
    /// <summary>Applies the boot device given with the request.</summary>
    ExecuteBootSetting = 1,
}
