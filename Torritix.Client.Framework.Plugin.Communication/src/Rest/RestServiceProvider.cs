/*
 * Sends REST calls on Windows through one RestSharp client per provider. ExecutePost and
 * ExecuteGet set the method, the authorization and accept headers and an optional JSON or gzipped
 * body. They then call the typed Execute, overwrite ResponseError and turn the response into an
 * ExecuteResult or an exception through Result. Both Execute overloads add common headers and
 * first try a direct call. On status 0, on an exception, or when the agent's dynamic-store flag is
 * already set, they resend under the active interactive user's identity with a proxy. After that
 * they set the flag, so later calls skip the direct attempt. TLS choices go through the static
 * ServicePointManagerSecurityProtocol, and the obsolete overloads unwrap results with
 * ExtractResult.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Text;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Communication.Interfaces;
using Torritix.Client.Framework.Security.Interfaces;
using Microsoft.Win32;
using RestSharp;
using HttpConstants = Torritix.Client.Framework.Plugin.Communication.HttpConstants;
using Method = RestSharp.Method;
using Parameter = RestSharp.Parameter;

namespace Torritix.Client.Framework.Plugin.Communication.Rest
{
    /// <summary>
    /// Limited to Windows because it reads the registry and runs requests under a WindowsIdentity.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class RestServiceProvider : ICommunicationProvider
    {
        /// <summary>
        /// Lock object that keeps the verifier field and the client's validation callback changing
        /// together when setters run concurrently.
        /// </summary>
        private readonly object _remoteCertificateValidationCallbackSync = new object();
        /// <summary>
        /// Key of a bool in the agent's dynamic store; once it holds true, every Execute on a
        /// provider sharing that agent goes straight to the impersonated path.
        /// </summary>
        private const string ProxyImpersonationFlagName = "ProxyImpersonationFlag";
        private const bool UseImpersonationDefaultValue = false;

        /// <summary>
        /// Backing field for UseTLS12; it can end up true even after the property was set to false.
        /// </summary>
        private bool _useTls12 = true;
        private ISslCertVerifier _remoteCertificateVerifier;

        /// <summary>
        /// Date pattern for POST bodies serialized with DataContractJsonSerializer; the constructor
        /// sets yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public DateTimeFormat DefaultDateTimeFormat { get; set; }

        protected IAgent Agent { get; private set; }

        [Obsolete("This property has been deprecated. Please use Logger property")]
        protected Log Log => Logger as Log;

        protected ILog Logger { get; private set; }

        /// <summary>
        /// Replaced on every ExecutePost and ExecuteGet; BadRequestHandler and ExtractResult write
        /// into it, so they depend on one of those calls having run first.
        /// </summary>
        public IServerResponse ResponseError { get; set; }

        public IServerInfo ServerInfo { get; set; }

        /// <summary>
        /// When set, this proxy is used on the impersonated path in place of the system proxy.
        /// </summary>
        public IWebProxy CustomProxyInfo { get; set; }

        /// <summary>
        /// A single client per provider; BaseUrl, Proxy, UserAgent and the certificate callback are
        /// all set on it and carry over to later requests.
        /// </summary>
        public RestClient RestClient { get; }

        public Uri RequestUrl { get; set; }

        /// <summary>
        /// Logger is assigned before UseTLS12 because that setter can log. Setting UseTLS12 calls
        /// SetSecureSecurityProtocol, which changes static shared state rather than this client
        /// alone.
        /// </summary>
        public RestServiceProvider(IAgent agent, ILog logger)
        {
            Agent = agent;
            Logger = logger;
            DefaultDateTimeFormat = new DateTimeFormat(@"yyyy-MM-dd HH:mm:ss");

            UseTLS12 = true;
            RestClient = new RestClient();
        }

        /// <summary>
        /// Runs after the chained constructor, so RestClient already exists when BaseUri writes to
        /// it.
        /// </summary>
        public RestServiceProvider(IAgent agent, ILog logger, Uri baseUrl) : this(agent, logger)
        {
            BaseUri = baseUrl;
        }

        /// <summary>
        /// Wrapper over RestClient.BaseUrl; AddSecurityHeaders takes the Host header from it.
        /// </summary>
        public Uri BaseUri
        {
            get => RestClient.BaseUrl;
            set => RestClient.BaseUrl = value;
        }

        public bool UseTLS12
        {
            get => _useTls12;
            // Setting true requests TLS 1.2. Setting false calls UseDefault, and if the resulting
            // protocols still include Tls12 the field flips back to true, so the getter then reads
            // true.
            set
            {
                _useTls12 = value;
                if (_useTls12)
                {
                    SetSecureSecurityProtocol();
                }
                else
                {
                    ServicePointManagerSecurityProtocol.UseDefault();
                    if (CurrentSecurityProtocol.HasFlag(SecurityProtocolType.Tls12))
                    {
                        _useTls12 = true;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the shared static setting, so it can reflect changes made by other providers.
        /// </summary>
        public SecurityProtocolType CurrentSecurityProtocol => ServicePointManagerSecurityProtocol.Current;

        public void SetSecureSecurityProtocol(SecureSecurityProtocolType secureSecurityProtocolType = SecureSecurityProtocolType.Tls12)
        {
            // SystemDefault is zero, so OR-ing adds only the requested protocols; for example,
            // Tls12 and Tls13 together give Tls12|Tls13.
            var securityProtocolType = SecurityProtocolType.SystemDefault;

            if (secureSecurityProtocolType.HasFlag(SecureSecurityProtocolType.Tls12))
            { securityProtocolType |= SecurityProtocolType.Tls12; }
            if (secureSecurityProtocolType.HasFlag(SecureSecurityProtocolType.Tls13))
            { securityProtocolType |= SecurityProtocolType.Tls13; }
            // When neither Tls12 nor Tls13 was requested, the value is still zero; the method logs
            // and throws without changing the protocol.
            if (securityProtocolType == SecurityProtocolType.SystemDefault)
            {
                Logger?.Error($"{nameof(SetSecureSecurityProtocol)} was set to  {nameof(secureSecurityProtocolType)} {secureSecurityProtocolType}.");
                throw new InvalidOperationException($"{nameof(SetSecureSecurityProtocol)} was set to  {nameof(secureSecurityProtocolType)} {secureSecurityProtocolType}.");
            }

            ServicePointManagerSecurityProtocol.Set(securityProtocolType);

        }

        /// <summary>
        /// The getter takes no lock; the setter pairs the field with the client callback under the
        /// lock.
        /// </summary>
        public ISslCertVerifier RemoteCertificateVerifier
        {
            get
            {
                return _remoteCertificateVerifier;
            }
            set
            {
                lock (_remoteCertificateValidationCallbackSync)
                {
                    _remoteCertificateVerifier = value;
                    // Assigning null clears the client's callback; otherwise the verifier's
                    // ValidateRemoteCertificate method handles each server certificate check.
                    RestClient.RemoteCertificateValidationCallback = value == null ? null : value.ValidateRemoteCertificate;
                }
            }
        }

        /// <summary>
        /// Returns the DisableSSLCertTrust registry value under the agent's parameter key. It
        /// returns false when there is no agent, the key is missing, or the value is unset or has
        /// the wrong type.
        /// </summary>
        protected bool ShouldIgnoreCertTrustErrors()
        {
            bool returnValue = false;
            if (Agent != null)
            {
                // Opened read-only; a missing key yields null and leaves the result false.
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(Agent.RegPathAgentParam, false))
                {
                    if (regKey != null)
                    {
                        var value = new RegKeyValueBoolean("DisableSSLCertTrust");

                        if (value.IsValueSet(regKey) && value.IsTypeCorrect(regKey))
                        {
                            returnValue = value.GetValue(regKey);
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Gzips the UTF-8 bytes of the string. It returns null for null or empty input, and also
        /// when compression throws.
        /// </summary>
        public byte[] Zip(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            try
            {
                var bytes = Encoding.UTF8.GetBytes(str);
                using (var outputStream = new MemoryStream())
                {
                    // leaveOpen is true so the gzip stream can be disposed first, flushing the
                    // gzip footer, while outputStream stays readable for ToArray.
                    using (var gzipStream = new GZipStream(outputStream, CompressionMode.Compress, true))
                    {
                        using (var inputStream = new MemoryStream(bytes))
                        {
                            inputStream.CopyTo(gzipStream);
                        }
                    }
                    return outputStream.ToArray();
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so callers see only a null result.
                Logger?.Error(e.ToString());
                return null;
            }
        }

        [Obsolete("Use the ExecutePostWithDefaultErrorData{TResponseData, TRequestData}(RestRequest, TRequestData, string, bool, bool) or ExecutePost{TResponseData, TRequestData, TServerErrorResponse}(RestRequest, TRequestData, string, bool, bool) ")]
        public TResponseData ExecutePost<TResponseData, TRequestData>(RestRequest request, TRequestData bodyObject, string authorizationToken = null, bool serializeToJson = true, bool zipPayload = false) where TResponseData : class, new()
        {
            return ExtractResult(ExecutePost<TResponseData, TRequestData, Dictionary<string, object>>(
                request,
                bodyObject,
                authorizationToken,
                serializeToJson,
                zipPayload
            ));
        }

        /// <summary>
        /// Sends a POST and returns a typed result. A 400 is decoded into TServerErrorResponse,
        /// any other non-2xx status throws WebException, and ResponseError is overwritten on every
        /// call.
        /// </summary>
        public ExecuteResult<TResponseData, TServerErrorResponse> ExecutePost<TResponseData, TRequestData, TServerErrorResponse>(RestRequest request, TRequestData bodyObject, string authorizationToken = null, bool serializeToJson = true, bool zipPayload = false) where TResponseData : class, new()
        {
            // The method is forced to POST whatever the request held before.
            ValidationUtils.ThrowIfArgumentNull(request, nameof(request));

            request.Method = Method.POST;

            // The token is sent unchanged as the authorization header; a null or empty token adds
            // no header.
            if (!string.IsNullOrEmpty(authorizationToken))
            {
                request.AddHeader("authorization", authorizationToken);
            }

            // With a null body, no content-type, accept or body parameter is added.
            if (bodyObject != null)
            {
                string content;

                if (serializeToJson)
                {
                    byte[] bytes = null;

                    // EmitTypeInformation.Never keeps type hints out of the JSON, and dates follow
                    // DefaultDateTimeFormat.
                    var serializer = new DataContractJsonSerializer(typeof(TRequestData), new DataContractJsonSerializerSettings { DateTimeFormat = DefaultDateTimeFormat, EmitTypeInformation = EmitTypeInformation.Never });

                    using (var stream = new MemoryStream())
                    {
                        serializer.WriteObject(stream, bodyObject);
                        bytes = stream.ToArray();
                    }
                    content = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                }
                else
                {
                    // Without serialization the object's ToString text is sent, still labelled as
                    // JSON by the content-type header below.
                    content = bodyObject.ToString();
                }

                request.AddHeader("content-type", HttpConstants.DataType_Json);

                if (zipPayload)
                {
                    // On the gzip path the body parameter is named with the gzip vendor type and
                    // accept asks for it, while the content-type header added above stays plain
                    // JSON.
                    var gzippedBytes = Zip(content);

                    request.RequestFormat = DataFormat.Json;
                    request.AddHeader("accept", HttpConstants.DataType_Version_Gzip);
                    request.AddParameter(HttpConstants.DataType_Version_Gzip, gzippedBytes, ParameterType.RequestBody);
                }
                else
                {
                    // The uncompressed path asks for the versioned JSON type and sends the text as
                    // the body.
                    request.AddHeader("accept", HttpConstants.DataType_Version_Json);
                    request.AddParameter(HttpConstants.DataType_Json, content, ParameterType.RequestBody);
                }

            }

            // The typed Execute handles the direct attempt and the impersonated retry.
            // ResponseError is set before Result runs because BadRequestHandler writes into it.
            var response = Execute<TResponseData>(request);
            ResponseError = new ServerResponseError(response.StatusCode, response.StatusDescription);
            return Result<TResponseData, TServerErrorResponse>(response);
        }

        /// <summary>
        /// Forces GET and adds the versioned JSON accept header unless addAcceptHeader is false;
        /// the response goes through the same ResponseError and Result steps as ExecutePost.
        /// </summary>
        public ExecuteResult<TResponseData, TServerErrorResponse> ExecuteGet<TResponseData, TServerErrorResponse>(RestRequest request, string authorizationToken = null, bool addAcceptHeader = true) where TResponseData : class, new()
        {
            ValidationUtils.ThrowIfArgumentNull(request, nameof(request));

            request.Method = Method.GET;

            if (!string.IsNullOrEmpty(authorizationToken))
            {
                request.AddHeader("authorization", authorizationToken);
            }

            if (addAcceptHeader)
            {
                request.AddHeader("accept", HttpConstants.DataType_Version_Json);
            }

            var response = this.Execute<TResponseData>(request);
            ResponseError = new ServerResponseError(response.StatusCode, response.StatusDescription);
            return Result<TResponseData, TServerErrorResponse>(response);
        }

        /// <summary>
        /// A successful response becomes an ExecuteResult holding the data, and a 400 goes to
        /// BadRequestHandler. Status 0 or any other failure throws WebException.
        /// </summary>
        private ExecuteResult<TResponseData, TServerErrorResponse> Result<TResponseData, TServerErrorResponse>(IRestResponse<TResponseData> response) where TResponseData : class, new()
        {
            if (!response.IsSuccessful())
            {
                
                // Status 0 means no HTTP status came back; the transport exception is kept as the
                // inner exception.
                if (response.StatusCode == 0)
                {
                    throw new WebException(response.ErrorException?.Message, response.ErrorException);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    return BadRequestHandler<TResponseData, TServerErrorResponse>(response);
                }
                else
                {
                    // For example, a 404 throws here with its description, and so does a 200 whose
                    // ResponseStatus is not Completed.
                    throw new WebException(response.StatusDescription);
                }
            }
            var result = ExecuteResult<TResponseData, TServerErrorResponse>(response);

            return result;
        }

        /// <summary>
        /// Copies only the status code and deserialized data; Error keeps its default.
        /// </summary>
        private static ExecuteResult<TResponseData, TServerErrorResponse> ExecuteResult<TResponseData, TServerErrorResponse>(IRestResponse<TResponseData> response) where TResponseData : class, new()
        {
            return new ExecuteResult<TResponseData, TServerErrorResponse>
            {
                StatusCode = response.StatusCode,
                Response = response.Data
            };
        }

        [Obsolete("Use the ExecuteGetWithDefaultErrorData{TResponseData}(RestRequest, string, bool) or ExecuteGet{TResponseData, TServerErrorResponse}(RestRequest, string, bool)")]
        public TResponseData ExecuteGet<TResponseData>(RestRequest request, string authorizationToken = null, bool addAcceptHeader = true) where TResponseData : class, new()
        {
            return ExtractResult(ExecuteGet<TResponseData, Dictionary<string, object>>(
                request,
                authorizationToken,
                addAcceptHeader
            ));
        }

        /// <summary>
        /// With a dictionary error type, a 400 JSON body comes back as a key-value map in Error.
        /// </summary>
        public ExecuteResult<TResponseData, Dictionary<string, object>> ExecuteGetWithDefaultErrorData<TResponseData>(RestRequest request, string authorizationToken = null, bool addAcceptHeader = true) where TResponseData : class, new()
        {
            return ExecuteGet<TResponseData, Dictionary<string, object>>(
                request,
                authorizationToken,
                addAcceptHeader
            );
        }

        public ExecuteResult<TResponseData, Dictionary<string, object>> ExecutePostWithDefaultErrorData<TResponseData, TRequestData>(RestRequest request, TRequestData bodyObject, string authorizationToken = null, bool serializeToJson = true, bool zipPayload = false) where TResponseData : class, new()
        {
            return ExecutePost<TResponseData, TRequestData, Dictionary<string, object>>(
                 request,
                 bodyObject,
                 authorizationToken,
                 serializeToJson,
                 zipPayload
             );
        }

        /// <summary>
        /// Throws ArgumentNullException when the result is null or fails IsValid; a successful
        /// status returns Response.
        /// </summary>
        private TResponseData ExtractResult<TResponseData>(ExecuteResult<TResponseData, Dictionary<string, object>> executeResult) where TResponseData: class, new()
        {
            if (executeResult == null || !executeResult.IsValid())
            {
                throw new ArgumentNullException("Request could not be completed as the result of the request was null");
            }

            // Otherwise, for example a 400 with {"message":"bad id"}, ResponseError.Description
            // becomes "bad id", or null when the key is missing or not a string.
            if (executeResult.StatusCode.IsSuccessful())
            {
                return executeResult.Response;
            }
            //It's an error response
            ResponseError.Description = executeResult.Error.TryGetValue("message", out var message) ? message as string : null;
            return executeResult.Error as TResponseData;
        }

        /// <summary>
        /// Decodes a 400 body as JSON into TServerErrorResponse. Simple dictionary format lets a
        /// plain JSON object such as {"message":"x"} map onto Dictionary&lt;string, object&gt;.
        /// </summary>
        private ExecuteResult<TResponseData, TServerErrorResponse> BadRequestHandler<TResponseData, TServerErrorResponse>(IRestResponse<TResponseData> response) where TResponseData : class, new()
        {
            // Reached only from Result for a 400, after ExecutePost or ExecuteGet has already set
            // ResponseError.
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response), "Cannot process null response");
            }

            TServerErrorResponse errorResponse = default(TServerErrorResponse);
            try
            {
                // Content is encoded as UTF-8. A null Content makes GetBytes throw inside the try,
                // which is rethrown below as a WebException.
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(response.Content)))
                {
                    ResponseError.RawErrorData = ms;
                    errorResponse = (TServerErrorResponse)(new DataContractJsonSerializer(typeof(TServerErrorResponse),
                        new DataContractJsonSerializerSettings{
                            UseSimpleDictionaryFormat = true
                        })).ReadObject(ms);
                }
            }
            catch (Exception ex)
            {
                Logger?.Error(ex.ToString());
                throw new WebException("Could Not de-serialize the response content. Please check the inner exception", ex);
            }

            // If the body deserializes to null, the result is empty, with a default status code
            // and no error.
            if (errorResponse != null)
            {
                Logger?.Error($"Bad request reported by server. it is of type {typeof(TServerErrorResponse)}");
                return new ExecuteResult<TResponseData, TServerErrorResponse>
                {
                    StatusCode = response.StatusCode,
                    Error = errorResponse
                };
            }

            return new ExecuteResult<TResponseData, TServerErrorResponse>();
        }

        /// <summary>
        /// Untyped send that tries a direct request first and may resend under impersonation; it
        /// returns the raw RestSharp response without mapping its status.
        /// </summary>
        public IRestResponse Execute(IRestRequest request)
        {
            IRestResponse response = null;
            var useImpersonation = false;
            // Calls ServicePointManagerSecurityProtocol.UseDefault before each request, the same
            // call the UseTLS12 setter makes when set to false.
            ServicePointManagerSecurityProtocol.UseDefault();

            if (Agent != null)
            {
                Logger?.Trace("Execute - Have DCF agent, attempting to read from dynamic store");
                // A missing or non-bool value leaves useImpersonation false.
                var valueFromDynamic = Agent.DynamicValueGet(ProxyImpersonationFlagName, typeof(bool));
                if (valueFromDynamic is bool)
                {
                    useImpersonation = (bool)valueFromDynamic;
                    Logger?.Info($"Execute - {nameof(ProxyImpersonationFlagName)} setting useImpersonation to {useImpersonation}");
                }
                
            }

            Logger?.Trace("Execute - useImpersonation {0}", useImpersonation);

            var failure = false;

            // Headers are added once here; the impersonated retry sends the same request object.
            AddSecurityHeaders(request);

            if (!useImpersonation)
            {
                try
                {
                    response = RestClient.Execute(request);

                    // Only status 0 marks a failure. An HTTP error such as 500 is logged and
                    // returned as it is, without a retry.
                    if (!response.IsSuccessful())
                    {
                        LogFailureResponse(response, "Execute Non-Impersonation");

                        if (response.StatusCode == 0)
                        {
                            Logger?.Info("Execute Non-Impersonation - got status code of 0");
                            Logger?.Trace(response.ErrorMessage);
                            failure = true;
                            Logger?.Trace($"Execute Non-Impersonation - set  {nameof(failure)} to {failure} due to status code of {response.StatusCode}");
                        }
                        else
                        {
                            Logger?.Info($"Execute Non-Impersonation - got status code of {response.StatusCode}");
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the direct call also triggers the impersonated retry.
                    failure = true;
                    Logger?.Error(e, $"Execute Non-Impersonation - set  {nameof(failure)} to {failure} due to Exception");
                }
            }

            if (useImpersonation || failure)
            {
                response = ProxyImpersonate(request);

                if (Agent != null)
                {
                    Logger?.Trace("Execute Impersonation - Setting proxy impersonation flag to true");
                    // The flag becomes true after every impersonated attempt, even when that
                    // attempt also failed, and this method never sets it back to false.
                    Agent.DynamicValueSet(ProxyImpersonationFlagName, true);
                }

                if (!response.IsSuccessful())
                {
                    if (response.StatusCode == 0)
                    {
                        Logger?.Error("Execute Impersonation - got status code of 0");
                        Logger?.Trace(response.ErrorMessage);
                    }
                    else
                    {
                        Logger?.Error($"Execute Impersonation - impersonatedUser  got status code of {response.StatusCode}");
                    }
                }
            }

            return response;
        }
        
        /// <summary>
        /// Three independent steps each catch and log their own exception, so a failure in one
        /// still lets the others run.
        /// </summary>
        private void AddSecurityHeaders(IRestRequest request)
        {
            try
            {
                // Content-Length is the length of the string form of the first request-body
                // parameter, or "0" when there is none.
                var body = request.Parameters.FirstOrDefault(p => p.Type == ParameterType.RequestBody)?.ToString();
                var contentLength = body?.Length.ToString() ?? "0";
                Logger?.Debug("AddSecurityHeaders - setting Content-Length header to " + contentLength + " for body " + body);
                request.AddHeader("Content-Length", contentLength);
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "AddSecurityHeaders - failed to set Content-Length header");
            }
        
            try
            {
                // A null BaseUrl throws here; it is caught and the request goes on without a Host
                // header.
                var host = this.RestClient.BaseUrl.Host;
                Logger?.Debug("AddSecurityHeaders - setting Host header to " + host);
                request.AddHeader("Host", host);
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "AddSecurityHeaders - failed to set Host header");
            }
        
            try
            {
                // The cookie takes ProductVersion and the User-Agent takes FileVersion, both read
                // from the executing assembly's file.
                var fileVersionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                var fileVersion = fileVersionInfo.FileVersion;
                var productVersion = fileVersionInfo.ProductVersion;

                Logger?.Debug("AddSecurityHeaders - setting DCFComm Cookie to DcfPluginCommunication/" + productVersion);
                request.AddCookie("DcfPluginCommunication", productVersion);
                
                Logger?.Debug("AddSecurityHeaders - setting User-Agent to DcfPluginCommunication/" + fileVersion);
                request.AddHeader("User-Agent", "DcfPluginCommunication/" + fileVersion);
                
                Logger?.Debug("AddSecurityHeaders - setting RestClient.UserAgent to DcfPluginCommunication/" + fileVersion);
                // Unlike the header, the client's UserAgent stays set for every later request.
                RestClient.UserAgent = "DcfPluginCommunication/" + fileVersion;
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex, "AddSecurityHeaders - failed to set DCFComm Cookie and User-Agent header");
            }
        }

        /// <summary>
        /// Generates Typed and non-Typed responses for backwards compatibility
        /// </summary>
        /// <typeparam name="TResponseData"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        private IRestResponse<TResponseData> Execute<TResponseData>(IRestRequest request) where TResponseData : class, new()
        {
            // Typed counterpart of Execute with the same flag, retry and logging rules. It uses
            // RestClient.Execute<T> so Data is deserialized, and it leaves ResponseError to its
            // callers.
            IRestResponse<TResponseData> response = null;
            var useImpersonation = false;
            ServicePointManagerSecurityProtocol.UseDefault();

            if (this.Agent != null)
            {
                this.Logger?.Trace("Execute - Have DCF agent, attempting to read from dynamic store");
                var valueFromDynamic = this.Agent.DynamicValueGet(ProxyImpersonationFlagName, typeof(bool));
                if (valueFromDynamic is bool)
                {
                    useImpersonation = (bool)valueFromDynamic;
                    this.Logger?.Info($"Execute - {nameof(ProxyImpersonationFlagName)} in Typed setting useImpersonation to {useImpersonation}");
                }
            }

            this.Logger?.Trace("Execute - useImpersonation {0}", useImpersonation);

            var failure = false;

            AddSecurityHeaders(request);

            if (!useImpersonation)
            {
                try
                {
                    //1. Try normal execution first
                    response = this.RestClient.Execute<TResponseData>(request);

                    // As in the untyped version, only status 0 or an exception leads to the
                    // impersonated path.
                    if (!response.IsSuccessful())
                    {
                        LogFailureResponse(response, "Execute Non-Impersonation");

                        if (response.StatusCode == 0)
                        {
                            this.Logger?.Info("Execute Non-Impersonation - in Typed got status code of 0");
                            this.Logger?.Trace(response.ErrorMessage);
                            failure = true;
                            this.Logger?.Trace($"Execute Non-Impersonation - in Typed set  {nameof(failure)} to {failure} due to status code of {response.StatusCode}");
                        }
                        else
                        {
                            this.Logger?.Info($"Execute Non-Impersonation - in Typed got status code of {response.StatusCode}");
                        }
                    }

                }
                catch (Exception e)
                {
                    failure = true;
                    this.Logger?.Error(e, $"Execute Non-Impersonation - set  {nameof(failure)} to {failure} due to Exception in Typed");
                }

            }

            if (useImpersonation || failure)
            {
                //2. if normal execution fails, try again with impersonation and set the impersonation flag so later requests of the app will go this route
                response = ProxyImpersonate<TResponseData>(request);

                if (Agent != null)
                {
                    this.Logger?.Trace("Execute Impersonation - Typed Setting proxy impersonation flag to true");
                    // Set after every impersonated attempt, whatever its outcome.
                    Agent.DynamicValueSet(ProxyImpersonationFlagName, true);
                }

                if (!response.IsSuccessful())
                {

                    if (response.StatusCode == 0)
                    {
                        this.Logger?.Error("Execute Impersonation - Typed got status code of 0");
                        this.Logger?.Trace(response.ErrorMessage);
                    }
                    else
                    {
                        this.Logger?.Error($"Execute Impersonation - Typed impersonatedUser  got status code of {response.StatusCode}");
                    }
                }
            }

            return response;

        }

        /// <summary>
        /// Resends a request as the active interactive user and sets the client proxy to
        /// CustomProxyInfo or the system web proxy.
        /// </summary>
        private IRestResponse ProxyImpersonate(IRestRequest request)
        {
            IRestResponse response = null;
            // The found user is disposed when the using block ends, after the request has
            // finished.
            using (var userToImpersonate = InteractiveUser.FindActive())
            {
                if (userToImpersonate == null)
                {
                    Logger?.Error("Execute Impersonation - userToImpersonate is null = {0}", true);
                    Logger?.Error("Unable to impersonate user for setting proxy");
                    Logger?.Error("Execute Impersonation - Trying web request again with no proxy");
                    // With no interactive user, the request is sent directly and the client's
                    // Proxy stays as it was.
                    return RestClient.Execute(request);
                }
                if (userToImpersonate.Identity != null)
                {
                    Logger?.Trace($"Running under current active interactive user {userToImpersonate.Identity.Name}");

                    // The proxy is chosen inside the impersonated context, and because it is
                    // stored on the shared client, later requests keep using it.
                    WindowsIdentity.RunImpersonated(userToImpersonate.Identity.AccessToken, () =>
                    {
                        RestClient.Proxy = CustomProxyInfo ?? WebRequest.GetSystemWebProxy();
                        response = RestClient.Execute(request);
                    });
                }
                else
                {
                    // cannot impersonate because Identity not available
                    Logger?.Error("Execute Impersonation - userToImpersonate Identity is null. Unable to impersonate");
                    response = RestClient.Execute(request);
                }
            }
            return response;
        }

        /// <summary>
        /// Typed variant with the same fallbacks; it falls back to HttpClient.DefaultProxy rather
        /// than WebRequest.GetSystemWebProxy.
        /// </summary>
        private IRestResponse<T> ProxyImpersonate<T>(IRestRequest request)
        {
            IRestResponse<T> response = null;
            using (var userToImpersonate = InteractiveUser.FindActive())
            {
                if (userToImpersonate != null)
                {
                    if (userToImpersonate.Identity == null)
                    {
                        Logger?.Error("Execute Impersonation - userToImpersonate Identity is Typed is null. Unable to impersonate");
                        response = RestClient.Execute<T>(request);
                        return response;
                    }

                    Logger?.Trace("Running under current active interactive user in Typed is " + userToImpersonate.Identity.Name);

                    WindowsIdentity.RunImpersonated(userToImpersonate.Identity.AccessToken, () =>
                    {
                        RestClient.Proxy = CustomProxyInfo ?? HttpClient.DefaultProxy;
                        response = RestClient.Execute<T>(request);
                    });
                }
                else // cannot impersonate because impersonatedUser is null
                {
                    Logger?.Error("Execute Impersonation - userToImpersonate in Typed is null = {0}", true);
                    Logger?.Error("In Typed unable to impersonate user for setting proxy");
                    return RestClient.Execute<T>(request);
                }
            }

            return response;
        }

        /// <summary>
        /// Logs at error level, for example "Execute Non-Impersonation - Received HTTP Status Code
        /// NotFound - Status Description: Not Found"; the transport error message goes to trace.
        /// </summary>
        private void LogFailureResponse(IRestResponse response, string callingMessage)
        {
            StringBuilder logMessage = new StringBuilder(callingMessage + " - ");

            logMessage.Append("Received HTTP Status Code " + response.StatusCode.ToString());

            if (!string.IsNullOrEmpty(response.StatusDescription))
            {
                logMessage.Append(" - Status Description: " + response.StatusDescription);
            }

            Logger?.Error(logMessage.ToString());

            if (!string.IsNullOrEmpty(response.ErrorMessage))
            {
                Logger?.Trace("- with error message: " + response.ErrorMessage);
            }
            
        }
    }
}
