namespace Torritix.TechHub.Common;

/// <summary>
/// The transmitter that carries a transmission; each <see cref="PluginInterfaces.Transmission.ITransmitter"/>
/// names the one it supports.
/// </summary>
public enum Transmitter
{
    /// <summary>
    /// The Bradaza transmitter, used where no other one is routed.
    /// </summary>
    Bradaza,

    /// <summary>
    /// The audit transmitter, which gets a copy of each transmission before it is queued.
    /// </summary>
    Audit,
}
