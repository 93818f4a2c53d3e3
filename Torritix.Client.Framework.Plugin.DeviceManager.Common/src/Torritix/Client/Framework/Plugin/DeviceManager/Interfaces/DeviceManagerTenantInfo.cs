using Torritix.Client.Framework.Plugin.Communication.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// A tenant named for registration; the global tenant "TORRITIX" needs no API key.
    /// </summary>
    public class DeviceManagerTenantInfo : ITenantInfo
    {
        public DeviceManagerTenantInfo(string tenantName)
        {
            TenantName = tenantName;
        }

        public string TenantId { get; set; }

        public string TenantApiKey { get; set; }

        public string TenantAppId { get; set; }

        public string TenantName { get; set; }

        public string TenantDomain { get; set; }
    }
}
