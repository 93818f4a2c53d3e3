using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO.Transmission;
using Torritix.Bradaza.Sdk.Transmitter.Common.MessageClient;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;
using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
using Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;
using Newtonsoft.Json.Linq;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Intake
{
    /// <summary>
    /// This class acts as proxy Client to the server, which is responsible for establishing the connection with Azure Event Hub and sending messages.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public sealed class EventIntakeProxy : IEventIntakeProxy, IDisposable
    {
        /// <summary>
        /// The EIF service singleton instance
        /// </summary>
        private static EventIntakeProxy _instance = null;

        /// <summary>
        /// Shared by every caller; replaced with a new instance on every Instance read that finds
        /// no singleton.
        /// </summary>
        private static BubbleException _bubbleException = null;
        /// <summary>
        /// The lock object
        /// </summary>
        private static readonly object LockObj = new object();

        // Precondition error code range
        private const long preConditionErrCodeStart = 20350;
        /// <summary>
        /// Any error code in this inclusive range aborts the send with a PreconditionException
        /// instead of a generic failure.
        /// </summary>
        private const long preConditionErrCodeEnd = 20399;

        /// <summary>
        /// Gets the singleton instance of <see cref="EventIntakeProxy" />.
        /// </summary>
        /// <value>
        /// The interface for <see cref="EventIntakeProxy" />.
        /// </value>
        public static IEventIntakeProxy Instance
        {
            // Double-checked locking: the outer check skips the lock once the instance exists, the
            // inner check stops two threads that both passed the outer check from creating two
            // instances.
            get
            {
                if (_instance == null)
                {
                    lock (LockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new EventIntakeProxy();
                        }

                        // Runs once per lock entry, not only on first creation, so it is reset
                        // whenever a caller finds no instance.
                        _bubbleException = new BubbleException();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Asks the Data Uploader service for the route of the message once.
        /// </summary>
        private static readonly Lazy<IDataUploaderProxy> DataUploader = new Lazy<IDataUploaderProxy>(() => new DataUploaderProxy());

        /// <summary>
        /// Sends a message to the event intake that the Data Uploader service names for its route.
        /// </summary>
        public async Task<IntakeResult> SendEventAsync(PayloadRequest payloadRequest, CancellationToken token)
        {
            var endPointInfo = await DataUploader.Value.LoadEndPointAsync(payloadRequest.Configuration.DeviceProfile, payloadRequest.Message,
                payloadRequest.Configuration, payloadRequest.AppProfile, payloadRequest.EventProfile,
                Encoding.UTF8.GetByteCount(payloadRequest.MessageMetadata), payloadRequest.CorrelationId);
            if (string.IsNullOrWhiteSpace(endPointInfo?.DEventIntakePolicy?.URL))
            {
                throw new InvalidResponseException($"No event intake endpoint for payload {payloadRequest.Message.ToRouteInfo()}.");
            }

            var result = await UploadMessageAsync(payloadRequest.Configuration, endPointInfo.DEventIntakePolicy, payloadRequest.Message,
                payloadRequest.MessageMetadata, payloadRequest.AppProfile, payloadRequest.EventProfile, token,
                payloadRequest.CorrelationId, payloadRequest.Message.ProxySettings);
            return new IntakeResult { IsSuccess = result.UploadStatus };
        }

        /// <summary>
        /// Sends the message metadata to the intake endpoint and measures the time taken.
        /// </summary>
        /// <param name="configuration">The client information.</param>
        /// <param name="endpoint">The policy endpoint.</param>
        /// <param name="message">The message.</param>
        /// <param name="messageMetadata">The message metadata.</param>
        /// <param name="appProfile">The application profile for client.</param>
        /// <param name="eventProfile">The event profile for outgoing message.</param>
        /// <param name="token">The token.</param>
        /// <param name="correlationId">The correlation identifier.</param>
        /// <param name="clientProxySettings">The client proxy settings.</param>
        /// <returns>
        /// Returns the upload result
        /// </returns>
        public async Task<EventHubUploadResult> UploadMessageAsync(ClientConfiguration configuration, DEventIntakePolicy endpoint, Message message, string messageMetadata, ApplicationProfile appProfile, EventProfile eventProfile, CancellationToken token, string correlationId, ProxySettings clientProxySettings = null)
        {
            // Checked before the endpoint URL is touched, so a cancelled call leaves the endpoint
            // unchanged.
            token.ThrowIfCancellationRequested();

            var uploadResult = new EventHubUploadResult();
            // Mutates the caller's endpoint object, so the slash is added once and later calls see
            // it already present.
            if (!endpoint.URL.EndsWith("/"))
            {
                endpoint.URL += "/";
            }
            var clock = Stopwatch.StartNew();
            uploadResult.UploadStatus = await SendEventAsync(configuration, endpoint, message, messageMetadata, token, appProfile, eventProfile, correlationId, clientProxySettings);
            clock.Stop();
            // Seconds is only the seconds component of the elapsed time, so 1 minute 5 seconds is
            // reported as "5".
            uploadResult.TimeTakenToSendEvent = clock?.Elapsed.Seconds.ToString();
            return uploadResult;
        }

        /// <summary>
        /// Clears the singleton so the next Instance read builds a fresh one; nothing else is
        /// released.
        /// </summary>
        public void Dispose()
        {
            _instance = null;
        }

        /// <summary>
        /// Sends the event asynchronously.
        /// </summary>
        /// <param name="configuration">The client configuration.</param>
        /// <param name="endpoint">The API endpoint.</param>
        /// <param name="message">The message.</param>
        /// <param name="messageMetadata">The message metadata.</param>
        /// <param name="token">The token.</param>
        /// <param name="appProfile">The application profile.</param>
        /// <param name="eventProfile">The event profile.</param>
        /// <param name="correlationId">The correlation identifier.</param>
        /// <param name="proxySettings">The proxy settings.</param>
        /// <returns></returns>
        internal static async Task<bool> SendEventAsync(ClientConfiguration configuration, DEventIntakePolicy endpoint, Message message, string messageMetadata, CancellationToken token, ApplicationProfile appProfile, EventProfile eventProfile, string correlationId, ProxySettings proxySettings = null)
        {
            // Line breaks are stripped so a URL read from text with a trailing CRLF still forms a
            // valid request target.
            var resource = string.Format(endpoint.URL.Replace("\r\n", string.Empty));
            var httpClient = HttpClientHelper.GetDefaultHttpClient(configuration, false, null, proxySettings);
            HttpClientHelper.UpdateClientWithHeaders(httpClient, configuration, message, appProfile, eventProfile, correlationId);
            // Added to DefaultRequestHeaders, so it accumulates if the returned client is reused
            // across calls.
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            token.ThrowIfCancellationRequested();
            // Throws if messageMetadata is not valid JSON; retries are applied inside
            // PostAsJsonAsync per configuration.RetryEntities.
            var response = await httpClient.PostAsJsonAsync(resource, JObject.Parse(messageMetadata), configuration.RetryEntities);
            if (!response.IsSuccessStatusCode)
            {
                var responsestring = await response.Content.ReadAsStringAsync();
                // Status codes listed as retryable surface as HttpRetryException before the body
                // is parsed for error details.
                if (Retry.httpStatusCodes.Contains(response.StatusCode))
                {
                    throw new HttpRetryException($"Failed to send small payload with error code {response.StatusCode}.");
                }

                if (JsonValidateHelper.TryParseJson<ApiErrorResponse>(responsestring, out var result) && result != null)
                {
                    var stringBuilder = new StringBuilder();
                    if (result.Errors != null && result.Errors.Any())
                    {
                        foreach (var error in result.Errors)
                        {
                            // The first precondition code found stops processing; errors listed
                            // after it are not reported.
                            if (error.Code >= preConditionErrCodeStart && error.Code <= preConditionErrCodeEnd)
                            {
                                throw new PreconditionException(string.Format("{{code: {0}, Message: {1}}}", error.Code, error.Message), false);
                            }

                            stringBuilder.Append(string.Format("{{code: {0}, Message: {1}}}", error.Code, error.Message));
                        }
                    }
                    else if (result.Error != null)
                    {
                        stringBuilder.Append(string.Format("{{code: {0}, Message: {1}}}", result.Error.Code, result.Error.Message));
                    }
                    else
                    {
                        stringBuilder.Append($"API Response status code: {response.StatusCode}");
                    }

                    // All non-precondition errors are joined into one message, e.g. "{code: 1,
                    // Message: a}{code: 2, Message: b}".
                    throw new Exception(stringBuilder.ToString());
                }

                // Used when the body is not a parseable ApiErrorResponse, keeping the raw body for
                // diagnosis.
                throw new Exception($"{(int)response.StatusCode} ({response.ReasonPhrase}) {responsestring}");
            }

            // The token is cached only after a successful post.
            HttpClientHelper.CacheToken(message.Token);

            // Always true here, since every failing status throws above.
            return response.IsSuccessStatusCode;
        }
    }
}
