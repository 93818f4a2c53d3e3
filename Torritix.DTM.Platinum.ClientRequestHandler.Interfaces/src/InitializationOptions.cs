namespace Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;

/// <summary>
/// The options a client initializes its telemetry with.
/// </summary>
public class InitializationOptions
{
    /// <summary>
    /// When set, the client's own unified consent decides, and no telemetry filter is added.
    /// </summary>
    public bool EnforceUnifiedConsent { get; set; }
}
