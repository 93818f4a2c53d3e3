using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO.Transmission;
using Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;
using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
using Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.MessageClient;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Intake
{
    /// <summary>
    /// Streams files, large payloads and batch archives to the blob intake that the Data Uploader
    /// service names for their route.
    /// </summary>
    public sealed class BlobIntakeProxy : IBlobIntakeProxy
    {
        private static readonly Lazy<BlobIntakeProxy> LazyInstance = new Lazy<BlobIntakeProxy>(() => new BlobIntakeProxy());
        private readonly IDataUploaderProxy _dataUploader = new DataUploaderProxy();

        public static IBlobIntakeProxy Instance => LazyInstance.Value;

        private BlobIntakeProxy()
        {
        }

        public async Task<IntakeResult> UploadLargePayloadToBlobIntakeAsync(UploadBlobRequest request, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var configuration = request.Configuration;
            var endPointInfo = await _dataUploader.LoadEndPointAsync(configuration.DeviceProfile, request.Message, configuration,
                request.AppProfile, request.EventProfile, request.TotalDataLength, request.CorrelationId);
            var url = endPointInfo?.DBlobIntakePolicy?.URL;
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new InvalidResponseException($"No blob intake endpoint for payload {request.Message.ToRouteInfo()}.");
            }

            var httpClient = HttpClientHelper.GetDefaultHttpClient(configuration, false, null, request.Message.ProxySettings);
            HttpClientHelper.UpdateClientWithHeaders(httpClient, configuration, request.Message, request.AppProfile, request.EventProfile, request.CorrelationId);
            httpClient.DefaultRequestHeaders.Add(Constant.FileName, request.FileName);
            var content = new StreamContent(request.Data);
            content.Headers.ContentLength = request.TotalDataLength;

            var response = await httpClient.PostAsStreamAsync(url.TrimEnd('/') + "/" + Uri.EscapeDataString(request.FileName), content, configuration.RetryEntities);
            ServerOffsetCacheHelper.Instance.SetServerTime(response.Headers.Date);
            var body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                if (Retry.httpStatusCodes.Contains(response.StatusCode))
                {
                    throw new HttpRetryException($"Failed to upload blob with error code {response.StatusCode}.");
                }
                throw new Exception($"{Constant.BlobUploadFailedMessage} {(int)response.StatusCode} ({response.ReasonPhrase}) {body}");
            }

            HttpClientHelper.CacheToken(request.Message.Token);
            if (JsonValidateHelper.TryParseJson<BlobIntakeResult>(body, out var blob) && blob != null)
            {
                SDKLogger.Info($"Blob stored at {blob.BlobPath}, CID:{request.CorrelationId}", LoggerComponentName.TXSDK);
            }
            return new IntakeResult { IsSuccess = true };
        }
    }
}
