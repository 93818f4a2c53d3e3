using Torritix.TechHub.Common;

namespace Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;

/// <summary>
/// Who sends a telemetry event through the telemetry request handler: the client, the plugin that
/// collected it and the options the client initialized with.
/// </summary>
public class PlatinumConfiguration
{
    public ClientInformation ClientInfo { get; set; }

    public InitializationOptions InitializationOptions { get; set; }

    public Guid PluginId { get; set; }

    /// <summary>
    /// Parsed as a <see cref="Version"/> for each event.
    /// </summary>
    public string PluginVersion { get; set; }
}
