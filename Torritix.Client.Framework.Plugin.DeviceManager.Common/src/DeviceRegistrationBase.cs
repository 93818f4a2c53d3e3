using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Communication.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Helpers;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Token;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces.Exceptions;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common
{
    public abstract class DeviceRegistrationBase : IDeviceRegistration
    {
        #region Constants

        protected const string FriendlyName = "Torritix Software As a Service Cert";

        protected const string CertificateTitle = "Device Identity Certificate";

        protected const string CertificateDescription = "Device Identity Certificate for";

        protected const int CertificateExpirationAllowanceInMinutes = 10;

        #endregion Constants

        #region Fields

        private const string DefaultServiceRelativeUri = "register";

        private const string DefaultGatewayProxyRelativeUri = "";

        /// <summary>
        /// Private Key RSA key size
        /// </summary>
        public const int KeySize3K = 3072;

        #endregion Fields

        #region Protected and Public Properties

        /// <summary>
        /// Gets or sets the agent provider
        /// </summary>
        protected IAgent Agent { get; set; }

        /// <summary>
        /// Gets or sets the log provider
        /// </summary>
        protected ILog Log { get; set; }

        protected IDeviceProperties DeviceProperties { get; set; }
        
        protected CertProperties CertProperties { get; private set; }
        protected Helpers.SecureStorageHelper SecureStorageHelper { get; private set; }
        
        /// <summary>
        /// Private Key
        /// </summary>
        internal SecureByteArray PrivateKey { get; set; }
        
        /// <summary>
        /// Gets or sets the Generate CSR class provider
        /// </summary>
        protected ICertificateSigningRequestFactory CertificateSigningRequestFactory
        {
            get;
            set;
        }

        protected SigningAlgorithmType SigningAlgorithmType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the service relative uri.
        /// </summary>
        /// <value>
        /// The service relative uri.
        /// </value>
        public virtual Uri ServiceRelativeUri { get; set; } = new Uri(DefaultServiceRelativeUri, 
            UriKind.Relative);

        /// <summary>
        /// Gets or sets the gateway proxy relative uri.
        /// </summary>
        /// <value>
        /// The gateway proxy relative uri.
        /// </value>
        public virtual Uri GatewayProxyRelativeUri { get; set; } = new Uri(DefaultGatewayProxyRelativeUri, UriKind.Relative);
        
        #endregion Protected and Public Properties

        #region Registration-related Private-and-Protected properties
        
        protected bool UseEnhanced { get; set; }
        protected string Server { get { return ServerCommunicationProvider.ServerInfo.ServerUrl; } }
        internal TimeSpan ServerDateTimeOffset { get; set; }
        public string SignatureAlgorithm { get; set; } = "RS256";
        public string AuthenticationSource { get; set; } = "x5t#S256";
        public TimeSpan TokenLifetime { get; set; } = DefaultTokenLifetime;
        public static TimeSpan DefaultTokenLifetime { get; } = TimeSpan.FromMinutes(15);
        #endregion Registration-related Private-and-Protected properties


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceRegistrationBase"/> class.
        /// </summary>
        /// <param name="serviceTag">The service tag.</param>
        /// <param name="secureStorage">The secure storage instance</param>
        /// <param name="certificateStore">The ICertificateStore</param>
        /// <param name="deviceProperties">The device properties instance</param>
        /// <param name="deviceManagerCommunicationProvider">The deviceManagerCommunicationProvider or null</param>
        /// <param name="agent">The agent.</param>
        /// <param name="log">The log.</param>
        /// <param name="csrFactory">The Generate CSR Factory instance</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        protected DeviceRegistrationBase(string serviceTag,
            ISecureDataStorageAsync secureStorage,
            ICertificateStore certificateStore,
            IDeviceProperties deviceProperties,
            ICommunicationProvider deviceManagerCommunicationProvider, IAgent agent, 
            ILog log,
            ICertificateSigningRequestFactory csrFactory = null)
        {
            if (string.IsNullOrEmpty(serviceTag))
            {
                throw new ArgumentNullException("serviceTag");
            }

            DeviceProperties = deviceProperties ??
                               throw new ArgumentNullException("deviceProperties");

            ServerCommunicationProvider = ValidatedDeviceManagerCommunicationProvider(deviceManagerCommunicationProvider) ??
                                          throw new ArgumentNullException("deviceManagerCommunicationProvider");

            Agent = agent ??
                    throw new ArgumentNullException("agent");

            Log = log ??
                  throw new ArgumentNullException("log");

            SecureStorageHelper = new Helpers.SecureStorageHelper(secureStorage ??
                                                           throw new ArgumentNullException("secureStorage"), log, certificateStore);

            ServiceTag = serviceTag;

            CertificateSigningRequestFactory = csrFactory ?? new CertificateSigningRequestFactory();
            SigningAlgorithmType = SigningAlgorithmType.Rsa3072Sha512;

            CertProperties = new CertProperties
            {
                FriendlyName = FriendlyName,
                Title = Agent.ProductName + " " + CertificateTitle,
                Organization = EnvironmentInfo.DomainName,
                Description = CertificateDescription + " " + EnvironmentInfo.HostName,
                IssueTo = ServiceTag
            };
            
            // The provider is assigned twice: the earlier assignment only validates the argument
            // for null, and this one replaces it with whatever the factory builds around it, so
            // everything after construction uses the factory's wrapper.
            ServerCommunicationProvider = CommunicationProviderFactory.CreateCommunicationProvider(deviceManagerCommunicationProvider, agent, log);
        }

        #endregion Constructor

        #region Public properties

        /// <summary>
        /// Gets the Device Manager communication provider
        /// </summary>
        public virtual ICommunicationProvider ServerCommunicationProvider
        {
            get;protected set;
        }

        /// <summary>
        /// Gets the Device Manager Tenant.
        /// </summary>
        public virtual ITenantInfo TenantInfo { get; internal set; }

        /// <summary>
        /// Gets the base uri for the configured Device Manager server
        /// </summary>
        public virtual Uri BaseUri
        {
            get
            {
                if (ServerCommunicationProvider == null)
                {
                    throw new InvalidOperationException($"The {nameof(ServerCommunicationProvider)} is null.");
                }

                if (!Uri.TryCreate(ServerCommunicationProvider.ServerInfo.ServerUrl, UriKind.Absolute, out var baseUri))
                {
                    throw new InvalidOperationException($"The {nameof(ServerCommunicationProvider.ServerInfo.ServerUrl)} is an invalid ${UriKind.Absolute} {nameof(Uri)}");
                }

                return baseUri;
            }
        }

        /// <summary>
        /// Gets the agent ID
        /// </summary>
        public Guid AgentID { get;internal set; }
        
        /// <summary>
        /// Gets the registrationResponse tenant ID
        /// </summary>
        public string TenantID { get;internal set; }
        
        /// <summary>
        /// Gets the service tag
        /// </summary>
        public string ServiceTag { get;internal set; }

        public DeviceValidations DeviceValidations { get; internal set;}
        #endregion Public properties

        #region Event handlers

        /// <summary>
        /// Occurs when the Device Manager registration response is returned
        /// </summary>
        public event EventHandler<ResponseEventArgs> RegistrationResponse;

        #endregion Event handlers

        #region Public methods and publoc virtual methods

        /// <summary>
        /// Registers this endpoint with the unauthenticated Global tenant using the configured server settings.
        /// </summary>
        public ReregisterStatus RegisterEndpoint()
        {
            return RegisterEndpoint((IWebProxy)null);
        }

        /// <summary>
        /// Registers this endpoint with the unauthenticated Global tenant using the given web proxy and have the configured server settings.
        /// </summary>
        public ReregisterStatus RegisterEndpoint(IWebProxy webProxy)
        {
            return RegisterEndpoint(CreateGlobalTenantInfo(), webProxy);
        }

        /// <summary>
        /// Registers this endpoint with the unauthenticated Global tenant using the configured server settings.
        /// </summary>
        public ReregisterStatus RegisterEndpoint(bool forceReregistration)
        {
            return RegisterEndpoint(forceReregistration, null);
        }

        /// <summary>
        /// Registers this endpoint with the unauthenticated Global tenant using the given web proxy and have the configured server settings.
        /// </summary>
        public ReregisterStatus RegisterEndpoint(bool forceReregistration, IWebProxy webProxy)
        {
            return RegisterEndpoint(CreateGlobalTenantInfo(), forceReregistration, webProxy);
        }

        /// <summary>
        /// Registers this endpoint with a tenant using the configured server settings.
        /// </summary>
        public ReregisterStatus RegisterEndpoint(ITenantInfo tenantInfo)
        {
            return RegisterEndpoint(tenantInfo, null);
        }

        /// <summary>
        /// Registers this endpoint with a tenant using the given web proxy and have the configured server settings.
        /// </summary>
        public ReregisterStatus RegisterEndpoint(ITenantInfo tenantInfo, IWebProxy webProxy)
        {
            return RegisterEndpoint(tenantInfo, false, webProxy);
        }

        /// <summary>
        /// Registers this endpoint with a tenant.
        /// </summary>
        public abstract ReregisterStatus RegisterEndpoint(ITenantInfo tenantInfo, bool forceReregistration);

        /// <summary>
        /// Registers this endpoint with a tenant and using the given web proxy and have the configured server settings.
        /// </summary>
        public abstract ReregisterStatus RegisterEndpoint(ITenantInfo tenantInfo, bool forceReregistration, IWebProxy webProxy);

        private string GetAuthorizationHeaderSequence(IWebProxy webProxy = null, TimeSpan? utcOffset = null, IDictionary<string, string> extraClaims = null, bool forceReregistration = false)
        {
            // An empty AgentID means no registration has been loaded yet, so registration runs
            // first; forceReregistration runs it even when an ID exists, which is how the retry
            // after ReregistrationRequiredException gets fresh credentials.
            if (AgentID.Equals(Guid.Empty) || forceReregistration)
            {
                RegisterEndpoint(TenantInfo ?? CreateGlobalTenantInfo(), forceReregistration, webProxy);
            }

            // Checked again because RegisterEndpoint does not throw on failure; it reports through
            // the RegistrationResponse event and leaves AgentID empty, in which case an empty
            // string is returned instead of a header.
            if (!AgentID.Equals(Guid.Empty))
            {
                SecureByteArray privateKey = null;
                X509Certificate2 identityCert = null;
                X509Certificate2Collection tenantCert = null;

                try
                {
                    Log.Debug($"Getting JWT for {AgentID}");

                    // The key and both certificates are read by blocking on .Result, so this
                    // method stays synchronous; a storage fault surfaces wrapped in an
                    // AggregateException.
                    privateKey = SecureStorageHelper.LoadTenantPrivateKey(BaseUri, TenantInfo.GetRegistryKeyUUIDComponent()).Result;
                    identityCert = SecureStorageHelper.LoadIdentityCertificate(BaseUri, TenantInfo.GetRegistryKeyUUIDComponent()).Result;
                    tenantCert = SecureStorageHelper.LoadTenantCertificate(BaseUri, TenantInfo.GetRegistryKeyUUIDComponent()).Result;

                    var registrationToken = new RegistrationToken(TenantID, AgentID.ToString(), ServiceTag,
                        (int)DeviceValidations, TokenLifetime, extraClaims)
                    {
                        Signer = CreateSigningCert(identityCert, privateKey),
                        SignatureAlgorithm = SignatureAlgorithm,
                        AuthenticationSource = AuthenticationSource,
                        SignerChain = MakeSignChain(tenantCert),
                    };

                    // The stored server clock offset is the default; an explicit utcOffset
                    // replaces it rather than adding to it, so a caller passing TimeSpan.Zero
                    // signs with the local clock unchanged.
                    var localMachineToServerDateTimeOffset = ServerDateTimeOffset;

                    if (utcOffset.HasValue)
                    {
                        localMachineToServerDateTimeOffset = utcOffset.Value;
                    }

                    Log.Debug($"Creating JWT with server clock offset of {localMachineToServerDateTimeOffset} seconds");

                    registrationToken.Create(UseEnhanced, localMachineToServerDateTimeOffset);

                    return registrationToken.GetAuthHeader();
                }
                finally
                {
                    // The key and every certificate loaded from storage are disposed here even
                    // when signing throws, so no decrypted material outlives this call.
                    privateKey?.Dispose();
                    identityCert?.Dispose();
                    if (tenantCert != null)
                    {
                        foreach (var cert in tenantCert)
                        {
                            cert.Dispose();
                        }
                    }
                }
            }

            Log.Error("Unable to create JWT since the device is not registered");

            return string.Empty;
        }

        /// <summary>
        /// Same guard as the header path, but this one never registers; an unregistered device gets
        /// an empty byte array.
        /// </summary>
        private byte[] GetAuthorizationHeaderSourceInfoSequence()
        {
            if (!AgentID.Equals(Guid.Empty))
            {
                SecureByteArray privateKey = null;
                X509Certificate2 identityCert = null;

                try
                {
                    Log.Debug($"Getting JWT source information for {AgentID}");

                    privateKey = SecureStorageHelper.LoadTenantPrivateKey(BaseUri, TenantInfo.GetRegistryKeyUUIDComponent()).Result;
                    identityCert = SecureStorageHelper.LoadIdentityCertificate(BaseUri, TenantInfo.GetRegistryKeyUUIDComponent()).Result;

                    // The PFX export carries the private key attached by CreateSigningCert and is
                    // returned without a password, so the caller owns key material from here on.
                    return CreateSigningCert(identityCert, privateKey).Export(X509ContentType.Pfx);
                }
                finally
                {
                    privateKey?.Dispose();
                    identityCert?.Dispose();
                }
            }

            Log.Error("Unable to get JWT source information since the device is not registered");

            return Array.Empty<byte>();
        }

        /// <summary>
        /// Gets the JWT token for the agent for the current tenant and signing certificate.
        /// </summary>
        /// <param name="extraClaims">adding custom claims to JWT token. Provide the type value as key.</param>
        public virtual string GetAuthorizationHeader(IDictionary<string, string> extraClaims = null)
        {
            return GetAuthorizationHeader(null, null, extraClaims);
        }

        /// <summary>
        /// Gets the JWT token for the agent for the current tenant and signing certificate.
        /// </summary>
        /// <param name="webProxy">The webproxy to use when accessing the resource.</param>
        /// <param name="extraClaims">adding custom claims to JWT token. Provide the type value as key.</param>
        public virtual string GetAuthorizationHeader(IWebProxy webProxy, IDictionary<string, string> extraClaims = null)
        {
            return GetAuthorizationHeader(webProxy, null, extraClaims);
        }

        /// <summary>
        /// Gets the JWT token for the agent for the current tenant and signing certificate.
        /// </summary>
        /// <param name="webProxy">The webproxy to use when accessing the resource.</param>
        /// <param name="utcOffset">The number of seconds ahead of the current UTC time to make the request at.</param>
        /// <param name="extraClaims">adding custom claims to JWT token. Provide the type value as key.</param>
        public virtual string GetAuthorizationHeader(IWebProxy webProxy, TimeSpan? utcOffset, IDictionary<string, string> extraClaims = null)
        {
            // Only one retry: if the forced registration still leads to
            // ReregistrationRequiredException, it propagates to the caller.
            try
            {
                return GetAuthorizationHeaderSequence(webProxy, utcOffset, extraClaims);
            }
            catch (ReregistrationRequiredException e)
            {
                Log.Info("Forcing a new registration due to: " + e.Message);
                return GetAuthorizationHeaderSequence(webProxy, utcOffset, extraClaims, true);
            }
        }

        public virtual byte[] GetAuthorizationHeaderSourceInfo()
        {
            return GetAuthorizationHeaderSourceInfoSequence();
        }

        /// <summary>
        /// Get the trusted tenant public certificates from secure storage
        /// </summary>
        public IEnumerable<string> GetTenantCertificate()
        {
            // Registers against the global tenant with no proxy when nothing is registered yet,
            // then returns an empty sequence if that did not produce an AgentID.
            if (AgentID.Equals(Guid.Empty))
            {
                RegisterEndpoint();
            }

            if (!AgentID.Equals(Guid.Empty))
            {
                X509Certificate2Collection tenantCert = null;

                try
                {
                    tenantCert = SecureStorageHelper.LoadTenantCertificate(BaseUri, TenantInfo.GetRegistryKeyUUIDComponent()).Result;

                    var tenantCertBytes = new List<string>();

                    foreach (var cert in tenantCert)
                    {
                        tenantCertBytes.Add(Convert.ToBase64String(cert.GetRawCertData()));
                    }

                    return tenantCertBytes;
                }
                finally
                {
                    // The collection is null when loading failed, so an empty collection stands in
                    // to keep the cleanup loop simple.
                    foreach (var cert in tenantCert ?? new X509Certificate2Collection())
                    {
                        cert.Dispose();
                    }
                }

            }

            return Array.Empty<string>();
        }

        #endregion Public methods

        #region Private and Protected methods

        /// <summary>
        /// Failures here are logged and swallowed so that a faulty subscriber can never turn a
        /// finished registration or a validation failure into an exception for the caller.
        /// </summary>
        protected void RaiseRegistrationEvent(IRegistrationResponse registrationResponse)
        {
            try
            {
                // Copied to a local so a subscriber removed on another thread between the null
                // check and the call cannot cause a NullReferenceException.
                var eventHandler = RegistrationResponse;
                if (eventHandler == null)
                {
                    Log?.Warning(nameof(RaiseRegistrationEvent) + " - No one listening on other end of event");
                    return;
                }

                var eventArgs = new ResponseEventArgs { Response = registrationResponse };

                eventHandler(this, eventArgs);
            }
            catch (Exception e)
            {
                Log?.Error(e, nameof(RaiseRegistrationEvent) + " - Exception raising event");
            }
        }

        /// <summary>
        /// Gets the Authentication header to be used
        /// </summary>
        public static string CreateAuthHeader(ITenantInfo tenantInfo)
        {
            if (tenantInfo == null)
            {
                throw new ArgumentNullException("tenantInfo");
            }

            // The global tenant is sent with its name alone and no API key; every other tenant
            // sends "name:key". For example "acme" with key "k1" encodes "acme:k1" as Base64 after
            // "Basic ".
            var authHeader = string.Compare(tenantInfo.TenantName, "TORRITIX", StringComparison.Ordinal) == 0 ? $"{tenantInfo.TenantName}" : $"{tenantInfo.TenantName}:{tenantInfo.TenantApiKey}";
            var headerValueBytes = Encoding.UTF8.GetBytes(authHeader);
            
            return "Basic " + Convert.ToBase64String(headerValueBytes);
        }

        /// <summary>
        /// Creates a global tenant info.
        /// </summary>
        /// <returns>A global tenantinfo object</returns>
        protected static ITenantInfo CreateGlobalTenantInfo()
        {
            return new DeviceManagerTenantInfo("TORRITIX");
        }

        /// <summary>
        /// Create a mutex name for storing secure data related defaults
        /// </summary>
        /// <returns>name of the mutex</returns>
        protected string CreateMutexName()
        {
            // The "Global\" prefix makes the named mutex visible across all sessions on the
            // machine, and the name is derived from the server and tenant so each registration
            // record gets its own lock.
            return "Global\\" + CommonFunctionality.UniqueRecordName(BaseUri,
                TenantInfo.GetRegistryKeyUUIDComponent());
        }

        /// <summary>
        /// This can be used to update the x509 certificate with private key for .NET Framework based client
        /// .NET Framework does not persist the framework cert with the private key
        /// derived from the X509Certificate2.
        /// </summary>
        /// <param name="signingCert">Signing Cert</param>
        /// <param name="privateKey">Private key</param>
        /// <returns></returns>
        protected static X509Certificate2 CreateSigningCert(X509Certificate2 signingCert, SecureByteArray privateKey)
        {
            if (signingCert == null)
            {
                throw new ArgumentNullException("signingCert");
            }

            if (privateKey == null)
            {
                throw new ArgumentNullException("privateKey");
            }

            // A certificate loaded from storage may lack its private key; the stored key is
            // decrypted with machine scope and a copy carrying that key is returned, leaving the
            // input certificate unchanged.
            if (!signingCert.HasPrivateKey)
            {
                using (var pinnedPrivateKey = privateKey.ToDecryptedBytes(DataProtectionScope.LocalMachine))
                {
                    var serializableKey = RSAParametersSerializable.FromBytes(pinnedPrivateKey.Data);
                    using var rsa = RSA.Create();
                    rsa.ImportParameters(serializableKey.RSAParameters);
                    signingCert = signingCert.CopyWithPrivateKey(rsa);
                }
            }

            return signingCert;
        }

        protected string GetUpdatedServiceUri()
        {
            return GetUpdatedServiceUri(ServiceRelativeUri.ToString());
        }

        protected string GetUpdatedServiceUri(string serviceRelativePath)
        {
            // The relative path is joined to the server URL with a single slash, so a server URL
            // ending in "/" gives a double slash.
            var serviceUri = new Uri(ServerCommunicationProvider.ServerInfo.ServerUrl + "/" + serviceRelativePath);

            if (!string.IsNullOrWhiteSpace(GatewayProxyRelativeUri.OriginalString))
            {
                serviceUri = new Uri(GatewayProxyRelativeUri.OriginalString + "/" + serviceUri.Authority + serviceUri.PathAndQuery, UriKind.Relative);

                Log?.Trace(nameof(GetUpdatedServiceUri) + " - Updated Service URI to {0}", serviceUri);
            }

            return serviceUri.OriginalString;
        }

        protected bool IsTenantInfoValid(ITenantInfo tenantInfo)
        {
            if (tenantInfo == null)
            {
                var errorMessage = "The tenant information was null";
                Log?.Error(errorMessage);
                // The final numbers (0, 1, 2) tell apart which tenant check failed within the
                // ClientArgumentsError category.
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.ClientArgumentsError, errorMessage, 0));
                return false;
            }

            if (string.IsNullOrWhiteSpace(tenantInfo.TenantName))
            {
                var errorMessage = "The tenant information was empty or whitespace";
                Log?.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.ClientArgumentsError, errorMessage, 1));
                return false;
            }

            // The global tenant is the only one allowed to have no API key, matching
            // CreateAuthHeader.
            if (string.Compare(tenantInfo.TenantName, "TORRITIX", StringComparison.Ordinal) != 0 &&
                string.IsNullOrWhiteSpace(tenantInfo.TenantApiKey))
            {
                var errorMessage = "The tenant API was empty or whitespace";
                Log?.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.ClientArgumentsError, errorMessage, 2));
                return false;
            }

            // TenantInfo is set only once all checks pass, so a rejected tenant never replaces the
            // current one.
            TenantInfo = tenantInfo;

            return true;
        }

        /// <summary>
        /// Provides base64 encoded certificate string
        /// </summary>
        /// <param name="certs">X509Certificate2 signed certificate collection</param>
        /// <returns>Enumerable string collection of base64 encoded certificate</returns>
        /// <exception cref="ArgumentNullException"></exception>
        protected static IEnumerable<string> MakeSignChain(X509Certificate2Collection certs)
        {
            if (certs == null)
            {
                throw new ArgumentNullException(nameof(certs));
            }

            var signerChain = new List<string>();

            foreach (var cert in certs)
            {
                signerChain.Add(Convert.ToBase64String(cert.RawData));
            }

            return signerChain;
        }

        protected void StoreRegistrationResponse(string deviceId, string tenantId, string identityCert,
            List<string> tenantPublicCert, DeviceValidations deviceValidations, SecureByteArray rkTpmPublicKey,
            SecureByteArray rkTpmPrivateKey, SecureByteArray ekTpmPublicKey, SecureByteArray encTpmPublicKey,
            SecureByteArray encTpmPrivateKey, string EkEccTpmCert)
        {
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentNullException(nameof(deviceId));
            }

            if (string.IsNullOrWhiteSpace(tenantId))
            {
                throw new ArgumentNullException(nameof(tenantId));
            }

            if (string.IsNullOrWhiteSpace(identityCert))
            {
                throw new ArgumentNullException(nameof(identityCert));
            }

            // A device ID that is not a GUID is reported through the event and nothing is stored;
            // AgentID stays as it was.
            if (!Guid.TryParse(deviceId, out var guidDeviceId))
            {
                var errorString = "Unable to parse device ID: " + deviceId;
                Log.Error(errorString);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.UnderlyingCommunicationError, errorString, 1));
                return;
            }

            // The first tenant certificate string is kept in its Base64 text form as secure bytes
            // and stored separately from the parsed collection.
            using var firstSignerBytes = new SecureByteArray(Encoding.UTF8.GetBytes(tenantPublicCert.First()));

            var trustedSigners = new X509Certificate2Collection();
            try
            {
                foreach (var trustedSigner in tenantPublicCert ?? new List<string>())
                {
                    trustedSigners.Add(new X509Certificate2(Convert.FromBase64String(trustedSigner)));
                }

                using (var identity = new X509Certificate2(Convert.FromBase64String(identityCert)))
                {
                    if (SecureStorageHelper.Store(BaseUri, TenantInfo.GetRegistryKeyUUIDComponent(), identity, guidDeviceId, tenantId,
                            firstSignerBytes, PrivateKey, trustedSigners, deviceValidations, rkTpmPublicKey,
                            rkTpmPrivateKey, ekTpmPublicKey, encTpmPublicKey, encTpmPrivateKey, EkEccTpmCert,
                            ServerDateTimeOffset).Result)
                    {
                        // The success response reports public key pinning as enabled unless the
                        // server sent SkipServicePublicKeyPinning.
                        RaiseRegistrationEvent(new SuccessRegistrationResponse(Server, guidDeviceId, tenantId, !deviceValidations.HasFlag(DeviceValidations.SkipServicePublicKeyPinning)));
                    }
                }
            }
            catch (AggregateException e)
            {
                // Storage failures arrive nested two AggregateExceptions deep because of .Result
                // on an async call; only a RegistrationStoreException at exactly that depth is
                // reported as a local storage error with its own sub-error code.
                if (e.InnerException != null && e.InnerException.GetType() == typeof(AggregateException) &&
                    e.InnerException.InnerException != null &&
                    e.InnerException.InnerException.GetType() == typeof(RegistrationStoreException))
                {
                    var registrationStoreException = e.InnerException.InnerException as RegistrationStoreException;
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.LocalFileStorageError,
                           registrationStoreException.Message, registrationStoreException.SubError));
                }
                else
                {
                    var errorStr = "Unable to store data: " + e.Message;
                    Log.Error(e,errorStr);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.UnderlyingCommunicationError, errorStr, 0));
                }
            }
            catch (Exception ex)
            {
                var errorStr = "Unable to store data: " + ex.Message;
                Log.Error(ex, errorStr);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.UnderlyingCommunicationError, errorStr, 0));
            }
            finally
            {
                // The parsed signer certificates are disposed whether storing succeeded or not.
                foreach (var trustedSigner in trustedSigners)
                {
                    trustedSigner.Dispose();
                }
            }
        }

        /// <summary>
        /// This will remove the .NET core provided header and footer from a long running base 64 string.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        protected static string StripToBase64Only(string str)
        {
            StringBuilder sb = new StringBuilder();
            using (StringReader reader = new StringReader(str))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Lines starting with four dashes are PEM header or footer lines; every other
                    // line is concatenated without line breaks, giving one Base64 string.
                    if (!line.StartsWith("----", StringComparison.InvariantCulture))
                    {
                        sb.Append(line);
                    }
                }
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// Validates the communication provider.
        /// </summary>
        /// <param name="deviceManagerCommunicationProvider">communicationProvider object</param>
        /// <returns>communication provider which was passed as input</returns>
        /// <exception cref="ArgumentNullException">Thrown when the communication provider is null</exception>
        protected static ICommunicationProvider ValidatedDeviceManagerCommunicationProvider(
            ICommunicationProvider deviceManagerCommunicationProvider)
        {
            return deviceManagerCommunicationProvider ?? throw new ArgumentNullException(nameof(deviceManagerCommunicationProvider));
        }

        internal bool ValidServerSignedCertificate(Uri baseUri, string tenantId , out X509Certificate2 identityCert)
        {
            var signingCert = SecureStorageHelper.LoadIdentityCertificate(baseUri, tenantId).Result;
            identityCert = null;
            if (signingCert != null)
            {
                // A separate copy is handed out because the loaded certificate is disposed right
                // after the validity check.
                identityCert = new X509Certificate2(signingCert.RawData);
                using (signingCert)
                    return signingCert.NotAfter > DateTime.Now + TimeSpan.FromMinutes(CertificateExpirationAllowanceInMinutes)
                       && signingCert.NotBefore < DateTime.Now;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Checks if the pre-generated RSA key can be used for CSR generation.
        /// If not available - a new Key would be generated and used for CSR generation.
        /// </summary>
        /// <param name="usePrevious">Provide pre-generated RSA key to create CSR.</param>
        /// <returns>CSR object</returns>
        internal ICertificateSigningRequest CreateCertificateSigningRequest(bool usePrevious)
        {
            ICertificateSigningRequest request = null;

            try
            {
                // A fresh key of CertProperties.KeySizeBits is generated up front and is replaced
                // by the stored key when usePrevious is set.
                using (RSA rsa = RSA.Create(CertProperties.KeySizeBits))
                {
                    RSAParameters parameters;
                    RSAParametersSerializable rsaParamSer = null;
                    if (usePrevious)
                    {
                        // Returns null instead of throwing when no key is held, so the caller must
                        // decide whether to retry with a fresh key.
                        if (PrivateKey == null)
                        {
                            // Unable to make signing request - no stored private key
                            return null;
                        }

                        rsaParamSer = RSAParametersSerializable.FromBytes(PrivateKey.ToDecryptedBytes(DataProtectionScope.LocalMachine).Data);
                        parameters = rsaParamSer.RSAParameters;
                        rsa.ImportParameters(parameters);

                        // A stored key under 3072 bits is refused, so older weaker keys force a
                        // fresh key on the next attempt.
                        if (rsa.KeySize < KeySize3K)
                        {
                            // We cannot create the signing request with a less secure key
                            return null;
                        }
                    }
                    else
                    {
                        parameters = rsa.ExportParameters(true);
                        rsaParamSer = new RSAParametersSerializable(parameters);
                    }

                    using (var rsaBytes = rsaParamSer.GetBytes())
                    {
                        // Store private key for CSR generation
                        PrivateKey = new SecureByteArray(rsaBytes);
                        request = CertificateSigningRequestFactory.CreateCsr(CertProperties, rsa,
                            SigningAlgorithmType, true);

                        // Clear all sensitive data
                        parameters.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported through the event, and the method returns
                // null rather than throwing.
                var errorStr = "Failed to create the CSR: " + ex.Message;
                Log.Error(ex, errorStr);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.CsrCreationError, errorStr, true));
            }

            return request;
        }
        #endregion Private and Protected methods
    }
}
