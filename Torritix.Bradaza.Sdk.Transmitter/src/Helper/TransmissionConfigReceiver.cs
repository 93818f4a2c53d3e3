using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Bradaza.Sdk.Transmitter.Helper
{
    /// <summary>
    /// The implementation of the transmission config receiver interface.
    /// </summary>
    public class TransmissionConfigReceiver : ITransmissionConfigReceiver
    {
        private readonly ITransmissionConfigProxy _transmissionConfigProxy;
        private readonly string _transmissionConfigSourceAppVersion;
        private readonly string _transmissionConfigSourceAppName = "Bradaza Transmitter Config V1";
        /// <summary>
        /// Sent as ApplicationId on every config request, whatever the calling application is.
        /// </summary>
        private readonly string _transmissionConfigAppId = "00000000-0000-0000-0000-000000000000";
        /// <summary>
        /// Sent as DataClassificationID on every config request from this receiver.
        /// </summary>
        private int TxDataClassificationID = 30;     // transmission config data classification id

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmissionConfigReceiver"/> class.
        /// </summary>
        /// <param name="transmissionConfigProxy">The transmission proxy to be used.</param>
        public TransmissionConfigReceiver(ITransmissionConfigProxy transmissionConfigProxy)
        {
            _transmissionConfigProxy = transmissionConfigProxy;
            // Read once per instance, so every request from this receiver reports the same
            // version.
            _transmissionConfigSourceAppVersion = Common.Helper.ApplictionHelper.SDKAppVersion;
        }

        /// <summary>
        /// Retrieve the transmission config from the server asynchronous.
        /// </summary>
        /// <param name="configuration">The client configuration.</param>
        /// <param name="token">The client access token. </param>
        /// <param name="appProfile">Application info to register if not already done.</param>
        /// <param name="eventProfile">Event framework client library info to register if not already done.</param>
        /// <param name="cancellationToken">Cancellation token to cancel a request.</param>
        /// <param name="forceRefresh">Force referesh flag, if set to true then compulsory check for update.</param>
        /// <returns>
        ///   <see cref="TransmissionConfigInfoResult"/> depending upon the sucess of http request result.
        /// </returns>
        public async Task<TransmissionConfigInfoResult> LoadTransmissionConfigAsync(ClientConfiguration configuration,
            string token,
            ApplicationProfile appProfile,
            EventProfile eventProfile,
            CancellationToken cancellationToken, ProxySettings clientProxy = null, bool forceRefresh = false)
        {
            // Created up front so every path returns a result object rather than null.
            var transmissionConfigInfoResult = new TransmissionConfigInfoResult();

            // DeviceProfile and its OsProfile, and eventProfile, are dereferenced without checks,
            // so a null in any of them throws here before any request is made.
            var requestBody = new TransmissionConfigRequestBody
            {
                ConfigType = 2,
                ServiceTag = configuration.DeviceProfile.ServiceTag,
                DeviceActiveID = configuration.DeviceProfile.DeviceActiveID,
                GeoId = configuration.DeviceProfile.OsProfile.GeoId,
                SourceAppName = _transmissionConfigSourceAppName,
                SourceAppVersion = _transmissionConfigSourceAppVersion,
                ApplicationId = _transmissionConfigAppId,
                TransmitterAppName = eventProfile.TransmitterAgent,
                TransmitterAppVersion = eventProfile.TransmitterVersion,
                CollectorAppName = eventProfile.CollectingAgent,
                CollectorAppVersion = eventProfile.CollectingVersion,
                Model = configuration.DeviceProfile.Model,
                DataClassificationID = TxDataClassificationID,
            };

            // Manufacturer is set only when present, so a null leaves the property at whatever
            // default the request body type gives it.
            if (configuration.DeviceProfile.Manufacturer != null)
            {
                requestBody.Manufacturer = configuration.DeviceProfile.Manufacturer;
            }

            // If the proxy is null, the null-conditional call yields a null task and awaiting it
            // throws a NullReferenceException, so this line does not fall through to the failure
            // branch below.
            var transmissionConfig = await _transmissionConfigProxy?.LoadTransmissionConfigAsync(configuration, token, requestBody, clientProxy, forceRefresh);

            // A null result is the only failure signal; the returned object then keeps IsSuccess
            // at its default and no exception reaches the caller.
            if (transmissionConfig != null)
            {
                transmissionConfigInfoResult.TransmissionConfig = transmissionConfig;
                transmissionConfigInfoResult.IsSuccess = true;
            }
            else
            {
                SDKLogger.Error("Failed to load transmission configuration.");
            }

            return transmissionConfigInfoResult;
        }
    }
}
