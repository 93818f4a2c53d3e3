namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

// Merged from Tweaker Solution and PCF
public enum FanState
{
    FanOff        = 0x00,
    FanLowSpeed   = 0x01,
    FanHighSpeed  = 0x02,
    FanAutoSpeed  = 0x03,
    /// <summary>
    /// FanMaxSpeed and FanAutoSpeed are the same value, 3, so converting 3 back to a name cannot
    /// tell them apart.
    /// </summary>
    FanMaxSpeed   = 0x03,     // NOTE: Intentional. 0, 1, 2, 3 OEM Values

    /// <summary>
    /// Health states of a fan, as the fan collector maps them; the tree gives no codes for these,
    /// so they follow the OEM speed values.
    /// </summary>
    Normal        = 0x04,
    Warning       = 0x05,
    Critical      = 0x06,
    Failed        = 0x07
}
