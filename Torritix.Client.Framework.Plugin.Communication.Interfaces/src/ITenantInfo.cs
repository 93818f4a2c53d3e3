namespace Torritix.Client.Framework.Plugin.Communication.Interfaces
{
    /// <summary>
    /// Describes the tenant information.
    /// </summary>
    public interface ITenantInfo
    {
        /// <summary>
        /// Gets or sets the tenant ID.
        /// </summary>
        string TenantId { get; set; }

        /// <summary>
        /// Gets or sets the API key.
        /// </summary>
        string TenantApiKey { get; set; }

        /// <summary>
        /// Gets or sets the application ID.
        /// </summary>
        string TenantAppId { get; set; }

        /// <summary>
        /// Gets or sets the organization name (name required apply for tenancy).
        /// </summary>
        string TenantName { get; set; }

        /// <summary>
        /// Gets or sets the organization domain (domain required to apply for tenancy).
        /// </summary>
        string TenantDomain { get; set; }
    }
}
