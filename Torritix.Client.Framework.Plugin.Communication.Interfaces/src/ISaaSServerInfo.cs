namespace Torritix.Client.Framework.Plugin.Communication.Interfaces
{
    /// <summary>
    /// Describes the server that serves software as a service (SaaS).
    /// </summary>
    public interface ISaaSServerInfo : IServerInfo
    {
        
        /// <summary>
        /// Gets or sets the service resource URI.
        /// </summary>
        string ResourceUri { get; set; }

        /// <summary>
        /// Gets or sets the optional redirect URI. This should be used during creation.
        /// </summary>
        string RedirectUri { get; set; }

        /// <summary>
        /// Tenant details that identify the caller to the SaaS server; may be unset until the
        /// server info is fully built.
        /// </summary>
        ITenantInfo TenantInfo { get; set; }
    }
}
