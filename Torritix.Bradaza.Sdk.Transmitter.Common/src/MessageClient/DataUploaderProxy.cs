/*
 * Resolves where a message's payload should be uploaded. A request body is built from the device,
 * message, application and event profiles, and a key is formed from its schema id, schema version
 * and priority. A cached EndPointInfo for that key is returned when one exists; otherwise the
 * endpoint-info API is called and its answer is cached. Failed calls become distinct exception
 * types, and some server error codes also record a disable-transmission entry for a set number of
 * minutes. The base URL can be overridden by endpoint configuration held in memory or in the local
 * transmission config.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;
using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
using Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;
using Newtonsoft.Json;
using HttpRetryException = Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions.HttpRetryException;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.MessageClient
{
    /// <summary>
    /// This class performs communication with bradaza Data Uploader service
    /// </summary>
    public class DataUploaderProxy : IDataUploaderProxy
    {
        /// <summary>
        /// Inclusive range of error codes in a 401 response body that mean the device must
        /// re-register; for example, 10050 and 10099 both match but 10100 does not.
        /// IsUnauthErrDeviceRegistration checks this range.
        /// </summary>
        private const long reRegisterDeviceErrCodeStart = 10050;
        private const long reRegisterDeviceErrCodeEnd = 10099;

        /// <summary>
        /// Inclusive range of codes in the Errors list of a failed response that raise
        /// PreConditionServerException instead of a generic Exception.
        /// </summary>
        private const long preConditionErrCodeStart = 20350;
        private const long preConditionErrCodeEnd = 20399;

        public DataUploaderProxy()
        {
            // Runs on every construction, so the disable-transmission config is loaded before this
            // instance looks up any endpoint.
            DisableTransmissionCacheHelper.LoadDisableTransmissionCacheConfig();
        }
        /// <summary>
        /// Method to load the EndPoint Info and return EndPointInfo object.
        /// </summary>
        /// <param name="deviceProfile">device data used to obtain end point details based on servicetag and geoid.</param>
        /// <param name="message">caller message object used to obtain end point details based on schema id & schema version.</param>
        /// <param name="clientConfiguration">client configuration data for obtaining the base url details</param>
        /// <param name="applicationProfile">client application data used to filter end point details based on client application id.</param>
        /// <param name="eventProfile">event profile data</param>
        /// <param name="payloadSizeInBytes">Payload size</param>
        /// <param name="correlationId">correlationId/ correlationId</param>
        /// <returns>EndPointInfo object</returns>
        public async Task<EndPointInfo> LoadEndPointAsync(DeviceProfile deviceProfile, MessageBase message, ClientConfiguration clientConfiguration, ApplicationProfile applicationProfile, EventProfile eventProfile, long payloadSizeInBytes, string correlationId)
        {
            SDKLogger.Debug("Trying to get the endpoints from cache.", LoggerComponentName.TXSDK);

            // The body is built before the cache lookup because its schema id, version and
            // priority form the cache key; on a cache miss the same object is sent as the POST
            // payload.
            DataUploaderRequest dataUploaderEndpointBody = GetDataUploaderRequestBody(deviceProfile, message, applicationProfile, eventProfile, payloadSizeInBytes);
            // For example, schema 12, version 3 and priority 1 give the key "12/3/1".
            string compositeKey = CreateCompositeKey(dataUploaderEndpointBody.SchemaId, dataUploaderEndpointBody.SchemaVersion.ToString(), dataUploaderEndpointBody.Priority);

            //try to get from cache
            EndPointInfo cachedEndpoints = CachePolicy.Instance.GetCachedEndPointInfo(compositeKey, applicationProfile.ApplicationId, payloadSizeInBytes);
            // A cached entry flagged IsDisableNextAPICall blocks the call outright: this throws
            // instead of returning the entry or asking the server, and the message reports the
            // disable duration.
            if (cachedEndpoints != null && cachedEndpoints.IsDisableNextAPICall)
            {
                throw new InvalidResponseException("Next API call is disabled for " +
                                                              $"{cachedEndpoints.DisableNextAPICallDurationInMin} minutes for the requested app " +
                                                              $"'{dataUploaderEndpointBody.SchemaId}:{dataUploaderEndpointBody.SchemaVersion}:{dataUploaderEndpointBody.Priority}:{dataUploaderEndpointBody.DataClassificationId}',");
            }
            // Any other non-null cached entry is returned without a network call.
            if (cachedEndpoints != null)
            {
                SDKLogger.Debug("Loaded the endpoints from cache.", LoggerComponentName.TXSDK);
                return cachedEndpoints;
            }
            else
            {
                // On a miss the server is queried, and that path also stores a successful result
                // in the cache.
                SDKLogger.Debug("Unable to load endpoints from cache. Trying to get endpoints from the server.", LoggerComponentName.TXSDK);
                //get the results from server
                return await GetEndPointInfoResult(dataUploaderEndpointBody, message, clientConfiguration, applicationProfile, correlationId);
            }
        }

        /// <summary>
        /// Sends the POST and maps the outcome. A 401 becomes UnAuthorizedDeviceRegException or
        /// HttpRetryException. Success is deserialized, cached and returned. A status listed in
        /// Retry.httpStatusCodes becomes HttpRetryException. Anything else is parsed as an error
        /// body. The catch blocks below rethrow each failure with the schema triple and correlation
        /// id added.
        /// </summary>
        private async Task<EndPointInfo> GetEndPointInfoResult(DataUploaderRequest dataUploaderEndpointBody, MessageBase message, ClientConfiguration clientConfiguration, ApplicationProfile applicationProfile, string correlationId)
        {
            // Relative path, resolved against the BaseAddress set below.
            string methodName = "datauploader/api/V2/endpoint/info";

            SDKLogger.Debug("Start calling the service via http api.", LoggerComponentName.TXSDK);

            string schemaMessage = $"'{message.SchemaId}:{message.SchemaVersion}:{message.Priority}'";
            try
            {
                var httpClient = HttpClientHelper.GetDefaultHttpClient(clientConfiguration,false,null,message.ProxySettings);
                HttpClientHelper.AddAuthorizationToken(httpClient, message.Token);

                httpClient.DefaultRequestHeaders.Add("Correlation-ID", correlationId);
                httpClient.DefaultRequestHeaders.Add("AuthType", "CertAuth");

                // The AppId header is sent only when ApplicationId parses as a GUID. The parsed
                // value is passed to GetBaseURL in either case.
                bool appIdValidation = Guid.TryParse(applicationProfile.ApplicationId, out var GAppId);
                if (!string.IsNullOrWhiteSpace(applicationProfile.ApplicationId) && appIdValidation)
                {
                    httpClient.DefaultRequestHeaders.Add("AppId", GAppId.ToString());
                }

                // GetBaseURL may replace the configured ServerURL with an override from endpoint
                // configuration.
                httpClient.BaseAddress = new Uri(GetBaseURL(clientConfiguration.ServerURL, dataUploaderEndpointBody.SchemaId, GAppId));
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                SDKLogger.Info($"DU service is called for payload {schemaMessage} with CID:{correlationId}.", LoggerComponentName.TXSDK);

                // The configuration's RetryEntities are passed into the POST helper together with
                // the body.
                var response = await httpClient.PostAsJsonAsync(methodName, dataUploaderEndpointBody, clientConfiguration.RetryEntities);
                // The body is read before the status is checked, so both error parsing and
                // deserialization can use it.
                var apiResponse = await response.Content.ReadAsStringAsync();
                // Same key format as in LoadEndPointAsync; it is used for the cache store and for
                // disable-transmission lookups.
                string compositeKey = CreateCompositeKey(dataUploaderEndpointBody.SchemaId, dataUploaderEndpointBody.SchemaVersion.ToString(), dataUploaderEndpointBody.Priority);

                //If HTTP Not Authorized
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Checked first, so a re-registration code in the 401 body takes precedence
                    // over the retry path.
                    if (IsUnauthErrDeviceRegistration(apiResponse))
                        throw new UnAuthorizedDeviceRegException($"Error Message: {response.StatusCode}");

                    // When the 401 body carries an Error, the mapper may return a key and a
                    // duration, and that key is disabled for that many minutes. Only Error is
                    // copied into the object passed in, so an Errors list is not considered here.
                    if (JsonValidateHelper.TryParseJson<ApiErrorResponse>(apiResponse, out ApiErrorResponse? errorresponse) && errorresponse is not null && errorresponse.Error is not null)
                    {
                        var keyCache = DisableAPIErrorCodesMapper.ErrorCodeToDisableTransmissionLookup(
                                                         $"{compositeKey}",
                                                         applicationProfile.ApplicationId,
                                                         new ApiErrorResponse() { Error = errorresponse.Error });
                        if (keyCache.Key is not null && keyCache.DurationInMin.HasValue)
                        {
                            DisableTransmissionCacheHelper.AddOrUpdateCache(keyCache.Key, (int)keyCache.DurationInMin);
                        }
                    }
                    // Every 401 that is not a re-registration ends here as retryable, even after a
                    // disable entry was added.
                    throw new HttpRetryException($"Error Message: {response.StatusCode}");
                }

                //If HTTP Success
                if (response.IsSuccessStatusCode)
                {
                    // The token is cached only after a successful response.
                    HttpClientHelper.CacheToken(message.Token);
                    var endPointInfo = JsonConvert.DeserializeObject<EndPointInfo>(apiResponse);

                    //cache endpoints
                    CachePolicy.Instance.AddEndPointToMemoryCache($"{compositeKey}/{applicationProfile.ApplicationId}", endPointInfo);

                    //printing response in logs
                    if (endPointInfo.LargePayloadUploadPolicy != null)
                    {
                        SDKLogger.Debug($"LargePayload Policy is cached for {{{dataUploaderEndpointBody.SchemaId}:{dataUploaderEndpointBody.SchemaVersion}:{dataUploaderEndpointBody.Priority}:{dataUploaderEndpointBody.DataClassificationId}}}", LoggerComponentName.TXSDK);
                    }
                    if (endPointInfo.SmallPayloadUploadPolicies != null)
                    {
                        SDKLogger.Debug($"SmallPayload Policy is cached for {{{dataUploaderEndpointBody.SchemaId}:{dataUploaderEndpointBody.SchemaVersion}:{dataUploaderEndpointBody.Priority}:{dataUploaderEndpointBody.DataClassificationId}}}", LoggerComponentName.TXSDK);
                    }
                    return endPointInfo;
                }
                // Non-success statuses listed in Retry.httpStatusCodes are treated as retryable;
                // no error body is parsed for them.
                if (Retry.httpStatusCodes.Contains(response.StatusCode))
                {
                    throw new HttpRetryException($"Error Message: {response.StatusCode}");
                }
                else
                {
                    ApiErrorResponse? apiError = null;
                    // A body that does not parse as ApiErrorResponse produces a generic exception
                    // carrying only the status code.
                    if (JsonValidateHelper.TryParseJson<ApiErrorResponse>(apiResponse, out apiError) && apiError is not null)
                    {
                        StringBuilder errorResponse = new StringBuilder();
                        // Same disable-transmission update as the 401 path, but the whole parsed
                        // error is passed, including any Errors list.
                        var keyCache = DisableAPIErrorCodesMapper.ErrorCodeToDisableTransmissionLookup(
                                                          $"{compositeKey}",
                                                          applicationProfile.ApplicationId,
                                                          apiError);
                        if (keyCache.Key is not null && keyCache.DurationInMin.HasValue)
                        {
                            DisableTransmissionCacheHelper.AddOrUpdateCache(keyCache.Key, (int)keyCache.DurationInMin);
                        }

                        // A non-empty Errors list is used in preference to the single Error. The
                        // first entry in the precondition range throws at once with isprecondition
                        // false, and the text built so far is dropped. Other entries are
                        // concatenated, for example "Error Message: {code: 20100, Message:
                        // x}{code: 20101, Message: y}".
                        if (apiError.Errors is not null && apiError.Errors.Any())
                        {
                            errorResponse.Append("Error Message: ");
                            foreach (var err in apiError.Errors)
                            {
                                if (err.Code >= preConditionErrCodeStart && err.Code <= preConditionErrCodeEnd)
                                    throw new PreConditionServerException($"{{code: {err.Code}, " +
                                        $"Message: {err.Message}}}", isprecondition: false);
                                errorResponse.Append($"{{code: {err.Code}, Message: {err.Message}}}");
                            }
                        }
                        else if (apiError.Error is not null)
                        {
                            errorResponse.Append("Error Message: ");
                            errorResponse.Append($"{{code: {apiError.Error.Code}, Message: {apiError.Error.Message}}}");
                        }
                        else
                            throw new Exception($"API Response status code: {response.StatusCode}");

                        // Reaches the catch-all below, which adds the schema and correlation
                        // context.
                        throw new Exception(errorResponse.ToString());
                    }
                    else
                        throw new Exception($"API Response status code: {response.StatusCode}");

                }
            }
            catch (PreConditionServerException ex)
            {
                // Each handler rethrows with payload and correlation context. Only this rewrap
                // sets isprecondition to true, so callers see true only for precondition errors
                // that passed through here.
                throw new PreConditionServerException($"DU service failed for payload {schemaMessage} with CID:{correlationId}, {ex.Message}.", isprecondition: true);
            }
            catch (HttpRetryException ex)
            {
                throw new HttpRetryException($"DU service failed for payload {schemaMessage} with CID:{correlationId}, {ex.Message}.");
            }
            catch (UnAuthorizedDeviceRegException ex)
            {
                throw new UnAuthorizedDeviceRegException($"DU service failed for payload {schemaMessage} with CID:{correlationId}, {ex.Message}.");
            }
            catch (SocketException)
            {
                // A new SocketException created without arguments replaces the caught one, so
                // callers get the type but not the caught instance's details.
                throw new SocketException();
            }
            catch (Exception ex)
            {
                // Also receives the generic Exceptions thrown inside the try. The message of a
                // failed host lookup is replaced with a network-disconnected text, and the proxy
                // handler may throw its own exception before the rewrap below.
                var errorMessage = ex.Message.Contains("No such host is known") ? "Network disconnected or No such host is known." : ex.Message;

                InternetProxyExceptionHandler.CheckForAndThrowProxySettingsException(clientConfiguration.UserProxy, ex);

                throw new Exception($"DU service failed for payload {schemaMessage} with CID:{correlationId}, {errorMessage}.");
            }
        }

        /// <summary>
        /// Order of resolution: the configured URL, then a global DUUrl override, then a per-schema
        /// override. Overrides apply only when a configuration group key exists and the endpoint
        /// configuration is enabled.
        /// </summary>
        private string GetBaseURL(string baseURL, int schemaId, Guid appId)
        {
            #region XSourceModeSettings
            string dllBaseUrl = baseURL;

            TransmissionConfigInfo? fileCache = TransmissionConfigCacheHelper.localTransmissionConfigCache;

            // With no local transmission config, or an empty group key, the configured URL is
            // returned without checking any cache.
            if (fileCache is null || string.IsNullOrEmpty(fileCache.ConfigurationGroupKey))
            {
                return dllBaseUrl;
            }

            try
            {
                SDKLogger.Debug("Trying to get the endpoint config from cache for DU service call", LoggerComponentName.TXSDK);

                //Get custom url from Memory Cache
                EndpointConfiguration? memCache = CachePolicy.Instance.GetCachedEndpointConfigInfo();

                // The in-memory configuration is preferred. The file config's
                // EndpointConfiguration is used only when memory lacks a SchemaConfiguration.
                if (memCache is null || memCache.SchemaConfiguration is null)
                {
                    if (fileCache is not null && fileCache.EndpointConfiguration is not null)
                    {
                        memCache = fileCache.EndpointConfiguration;
                    }
                }

                if (memCache is not null && memCache.SchemaConfiguration is not null)
                {
                    // A disabled configuration returns the original URL even when overrides are
                    // present.
                    if (!memCache.Enable)
                    {
                        return dllBaseUrl;
                    }
                    SDKLogger.Debug("Loaded the endpoint config from cache for DU service call", LoggerComponentName.TXSDK);
                    // A non-blank global DUUrl replaces the base URL first, so a matching
                    // per-schema DUUrl below wins over it.
                    if (!string.IsNullOrWhiteSpace(memCache.SchemaConfiguration.DUUrl))
                    {
                        dllBaseUrl = memCache.SchemaConfiguration.DUUrl;
                    }

                    if (memCache.SchemaConfiguration.Configurations is not null)
                    {
                        // Entries are matched on Id "schemaId:appId", where appId uses the default
                        // Guid format (lowercase with hyphens); the first match is used.
                        var schemaConfigurations = memCache.SchemaConfiguration.Configurations.FirstOrDefault(x => x.Id == schemaId.ToString() + ":" + appId.ToString());
                        if (schemaConfigurations is not null)
                        {
                            if (!string.IsNullOrWhiteSpace(schemaConfigurations.DUUrl))
                            {
                                dllBaseUrl = schemaConfigurations.DUUrl;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // If an exception is swallowed above, whatever dllBaseUrl held at that point is
            // returned, which may already include the global DUUrl override.
            return dllBaseUrl;
            #endregion
        }

        /// <summary>
        /// Copies profile and message fields into the request. The schema id, version and priority
        /// it sets are also the parts of the cache key.
        /// </summary>
        private DataUploaderRequest GetDataUploaderRequestBody(DeviceProfile deviceProfile, MessageBase message, ApplicationProfile applicationProfile, EventProfile eventProfile, long payloadSizeInBytes)
        {
            DataUploaderRequest dataUploaderEndpointBody = new DataUploaderRequest();
            dataUploaderEndpointBody.GeoId = deviceProfile.OsProfile.GeoId;
            dataUploaderEndpointBody.ServiceTag = Convert.ToString(deviceProfile.ServiceTag);
            dataUploaderEndpointBody.SchemaId = message.SchemaId;
            dataUploaderEndpointBody.SchemaVersion = message.SchemaVersion;
            dataUploaderEndpointBody.SourceAppName = Convert.ToString(applicationProfile.SourceAgent);
            dataUploaderEndpointBody.SourceAppVersion = Convert.ToString(applicationProfile.SourceVersion);

            dataUploaderEndpointBody.TransmitterAppName = eventProfile.TransmitterAgent;
            dataUploaderEndpointBody.TransmitterAppVersion = eventProfile.TransmitterVersion;
            dataUploaderEndpointBody.CollectorAppName = Convert.ToString(eventProfile.CollectingAgent);
            dataUploaderEndpointBody.CollectorAppVersion = Convert.ToString(eventProfile.CollectingVersion);
            dataUploaderEndpointBody.Priority = message.Priority;
            dataUploaderEndpointBody.DataClassificationId = message.DataClassification;
            dataUploaderEndpointBody.PayloadSizeInBytes = payloadSizeInBytes;
            dataUploaderEndpointBody.TelemetryID = eventProfile.TelemetryID;
            return dataUploaderEndpointBody;
        }

        private string CreateCompositeKey(int SchemaId, string SchemaVersion, int Priority)
        {
            // Joins the three parts with "/", for example 12, "3" and 1 give "12/3/1".
            return $"{SchemaId}" + "/" + $"{SchemaVersion}" + "/" + $"{Priority}";
        }

        private bool IsUnauthErrDeviceRegistration(string errorResponse)
        {
            // Returns true only when the body parses as AuthErrorResponse and its Error code lies
            // in the re-registration range; that case is logged as an error. Unparsable bodies or
            // other codes return false.
            if (JsonValidateHelper.TryParseJson<AuthErrorResponse>(errorResponse, out AuthErrorResponse? errorresponse))
            {
                if (errorresponse is not null && errorresponse.Error is not null && errorresponse.Error.Code <= reRegisterDeviceErrCodeEnd && errorresponse.Error.Code >= reRegisterDeviceErrCodeStart)
                {
                    SDKLogger.Error("Device registration error: Device re-registration requested", LoggerComponentName.TXSDK);
                    return true;
                }
            }
            return false;
        }
    }
}
