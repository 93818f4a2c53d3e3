/*
 * Holds a server's base URL, resource URI, redirect URI and tenant details as plain settable
 * properties satisfying ISaaSServerInfo.
 */
using Torritix.Client.Framework.Plugin.Communication.Interfaces;

namespace Torritix.Client.Framework.Plugin.Communication
{
    public class ServerInfo: ISaaSServerInfo
    {
        #region ISaaSServerInfo
        public string ServerUrl { get; set; }

        public string ResourceUri { get; set; }

        public string RedirectUri { get; set; }

        public ITenantInfo TenantInfo { get; set; }
        #endregion
    }
}
