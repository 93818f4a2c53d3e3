namespace Torritix.TechHub.Common.PluginInterfaces.Transmission.Interfaces;

/// <summary>
/// The servers the Bradaza transmitter talks to: Item1 the upload service, Item2 the device
/// management service.
/// </summary>
public interface IBradazaServerConfig
{
    (Uri, Uri) GetServerUri();
}
