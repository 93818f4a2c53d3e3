namespace Torritix.TechHub.Common.PluginInterfaces.Transmission;

/// <summary>
/// Bit flags, so values can be combined. All is 2, Heartbeat is 4 and OnetimePing is 8, so
/// Heartbeat | OnetimePing is 12. Bit 0 is not assigned, and None (0) means no flag is set.
/// </summary>
[Flags]
public enum NetworkTrafficRules
{
    /// <summary>
    /// No Download of All the commodity type.
    /// </summary>
    None = 0,

    /// <summary>
    /// All commodity types can be downloaded.
    /// </summary>
    All = 1 << 1,

    /// <summary>
    /// Commodity Type Heartbeat can only be downloaded while others are not downloaded.
    /// </summary>
    Heartbeat = 1 << 2,

    /// <summary>
    /// Commodity Type Onetime Ping can only be downloaded while others are not downloaded.
    /// </summary>
    OnetimePing = 1 << 3,
}
