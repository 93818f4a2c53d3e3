using System.Net;
using System.Net.NetworkInformation;

namespace Torritix.Client.Framework.Helper
{
    public static class EnvironmentInfo
    {
        /// <summary>
        /// The DNS domain that the machine belongs to, empty when it belongs to none.
        /// </summary>
        public static string DomainName => IPGlobalProperties.GetIPGlobalProperties().DomainName;

        public static string HostName => Dns.GetHostName();
    }
}
