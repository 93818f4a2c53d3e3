namespace NGA.Manager.Interfaces;

/// <summary>
/// The protocol URIs that the installed products registered, by which a notification opens its product.
/// </summary>
public interface INotificationProtocolURI
{
    Task<List<ProtocolInformation>> GetInstalledProtocolURIs();
}
