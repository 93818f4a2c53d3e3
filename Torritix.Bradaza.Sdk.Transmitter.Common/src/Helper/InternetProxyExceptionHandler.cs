using System;
using System.Net;
using System.Net.Http;
using Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    public static class InternetProxyExceptionHandler
    {
        /// <summary>
        /// Throws ProxySettingException when a call through a set proxy failed at the proxy, so the
        /// caller refreshes its proxy settings; returns otherwise.
        /// </summary>
        public static void CheckForAndThrowProxySettingsException(ProxySettings userProxy, Exception ex)
        {
            if (userProxy?.Proxy == null || ex == null)
            {
                return;
            }
            for (var e = ex; e != null; e = e.InnerException)
            {
                if (e is HttpRequestException { StatusCode: HttpStatusCode.ProxyAuthenticationRequired } || e.Message.Contains("proxy", StringComparison.OrdinalIgnoreCase))
                {
                    throw new ProxySettingException($"Proxy settings failed: {e.Message}", ex);
                }
            }
        }
    }
}
