namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

// From Tweaker Plugin
public enum FanType
{
    /// <summary>
    /// Numbering has gaps: 0x0A–0x0E and 0x10 are unused. Dock values follow the base value plus
    /// 0x10, for example DockVideo 0x12 against Video 0x02.
    /// </summary>
    Cpu                = 0x00,
    ChassisMotherboard = 0x01,
    Video              = 0x02,
    PowerSupply        = 0x03,

    Chipset            = 0x04,
    Memory             = 0x05,
    Pci                = 0x06,
    Harddrive          = 0x07,

    Cpu2               = 0x08,
    Video2             = 0x09,  // Only differing between PCF and Tweaker

    Platform           = 0x0F,
    DockChassisMotherboard = 0x11,
    DockVideo          = 0x12,
    DockPowerSupply    = 0x13,
    DockChipset        = 0x14,

    Dock               = 0x1F,
    /// <summary>
    /// Optional follows the dock range at 0x20.
    /// </summary>
    Optional           = 0x20,

    /// <summary>
    /// The tree gives no codes for these: the secondary fans follow Optional, and Unknown, for a
    /// code no table knows, lies outside the code range.
    /// </summary>
    DtpFasSecondarySystemFan = 0x21,
    DtpFasSecondaryCpuFan = 0x22,

    /// <summary>
    /// The fan collector's fan types; the tree gives no codes for these either, so they follow the
    /// secondary fans.
    /// </summary>
    CPUPrimary = 0x23,
    CPUSecondary = 0x24,
    SystemPrimary = 0x25,
    SystemSecondary = 0x26,
    SystemTertiary = 0x27,
    PowerSupplyPrimary = 0x28,
    PowerSupplySecondary = 0x29,
    PowerSupplyTertiary = 0x2A,
    GraphicsPrimary = 0x2B,
    GraphicsSecondary = 0x2C,
    VariableSpeedPrimary = 0x2D,
    VariableSpeedSecondary = 0x2E,
    RMAFan = 0x2F,
    IO = 0x30,
    TEC = 0x31,
    FrontMezz = 0x32,
    PCH = 0x33,
    Unknown            = -1
}
