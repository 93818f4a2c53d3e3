using System;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// What the transmitter client is created with: the server address, the device, where its log goes.
    /// </summary>
    public class ClientConfiguration
    {
        public string ServerURL { get; set; }

        /// <summary>
        /// The server address in its absolute form; empty while no valid address is set.
        /// </summary>
        public string AbsoluteUri => HttpClientHelper.IsValidUrl(ServerURL) ? new Uri(ServerURL).AbsoluteUri : string.Empty;

        public DeviceProfile DeviceProfile { get; set; }

        public string CollectorAppVersion { get; set; }

        public string FolderPath { get; set; }

        public string SdkLogFileName { get; set; } = "TransmitterSDK";

        public SDKLogConfiguration SDKLogConfig { get; set; }

        public RetryEntities RetryEntities { get; set; } = RetryEntities.GetInstance();

        /// <summary>
        /// The proxy the caller set for the whole client, if any.
        /// </summary>
        public ProxySettings UserProxy { get; set; }

        /// <summary>
        /// True when the server address is a valid http(s) address and the device is known.
        /// </summary>
        public bool IsValidConfiguration => HttpClientHelper.IsValidUrl(ServerURL) && DeviceProfile != null;
    }
}
