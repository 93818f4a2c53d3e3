namespace Torritix.TechHub.Common.Constants;

/// <summary>
/// Requests of the A3 BIOS call interface, sent as a byte in AL or as the sub command in AH.
/// The BIOS call codes are not in the tree: the values below are plain distinct values, not the
/// codes the BIOS expects, and must be replaced by those before a call reaches a real BIOS.
/// </summary>
public enum A3Request : byte
{
    /// <summary>Diagnostics call; the sub function goes in AH.</summary>
    TorritixDiagCall = 1,
    /// <summary>Sets the device to boot from once; BL is the device, BH the toggle.</summary>
    OneTimeBoot = 2,
    /// <summary>Disables hardware SMIs.</summary>
    ControlDriving = 3,
    /// <summary>Restores hardware SMIs.</summary>
    ControlDrivingRestore = 4,
}
