/*
 * Fetches the transmission configuration, which has serialization, endpoint and orchestration
 * parts, and keeps it in the shared local cache held by TransmissionConfigCacheHelper. Each part's
 * load method looks for a cached copy in CachePolicy only when the stored configuration has a
 * group key. Otherwise it posts to the service through GetTransmissionConfigInfoResult. Results
 * are stored through AddOrUpdateTransmissionConfigCache. On any failure, the previously stored
 * configuration is stored again and used if it has the requested part. An error response that
 * carries a disable duration is recorded in CachePolicy, and further service calls are refused
 * while that entry is cached.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;
using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
using Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using HttpRetryException = Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions.HttpRetryException;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Torritix.Bradaza.Sdk.Transmitter.Common.Tests")]
namespace Torritix.Bradaza.Sdk.Transmitter.Common.MessageClient
{
    public class TransmissionConfigProxy : ITransmissionConfigProxy
    {
        /// <summary>
        /// These two constants form the inclusive range of error codes in a 401 response that mark
        /// a device-registration error. For example, 10075 falls inside the range, while 10049 and
        /// 10100 do not.
        /// </summary>
        private const long ReRegisterDeviceErrCodeStart = 10050;
        private const long ReRegisterDeviceErrCodeEnd = 10099;
       
        /// <summary>
        /// Loads the stored configuration into
        /// TransmissionConfigCacheHelper.localTransmissionConfigCache so the load methods can read
        /// it.
        /// </summary>
        public TransmissionConfigProxy()
        {
            TransmissionConfigCacheHelper.LoadTransmissionCacheConfig();
        }

        /// <summary>
        /// Loading serialization configuration
        /// </summary>
        /// <param name="clientConfiguration">Client Configuration information</param>
        /// <param name="token">Token</param>
        /// <param name="transmissionConfigRequest">Pyaload for the GetTransmissionConfigRequest</param>
        /// <param name="clientProxy">Proxy Settings</param>
        /// <exception cref="InvalidOperationException"></exception>
        /// <exception cref="HttpRequestException"></exception>
        /// <returns></returns>
        public async Task<SerializationConfiguration?> LoadSerializationConfigAsync(
            ClientConfiguration clientConfiguration,
            string token,
            TransmissionConfigRequestBody transmissionConfigRequest,
            ProxySettings? clientProxy = null)
        {

            // Holds a snapshot of the shared stored configuration. It decides whether a cache
            // lookup is attempted, and it is the fallback when the service gives nothing or the
            // call throws.
            var lclCache = TransmissionConfigCacheHelper.localTransmissionConfigCache;
            var transmissionConfigCache = new TransmissionConfigInfo();
            try
            {

                // With no stored group key there is nothing to look up, so ConfigType is set to 0
                // and the request goes straight to the service. The request object is shared with
                // the caller, so this value stays set for any later load that uses it.
                if (lclCache == null || string.IsNullOrEmpty(lclCache.ConfigurationGroupKey))
                {
                    transmissionConfigRequest.ConfigType = 0;
                }
                else
                {
                    SDKLogger.Debug("Trying to get the serialization config from cache.", LoggerComponentName.TXSDK);
                    // The in-memory copy is tried first; a non-null result ends the method without
                    // any HTTP call.
                    SerializationConfiguration? cachedObj = CachePolicy.Instance.GetCachedSerializationConfigInfo();
                    if (cachedObj != null)
                    {
                        // Flags the object from CachePolicy as served from cache before it is
                        // returned.
                        cachedObj.ShouldUseCache = true;
                        SDKLogger.Debug("Loaded the serialization config from cache.", LoggerComponentName.TXSDK);
                        return cachedObj;
                    }
                    else
                    {
                        //When Cache is Null
                        transmissionConfigRequest.ConfigGroupId = lclCache?.ConfigurationGroupKey;
                        // On a cache miss, the request carries the stored group id and the
                        // serialization rule key. These overwrite any values an earlier load put
                        // on the same request object.
                        transmissionConfigRequest.ConfigRuleKey = lclCache?.SerializationConfig?.RuleKey;
                    }
                }

                SDKLogger.Debug("Unable to load serialization config from cache. " +
                            "Trying to get serialization config from the server.", LoggerComponentName.TXSDK);

                //Calling TX API to get required config.
                transmissionConfigCache = await GetTransmissionConfigInfoResult(clientConfiguration, token, transmissionConfigRequest, clientProxy);
                // A null result from the service is replaced by the stored configuration only when
                // that has a serialization part. Otherwise null itself is passed on to
                // AddOrUpdateTransmissionConfigCache.
                if (transmissionConfigCache == null && lclCache != null && lclCache.SerializationConfig != null)
                {
                    transmissionConfigCache = lclCache;
                }
                // Returns the serialization part of the object the helper hands back, not of the
                // service response directly.
                TransmissionConfigInfo transmissionConfigInfo = TransmissionConfigCacheHelper.AddOrUpdateTransmissionConfigCache(transmissionConfigCache);
                return transmissionConfigInfo?.SerializationConfig;
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed here, including a refused call, HTTP
                // errors and JSON errors. Callers never see an exception from this method; they
                // get either the fallback or null.
                SDKLogger.Error(ex.Message ?? "", LoggerComponentName.TXSDK);

                // Falls back to the stored configuration only when it has a serialization part. It
                // is stored again through the helper, and its serialization part is returned.
                if (lclCache != null && lclCache.SerializationConfig != null)
                {
                    SDKLogger.Info("Loaded serialization config from the existing local cache for continuity",
                        LoggerComponentName.TXSDK);
                    transmissionConfigCache = lclCache;
                    var transmissionConfigInfo = TransmissionConfigCacheHelper.AddOrUpdateTransmissionConfigCache(transmissionConfigCache);
                    return transmissionConfigInfo?.SerializationConfig;
                }
            }
            // Reached only after an exception when the stored configuration has no serialization
            // part.
            return null;
        }

        /// <summary>
        /// Loading Endpoint configuration from Transmission Config 
        /// </summary>
        /// <param name="clientConfiguration"></param>
        /// <param name="token">Token</param>
        /// <param name="transmissionConfigRequest">Pyaload for the GetTransmissionConfigRequest</param>
        /// <param name="clientProxy">Proxy Settings</param>
        /// <exception cref="InvalidOperationException"></exception>
        /// <exception cref="HttpRequestException"></exception>
        /// <returns>TransmissionConfigInfo</returns>

        public async Task<EndpointConfiguration?> LoadEndpointConfigAsync(
            ClientConfiguration clientConfiguration,
            string token,
            TransmissionConfigRequestBody transmissionConfigRequest,
            ProxySettings? clientProxy = null)
        {


            var lclCache = TransmissionConfigCacheHelper.localTransmissionConfigCache;
            var transmissionConfigCache = new TransmissionConfigInfo();
            transmissionConfigCache.EndpointConfiguration = new EndpointConfiguration();
            try
            {
                // Uses the same cache decision as the serialization load, but for the endpoint
                // part.
                if (lclCache == null || string.IsNullOrEmpty(lclCache.ConfigurationGroupKey))
                {
                    transmissionConfigRequest.ConfigType = 0;
                }
                else
                {
                    SDKLogger.Debug("Trying to get the endpoint config from cache.", LoggerComponentName.TXSDK);
                    // An endpoint configuration found in CachePolicy is returned at once, flagged
                    // as coming from cache.
                    EndpointConfiguration? cachedObj = CachePolicy.Instance.GetCachedEndpointConfigInfo();
                    if (cachedObj != null)
                    {
                        cachedObj.ShouldUseCache = true;
                        SDKLogger.Debug("Loaded the endpoint config from cache.", LoggerComponentName.TXSDK);
                        return cachedObj;
                    }
                    else
                    {
                        // On a cache miss, the stored group id and the endpoint rule key replace
                        // whatever a previous load left on the shared request.
                        transmissionConfigRequest.ConfigGroupId = lclCache?.ConfigurationGroupKey;
                        // Uses the endpoint rule key from the stored settings.
                        transmissionConfigRequest.ConfigRuleKey = lclCache?.EndpointConfiguration?.RuleKey;
                    }
                }

                SDKLogger.Debug("Unable to load endpoint config from cache. " +
                            "Trying to get endpoint config from the server.", LoggerComponentName.TXSDK);

                //Calling TX API to get required config.
                transmissionConfigCache = await GetTransmissionConfigInfoResult(clientConfiguration, token, transmissionConfigRequest, clientProxy);
                // A null service result falls back to the stored configuration only when that has
                // an endpoint part.
                if (transmissionConfigCache == null && lclCache != null && lclCache.EndpointConfiguration != null)
                {
                    transmissionConfigCache = lclCache;
                }
                // Stores the outcome, which may be null, and returns the endpoint part of what the
                // helper returns.
                TransmissionConfigInfo transmissionConfigInfo = TransmissionConfigCacheHelper.AddOrUpdateTransmissionConfigCache(transmissionConfigCache);
                return transmissionConfigInfo?.EndpointConfiguration;
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so a failed endpoint load gives either
                // the stored endpoint part or null.
                SDKLogger.Error(ex.Message ?? "", LoggerComponentName.TXSDK);

                // The fallback requires a stored endpoint part; the stored configuration is stored
                // again before its endpoint part is returned.
                if (lclCache != null && lclCache.EndpointConfiguration != null)
                {
                    SDKLogger.Info("Loaded endpoint config from the existing local cache for continuity",
                        LoggerComponentName.TXSDK);
                    transmissionConfigCache = lclCache;

                    var transmissionConfigInfo = TransmissionConfigCacheHelper.AddOrUpdateTransmissionConfigCache(transmissionConfigCache);
                    return transmissionConfigInfo?.EndpointConfiguration;
                }
            }
            // Reached only after an exception when no stored endpoint part exists.
            return null;
        }

        /// <summary>
        /// Loading Orchestration configuration from Transmission Config 
        /// </summary>
        /// <param name="clientConfiguration"></param>
        /// <param name="token">Token</param>
        /// <param name="transmissionConfigRequest">Pyaload for the GetTransmissionConfigRequest</param>
        /// <param name="clientProxy">Proxy Settings</param>
        /// <exception cref="InvalidOperationException"></exception>
        /// <exception cref="HttpRequestException"></exception>
        /// <returns>TransmissionConfigInfo</returns>
        public async Task<OrchestrationConfiguration?> LoadOrchestrationConfigAsync(
            ClientConfiguration clientConfiguration,
            string token,
            TransmissionConfigRequestBody transmissionConfigRequest,
            ProxySettings? clientProxy = null)
        {


            var lclCache = TransmissionConfigCacheHelper.localTransmissionConfigCache;
            var transmissionConfigCache = new TransmissionConfigInfo();
            try
            {
                // Uses the same cache decision as the other two loads, here for the orchestration
                // part.
                if (lclCache == null || string.IsNullOrEmpty(lclCache.ConfigurationGroupKey))
                {
                    transmissionConfigRequest.ConfigType = 0;
                }
                else
                {
                    SDKLogger.Debug("Trying to get the orchestration config from cache.", LoggerComponentName.TXSDK);
                    // A cached orchestration configuration skips the service call and is returned
                    // flagged as cached.
                    OrchestrationConfiguration? cachedObj = CachePolicy.Instance.GetCachedOrchestrationConfigInfo();
                    if (cachedObj != null)
                    {
                        cachedObj.ShouldUseCache = true;
                        SDKLogger.Debug("Loaded the orchestration config from cache.", LoggerComponentName.TXSDK);
                        return cachedObj;
                    }
                    else
                    {
                        //When cache is null
                        transmissionConfigRequest.ConfigGroupId = lclCache?.ConfigurationGroupKey;
                        // On a cache miss, the request is sent with the stored group id and the
                        // orchestration rule key.
                        transmissionConfigRequest.ConfigRuleKey = lclCache?.OrchestrationConfig?.RuleKey;
                    }
                }

                SDKLogger.Debug("Unable to load orchestration config from cache. " +
                            "Trying to get orchestration config from the server.", LoggerComponentName.TXSDK);

                //Calling TX API to get required config.
                transmissionConfigCache = await GetTransmissionConfigInfoResult(clientConfiguration, token, transmissionConfigRequest, clientProxy);
                // A null service result falls back to the stored configuration only when that has
                // an orchestration part.
                if (transmissionConfigCache == null && lclCache != null && lclCache.OrchestrationConfig != null)
                {
                    transmissionConfigCache = lclCache;
                }
                // Stores the outcome and returns its orchestration part, or null when the helper
                // returns null.
                TransmissionConfigInfo transmissionConfigInfo = TransmissionConfigCacheHelper.AddOrUpdateTransmissionConfigCache(transmissionConfigCache);
                return transmissionConfigInfo?.OrchestrationConfig;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, as in the other loads.
                SDKLogger.Error(ex.Message ?? "", LoggerComponentName.TXSDK);

                // Falls back to the stored orchestration part, storing the whole stored
                // configuration again first.
                if (lclCache != null && lclCache.OrchestrationConfig != null)
                {
                    SDKLogger.Info("Loaded orchestration config from the existing local cache for continuity",
                        LoggerComponentName.TXSDK);
                    transmissionConfigCache = lclCache;

                    var transmissionConfigInfo = TransmissionConfigCacheHelper.AddOrUpdateTransmissionConfigCache(transmissionConfigCache);
                    return transmissionConfigInfo?.OrchestrationConfig;
                }
            }
            // Reached only after an exception when no stored orchestration part exists.
            return null;
        }

        /// <summary>
        /// Loads the whole transmission configuration: from the caches through the three loads
        /// above, or, when a refresh is forced, from the service first.
        /// </summary>
        /// <returns>The stored configuration; null when there is none.</returns>
        public async Task<TransmissionConfigInfo?> LoadTransmissionConfigAsync(
            ClientConfiguration clientConfiguration,
            string token,
            TransmissionConfigRequestBody transmissionConfigRequest,
            ProxySettings? clientProxy = null,
            bool forceRefresh = false)
        {
            // A forced refresh skips the caches and asks the service directly, using the stored
            // group key and serialization rule key. If that gives null or throws, the method
            // continues with the normal loads below.
            if (forceRefresh)
            {
                try
                {
                    var lclCache = TransmissionConfigCacheHelper.localTransmissionConfigCache;
                    transmissionConfigRequest.ConfigGroupId = lclCache?.ConfigurationGroupKey;
                    transmissionConfigRequest.ConfigRuleKey = lclCache?.SerializationConfig?.RuleKey;
                    // A refused call or an HTTP failure surfaces here as an exception, which the
                    // catch below logs.
                    var refreshed = await GetTransmissionConfigInfoResult(clientConfiguration, token, transmissionConfigRequest, clientProxy);
                    if (refreshed != null)
                    {
                        // A successful refresh is stored and the helper's result is returned at
                        // once, so the three part loads are skipped.
                        return TransmissionConfigCacheHelper.AddOrUpdateTransmissionConfigCache(refreshed);
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and not rethrown, so a failed refresh still falls
                    // through to the cached loads.
                    SDKLogger.Error(ex.Message ?? "", LoggerComponentName.TXSDK);
                }
            }

            // The three loads run in order, and each may read and update the shared stored
            // configuration. All three reuse the same request object, so each overwrites
            // ConfigGroupId and ConfigRuleKey in turn. A ConfigType of 0 set by one load stays set
            // for the next.
            var serialization = await LoadSerializationConfigAsync(clientConfiguration, token, transmissionConfigRequest, clientProxy);
            var endpoint = await LoadEndpointConfigAsync(clientConfiguration, token, transmissionConfigRequest, clientProxy);
            var orchestration = await LoadOrchestrationConfigAsync(clientConfiguration, token, transmissionConfigRequest, clientProxy);
            // Null only when all three parts came back null.
            if (serialization == null && endpoint == null && orchestration == null)
            {
                return null;
            }
            // If any part loaded, the whole stored configuration is returned, not the three values
            // just collected.
            return TransmissionConfigCacheHelper.localTransmissionConfigCache;
        }

        /// <summary>
        /// Manages calling the TX API Get Transmission Config to retrieve all configs
        /// </summary>
        /// <param name="clientConfiguration"></param>
        /// <param name="token"></param>
        /// <param name="transmissionConfigRequest"></param>
        /// <param name="clientProxy"></param>
        /// <returns></returns>
        /// <exception cref="HttpRetryException"></exception>
        /// <exception cref="UnAuthorizedDeviceRegException"></exception>
        /// <exception cref="SocketException"></exception>
        /// <exception cref="Exception"></exception>
        private async Task<TransmissionConfigInfo?> GetTransmissionConfigInfoResult(
            ClientConfiguration clientConfiguration,
            string token,
            TransmissionConfigRequestBody transmissionConfigRequest,
            ProxySettings? clientProxy = null)
        {
            // A new correlation id is created for each call. It is sent as a header, logged, and
            // added to the HttpRetryException, UnAuthorizedDeviceRegException and general
            // exception messages rethrown below.
            var correlationId = Guid.NewGuid().ToString();
            string transmission_api = "transmission/api/v1/configuration";
            SDKLogger.Debug("Start calling the service via http api.", LoggerComponentName.TXSDK);
            try
            {
                // A cached control entry from an earlier error response stops the call before any
                // HTTP request. The message reports the disable duration taken from that entry.
                if (!ShouldRetryTxCnfg(out var disableTransmissionDurationInMinutes))
                {
                    throw new InvalidResponseException(
                        $"Next Tx API call is disabled for {disableTransmissionDurationInMinutes} minutes.");
                }

                // The client gets a bearer-style token, correlation and auth-type headers, and the
                // server URL as base address. The relative path above is resolved against that
                // base address.
                var httpClient = HttpClientHelper.GetDefaultHttpClient(clientConfiguration, true, null, clientProxy);
                HttpClientHelper.AddAuthorizationToken(httpClient, token);
                httpClient.DefaultRequestHeaders.Add("Correlation-ID", correlationId);
                httpClient.DefaultRequestHeaders.Add("AuthType", "CertAuth");
                httpClient.BaseAddress = new Uri(clientConfiguration.ServerURL);

                // Send the request to the endpoint to retrieve all Configs
                httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                SDKLogger.Info("TX service is called with CID:" + correlationId + ".", LoggerComponentName.TXSDK);

                // Fills in RetryEntities on the caller's configuration when it is missing, so
                // later calls on the same configuration find it already set.
                if (clientConfiguration.RetryEntities == null)
                {
                    clientConfiguration.RetryEntities = Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic.RetryEntities.GetInstance();
                }

                // Posts the request body as JSON to the configuration path, passing the retry
                // settings along.
                var response = await httpClient.PostAsJsonAsync(transmission_api, transmissionConfigRequest,
                    clientConfiguration.RetryEntities);
                // The body is read before the status is checked, because error handling below
                // parses it as well.
                string result = await response.Content.ReadAsStringAsync();

                // A 401 response may carry a disable duration, which is recorded first. A code
                // between 10050 and 10099 then raises UnAuthorizedDeviceRegException; any other
                // 401 raises HttpRetryException.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    if (JsonValidateHelper.TryParseJson(result, out ApiErrorResponse? rsp))
                    {
                        AddTransmissionConfigCtrlToMemoryCache(rsp!);
                    }

                    if (IsUnauthErrDeviceRegistration(result))
                    {
                        throw new UnAuthorizedDeviceRegException($"Error Message: {response.StatusCode}");
                    }

                    throw new HttpRetryException($"Error Message: {response.StatusCode}");
                }

                if (response.IsSuccessStatusCode)
                {
                    // The token is cached only after a success status.
                    HttpClientHelper.CacheToken(token); // Here we are caching if 200 response is received from TX 
                    // Can return null, for example when the body is the JSON literal null. Null is
                    // returned as is, and each load method then decides on a fallback.
                    TransmissionConfigInfo? serializedObj = JsonConvert.DeserializeObject<TransmissionConfigInfo>(result);

                    if (serializedObj != null)
                    {
                        if (serializedObj.SerializationConfig != null)
                        {
                            SDKLogger.Info($"Received serialization config having RKey:{serializedObj.SerializationConfig.RuleKey} and UseCache:{serializedObj.SerializationConfig.ShouldUseCache}", LoggerComponentName.TXSDK);
                            // Each part's SchemaConfigurations arrives as a JSON string. It is
                            // parsed into the typed SchemaConfiguration, and the string is then
                            // cleared so only the parsed form is kept.
                            if (!string.IsNullOrEmpty(serializedObj.SerializationConfig?.SchemaConfigurations))
                            {
                                serializedObj.SerializationConfig.SchemaConfiguration = JsonConvert.DeserializeObject<SerializationSchemaConfiguration>(serializedObj.SerializationConfig.SchemaConfigurations);
                                serializedObj.SerializationConfig.SchemaConfigurations = null;
                            }
                        }
                        if (serializedObj.EndpointConfiguration != null)
                        {
                            SDKLogger.Info($"Received endpoint config having RKey:{serializedObj.EndpointConfiguration.RuleKey} and UseCache:{serializedObj.EndpointConfiguration.ShouldUseCache}", LoggerComponentName.TXSDK);
                            // Handles the endpoint schema in the same way, parsed as an
                            // EndpointSchemaConfiguration.
                            if (!string.IsNullOrEmpty(serializedObj.EndpointConfiguration?.SchemaConfigurations))
                            {
                                serializedObj.EndpointConfiguration.SchemaConfiguration = JsonConvert.DeserializeObject<EndpointSchemaConfiguration>(serializedObj.EndpointConfiguration.SchemaConfigurations);
                                serializedObj.EndpointConfiguration.SchemaConfigurations = null;
                            }
                        }
                        if (serializedObj.OrchestrationConfig != null)
                        {
                            SDKLogger.Info($"Received orchestration config having RKey:{serializedObj.OrchestrationConfig.RuleKey} and UseCache:{serializedObj.OrchestrationConfig.ShouldUseCache}", LoggerComponentName.TXSDK);
                            // Handles the orchestration schema in the same way, parsed as an
                            // OrchestrationSchemaConfiguration.
                            if (!string.IsNullOrEmpty(serializedObj.OrchestrationConfig?.SchemaConfigurations))
                            {
                                serializedObj.OrchestrationConfig.SchemaConfiguration = JsonConvert.DeserializeObject<OrchestrationSchemaConfiguration>(serializedObj.OrchestrationConfig.SchemaConfigurations);
                                serializedObj.OrchestrationConfig.SchemaConfigurations = null;
                            }
                        }

                    }
                    return serializedObj;
                }

                // Statuses listed in Retry.httpStatusCodes become HttpRetryException. The 401 case
                // never reaches this point because it was handled above.
                if (Retry.httpStatusCodes.Contains(response.StatusCode))
                {
                    throw new HttpRetryException($"Error Message: {response.StatusCode}");
                }

                ApiErrorResponse? apiResult = null;
                // For other failures, a body that parses as an error response first records any
                // disable duration. Its errors are then joined into one message; for example, two
                // errors give "Error Message: {code: 1, Message: a}{code: 2, Message: b}".
                if (JsonValidateHelper.TryParseJson(result, out apiResult) && apiResult != null)
                {
                    AddTransmissionConfigCtrlToMemoryCache(apiResult!);

                    StringBuilder outputResult = new StringBuilder();
                    if (apiResult.Errors != null && apiResult.Errors.Any())
                    {
                        outputResult.Append("Error Message: ");
                        foreach (var error in apiResult.Errors)
                        {
                            outputResult.Append(string.Format("{{code: {0}, Message: {1}}}", error.Code,
                                error.Message));
                        }
                    }
                    else
                    {
                        // Without an Errors list, the single Error is reported instead. If that is
                        // also null, only the status code is reported.
                        if (apiResult.Error != null)
                        {
                            outputResult.Append("Error Message: ");
                            outputResult.Append(string.Format("{{code: {0}, Message: {1}}}", apiResult.Error.Code,
                                apiResult.Error.Message));
                        }
                        else
                        {
                            throw new Exception($"API Response status code: {response.StatusCode}");
                        }
                    }

                    throw new Exception(outputResult.ToString());
                }

                // Reached when the body does not parse as an error response, so only the status
                // code is reported.
                throw new Exception($"API Response status code: {response.StatusCode}");
            }
            catch (HttpRetryException ex)
            {
                // Throw an exception telling it failed in service
                throw new HttpRetryException($"TX service response failed with CID:{correlationId}: {ex.Message}.");
            }
            catch (UnAuthorizedDeviceRegException ex)
            {
                // Throw an exception telling it failed in service
                throw new UnAuthorizedDeviceRegException($"TX service response failed with CID:{correlationId}: {ex.Message}.");
            }
            catch (SocketException)
            {
                // A socket failure is rethrown as a new SocketException, without the
                // correlation-id message used by the other handlers.
                throw new SocketException();
            }
            catch (Exception ex)
            {
                // A host-lookup failure message is replaced with a network message. The proxy
                // check runs before the generic wrap, so anything it throws takes the place of the
                // wrapped exception.
                var msg = ex.Message.Contains("No such host is known") ? "Network disconnected or No such host is known." : ex.Message;
                InternetProxyExceptionHandler.CheckForAndThrowProxySettingsException(clientConfiguration.UserProxy, ex);
                throw new Exception($"TX service response failed with CID:{correlationId}: {msg}.");
            }
        }
        /// <summary>
        /// True only when the body parses as an auth error whose code lies between 10050 and 10099
        /// inclusive. For example, 10050 and 10099 match but 10049 does not. A null code compares
        /// as false.
        /// </summary>
        private bool IsUnauthErrDeviceRegistration(string errorResponse)
        {
            if (JsonValidateHelper.TryParseJson(errorResponse, out AuthErrorResponse? errorResponseObj))
            {
                if (errorResponseObj != null && errorResponseObj.Error != null)
                {
                    if (errorResponseObj.Error?.Code <= ReRegisterDeviceErrCodeEnd &&
                        errorResponseObj.Error?.Code >= ReRegisterDeviceErrCodeStart)
                    {
                        SDKLogger.Error("Device registration error: " + $"Device re-registration requested", LoggerComponentName.TXSDK);

                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns false whenever a control entry is cached, and passes out that entry's disable
        /// duration for the error message. The duration stays 0 when the call is allowed.
        /// </summary>
        private bool ShouldRetryTxCnfg(out int disableTransmissionDurationInMinutes)
        {
            disableTransmissionDurationInMinutes = 0;
            var controlConfig = CachePolicy.Instance.GetCachedTransmissionCtrlConfigInfo();
            if (controlConfig != null)
            {
                disableTransmissionDurationInMinutes = controlConfig.DisableTransmissionDurationInMinutes;
                return false;
            }

            return true;
        }

        private void AddTransmissionConfigCtrlToMemoryCache(ApiErrorResponse apiErrorResponse)
        {
            if (apiErrorResponse == null)
            {
                return;
            }
            // The top-level duration wins; the nested error's value is used only when the
            // top-level one is null. For example, with the top level null and Error at 15, 15
            // minutes is recorded.
            int? minToDisableTransmission =
                apiErrorResponse.DisableTransmissionDurationInMinute ??
                apiErrorResponse.Error?.DisableTransmissionDurationInMinute;
            // Nothing is recorded when neither field gives a duration.
            if (!minToDisableTransmission.HasValue)
            {
                return;
            }

            CachePolicy.Instance.AddTransmissionConfigCtrlToMemoryCache(minToDisableTransmission!.Value);
        }
    }
}
