using System.Net;

namespace Torritix.Client.Framework.Helper
{
    /// <summary>
    /// The TLS versions that the process's service point manager allows.
    /// </summary>
    public static class ServicePointManagerSecurityProtocol
    {
#pragma warning disable SYSLIB0014
        public static SecurityProtocolType Current => ServicePointManager.SecurityProtocol;

        /// <summary>
        /// Lets the operating system choose the TLS version.
        /// </summary>
        public static void UseDefault() => Set(SecurityProtocolType.SystemDefault);

        public static void Set(SecurityProtocolType protocol) => ServicePointManager.SecurityProtocol = protocol;
#pragma warning restore SYSLIB0014
    }
}
