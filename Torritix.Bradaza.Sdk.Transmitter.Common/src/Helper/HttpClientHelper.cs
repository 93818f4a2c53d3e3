using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    /// <summary>
    /// Builds the HTTP clients of the SDK's service calls and the headers they carry.
    /// </summary>
    public static class HttpClientHelper
    {
        private const int TokenCacheTimeInMinutes = 60;

        /// <summary>
        /// A client that goes through the message's proxy, else the client-wide one, else the
        /// system's. A configuration call waits less long than an upload.
        /// </summary>
        public static HttpClient GetDefaultHttpClient(ClientConfiguration configuration, bool isConfigurationCall, TimeSpan? timeout, ProxySettings proxySettings)
        {
            var proxy = proxySettings?.Proxy ?? configuration?.UserProxy?.Proxy;
            var handler = new HttpClientHandler();
            if (proxy != null)
            {
                handler.Proxy = proxy;
                handler.UseProxy = true;
            }
            return new HttpClient(handler, disposeHandler: true)
            {
                Timeout = timeout ?? TimeSpan.FromSeconds(isConfigurationCall ? 30 : 100)
            };
        }

        public static void AddAuthorizationToken(HttpClient httpClient, string token)
        {
            if (!string.IsNullOrWhiteSpace(token))
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
        }

        /// <summary>
        /// The headers of an upload: its token, correlation id and application.
        /// </summary>
        public static void UpdateClientWithHeaders(HttpClient httpClient, ClientConfiguration configuration, Message message, ApplicationProfile appProfile, EventProfile eventProfile, string correlationId)
        {
            AddAuthorizationToken(httpClient, message?.Token);
            httpClient.DefaultRequestHeaders.Add(Constant.CorrelationID, correlationId);
            httpClient.DefaultRequestHeaders.Add(Constant.AuthType, "CertAuth");
            if (Guid.TryParse(appProfile?.ApplicationId, out var appId))
            {
                httpClient.DefaultRequestHeaders.Add("AppId", appId.ToString());
            }
            if (!string.IsNullOrWhiteSpace(eventProfile?.TelemetryID))
            {
                httpClient.DefaultRequestHeaders.Add("TelemetryId", eventProfile.TelemetryID);
            }
        }

        /// <summary>
        /// Keeps the last token the service took.
        /// </summary>
        public static void CacheToken(string token)
        {
            if (!string.IsNullOrWhiteSpace(token))
            {
                CachePolicy.Instance.AddTokenToMemoryCache(token, TokenCacheTimeInMinutes);
            }
        }

        public static bool IsValidUrl(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
