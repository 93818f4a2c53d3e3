/*
 * Provides TPM-backed device registration to other plugins. Each public call first gets a context
 * for one server: it builds a TLS-pinned communication provider, connects to the TPM once and
 * calls StartContext, which finds or creates a context and its device registration under the
 * plugin lock. The private overloads then check the plugin condition and hand the JWT, signing,
 * decryption and reregistration work to that context's registration. The plugin condition follows
 * the secure storage. It is started while storage is missing and running once storage is found and
 * running. It becomes error when remote storage reports a started, stopped or error condition.
 * Failures and registration responses reach callers through the RegistrationResponse event.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Immutable;
using Tpm2Lib;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Common;
using Torritix.Client.Framework.Plugin.DeviceManager.Helpers;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.Communication;
using Torritix.Client.Framework.Plugin.Communication.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery;

namespace Torritix.Client.Framework.Plugin.DeviceManager
{
    /// <summary>
    /// GetAgentPluginInfo reads this attribute by reflection for the name, id, description and API
    /// version. The id must stay a valid GUID string because it is parsed with new Guid.
    /// </summary>
    [Plugin("2e6dc8a0-2976-4fb1-8ec2-53fcf5c56916", "DeviceManagerPlugin", Category = Framework.Common.Category.Endpoint, Version = _apiVersion)]
    [Descriptor(Description = "Device manager plugin for TPM device registration")]
    [Publisher(Name = "Torritix, Inc", Website = "https:/www.publisher.example", Support = "PluginSupport")]
    [PublishedInterface(typeof(IEnhancedDeviceManagerSimple), typeof(IEnhancedDeviceManagerCustom))]
    public sealed class DeviceManagerPlugin : DeviceManagerBase, IEnhancedDeviceManagerSimple, IEnhancedDeviceManagerCustom
    {
        #region Private Constants
        /// <summary>
        /// A const is required because the value is used as an attribute argument. It is reported
        /// as the API version, separate from the assembly file version.
        /// </summary>
        private const string _apiVersion = "1.0";
        #endregion

        #region Private Members
        /// <summary>
        /// One shared instance for every context. GatherDeviceProperties fills it only while its
        /// ServiceTag is blank, so later contexts reuse the values gathered first.
        /// </summary>
        private readonly IDeviceProperties _deviceProperties;

        // tpm
        private Tpm2Device _tpm2Device;

        // TPM sync coordinator
        private readonly object _tpmSyncObject;

        /// <summary>
        /// Used only by ConnectToTpm. The device it creates is kept in _tpm2Device and passed to
        /// every registration builder.
        /// </summary>
        private readonly ITpmDeviceFactory _tpmDeviceFactory;

        /// <summary>
        /// Creates one registration builder per call from the server, the resource paths and the
        /// shared TPM device.
        /// </summary>
        private readonly IDeviceRegistrationBuilderFactory _deviceRegistrationBuilderFactory;

        // cert store
        private ICertificateStore _certificateStore;

        // hashes
        private readonly SubjectPublicKeyInfoHashes DefaultTrustedTlsRootCertificates;

        // secure storage
        private ISecureDataStorageAsync _secureStorage;
        #endregion

        #region Private Constants
        /// <summary>
        /// Each read returns a new DeviceManagerTenantInfo built from the same constant. It is used
        /// as the tenant for default-server contexts and for reregistration on both the default and
        /// custom paths.
        /// </summary>
        private static DeviceManagerTenantInfo _dorranixTenantInfo
        {
            get
            {
                return new DeviceManagerTenantInfo(_dorranixTenant);
            }
        }

        /// <summary>
        /// The tenant name for every context this plugin creates. GetCustomDeviceManagerContext
        /// also builds its tenant info from it.
        /// </summary>
        private const string _dorranixTenant = "TORRITIX";

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public DeviceManagerPlugin(IAgent agent)
            : this(agent, new DefaultDeviceProperties(null), new SmBiosReader())
        {
        }

        /// <summary>
        /// Each optional dependency left null gets its default, so tests can inject fakes one at a
        /// time. The public constructor passes default device properties and an SMBIOS reader, and
        /// these reach the base class together with the "DevMgr" name.
        /// </summary>
        internal DeviceManagerPlugin(IAgent agent, IDeviceProperties devProperties, ISmBiosReader smBiosReader, ICertificateStore certificateStore = null, ITpmDeviceFactory tpmDeviceFactory = null, IDeviceRegistrationBuilderFactory deviceRegistrationBuilderFactory = null, ICommunicationProvider dorranixCommunicationProvider = null)
            : base(agent, "DevMgr", smBiosReader)
        {
            // These are SHA-256 hashes of root Subject Public Key Info. The default-server path
            // uses them, and so does a custom call whose pin list is null or empty.
            var defaultTrustedRoots = new SubjectPublicKeyInfoHashes();
            defaultTrustedRoots.Add(ImmutableList.Create(
                "8BB593A93BE1D0E8A822BB887C547890C3E706AAD2DAB76254F97FB36B82FC26",
                "B94C198300CEC5C057AD0727B70BBE91816992256439A7B32F4598119DDA9C97",
                "76EE8590374C715437BBCA6BBA6028EADDE2DC6DBBB8C3F610E851F11D1AB7F5"));
            DefaultTrustedTlsRootCertificates = defaultTrustedRoots;
            _deviceProperties = devProperties;
            // The certificate store is file-based and opened read-write. It is handed to every
            // registration the builder creates, and Dispose releases it.
            _certificateStore = certificateStore ?? CertificateStoreFactory.Create(new CertificateStoreSettings("DeviceManager", Security.Interfaces.StoreType.File, System.Security.Cryptography.X509Certificates.OpenFlags.ReadWrite));
            _tpmDeviceFactory = tpmDeviceFactory ?? new TpmDeviceFactory();
            _deviceRegistrationBuilderFactory = deviceRegistrationBuilderFactory ?? new DeviceRegistrationBuilderFactory();
            // This lock is kept apart from _PluginSyncObject. ConnectToTpm runs before
            // StartContext takes the plugin lock, so TPM creation is serialized on its own.
            _tpmSyncObject = new object();
        }
        #endregion

        #region IFrameworkPlugin implementation
        /// <summary>
        /// Returns the plugin's identity and state. It throws InvalidOperationException when the
        /// attribute cannot be found, since there would be no name or id to report.
        /// </summary>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            if (Attribute.GetCustomAttribute(typeof(DeviceManagerPlugin), typeof(PluginAttribute), true) is PluginAttribute attr)
            {
                // The file version of the assembly on disk. It can differ from the "1.0" API
                // version reported from the attribute.
                var assemblyVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                return new AgentPluginInfo()
                {
                    PluginName = attr?.Name,
                    PluginGuid = new Guid(attr?.Id),
                    PluginVersion = assemblyVersion,
                    PluginApiVersion = attr.Version,
                    PluginDescription = attr?.Description,
                    PluginState = PluginCondition.Message,
                    PluginEnabled = true
                };
            }

            throw new InvalidOperationException("Invalid operation - PluginAttribute information could not be found!");
        }

        /// <summary>
        /// Acts only from the created condition, so repeated start calls do nothing. When local
        /// storage is found, the plugin goes straight to running. Otherwise it stays started until
        /// remote storage is found and reports running.
        /// </summary>
        public void OnStartPlugin()
        {
            try
            {
                // if created state then init _currentState to StartedState
                if (PluginCondition is Framework.Common.PluginConditions.CreatedPluginCondition)
                {
                    // Started is set before the lookup, so CheckPluginCondition refuses
                    // registration until secure storage has been resolved.
                    PluginCondition = new Framework.Common.PluginConditions.PluginStartedCondition();
                    // ActiveLoadOnly lookup for a local storage plugin. A null result sends the
                    // plugin down the remote path below.
                    _secureStorage = _Agent.PluginManager.FindPluginByType<ISecureDataStorageAsync>(PluginResolution.ActiveLoadOnly);
                    if (_secureStorage == null)
                    {
                        // The handler is subscribed before the first remote attempt, so a storage
                        // plugin that starts later still triggers a retry.
                        // TryRetrieveRemoteSecureDataStorage returns at once when storage is
                        // already set, so repeated triggers change nothing.
                        _Agent.PluginManager.PluginsStarted += PluginManagerOnPluginsStarted;
                        TryRetrieveRemoteSecureDataStorage();
                    }
                    else
                    {
                        // Local storage needs no condition tracking, so the plugin goes to running
                        // at once.
                        _Log.Info("Local SecureDataStoragePlugin found");
                        PluginCondition = new Framework.Common.PluginConditions.PluginRunningCondition();
                    }
                }
            }
            catch (Exception e)
            {
                // set plugin condition to stopped state on initialization error
                PluginCondition = new Framework.Common.PluginConditions.PluginStoppedCondition();
                // The condition stays stopped after rethrowing. CheckPluginCondition then refuses
                // every later request without raising an event.
                _Log.Error(e, "Exception while starting DeviceManagerPlugin! Plugin is non-functional.");
                throw;
            }
        }

        public void OnStopPlugin()
        {
            // Only the condition changes here; the TPM, the store and the registrations are
            // released in Dispose. GetCurrentSecureStorageCondition ignores later storage updates
            // once the plugin is stopped.
            PluginCondition = new Framework.Common.PluginConditions.PluginStoppedCondition();
        }

        /// <summary>
        /// Event handler for Plugin Manager onPluginsStarted event.
        /// </summary>
        /// <param name="sender">Standard .NET event handler param 1.</param>
        /// <param name="e">Standard .NET event handler param 2.</param>
        private void PluginManagerOnPluginsStarted(object sender, PluginsStartedEventArgs e)
        {
            // Events with no changed plugins are ignored.
            if (e?.ChangedPlugins == null || !e.ChangedPlugins.Any())
            {
                return;
            }

            // A retry happens only when at least one changed plugin implements
            // IPublicSecureDataStorageAsync.
            var usesSecurePublicSecureDataStoragePlugin =
                e.ChangedPlugins.OfType<IPublicSecureDataStorageAsync>();
            if (usesSecurePublicSecureDataStoragePlugin.Any())
            {
                TryRetrieveRemoteSecureDataStorage();
            }
        }

        /// <summary>
        /// Runs whenever the remote storage condition changes. The new condition is fetched on the
        /// thread pool, so the notifying thread does not wait for the plugin lock or the async
        /// call.
        /// </summary>
        private void OnSecureDataStorePluginConditionChange(object sender, EventArgs e)
        {
            Task.Run(async () => { await GetCurrentSecureStorageCondition().ConfigureAwait(false); });
        }

        /// <summary>
        /// Holds the plugin lock, so start-up and the PluginsStarted handler cannot both assign
        /// storage or subscribe the change handler twice. If the lookup returns null,
        /// _secureStorage stays null and the next qualifying PluginsStarted event tries again.
        /// </summary>
        private void TryRetrieveRemoteSecureDataStorage()
        {
            lock (_PluginSyncObject)
            {
                if (_secureStorage != null)
                {
                    return;
                }

                _Log.Info("Looking for remote SecureDataStoragePlugin");
                // PluginResolution.Any widens the search beyond the ActiveLoadOnly lookup used in
                // OnStartPlugin.
                _secureStorage =
                    _Agent.PluginManager.FindPluginByType<IPublicSecureDataStorageAsync>(
                        PluginResolution.Any);

                // The handler is subscribed before the current condition is read, so a change in
                // between is still delivered through the handler.
                if (_secureStorage is IFrameworkPluginConditionNotification secure)
                {
                    secure.PluginConditionChangeHandler += OnSecureDataStorePluginConditionChange;
                    Task.Run(async () => { await GetCurrentSecureStorageCondition().ConfigureAwait(false); });
                }
            }
        }

        /// <summary>
        /// Reads the remote storage condition, then maps it onto this plugin's condition under the
        /// lock. Error, stopped or started become error. Running re-gathers device properties and
        /// becomes running. Any other condition leaves the plugin unchanged.
        /// </summary>
        private async Task GetCurrentSecureStorageCondition()
        {
            var foundPluginCondition =
                await ((_secureStorage as IFrameworkPluginConditionNotification)?.CurrentConditionAsync())
                .ConfigureAwait(true);
            // The lock is taken only after the await because C# does not allow await inside a lock
            // body.
            lock (_PluginSyncObject)
            {
                // A stopped plugin stays stopped, so a late notification cannot bring it back
                // after OnStopPlugin or a failed start.
                if (PluginCondition is Framework.Common.PluginConditions.PluginStoppedCondition)
                {
                    return;
                }

                // For example, storage reporting started puts this plugin in error. Every request
                // then gets a ComponentNotWorkingError response from CheckPluginCondition.
                if (foundPluginCondition is Framework.Common.PluginConditions.PluginErrorCondition ||
                    foundPluginCondition is Framework.Common.PluginConditions.PluginStoppedCondition ||
                    foundPluginCondition is Framework.Common.PluginConditions.PluginStartedCondition)
                {
                    _Log.Info(
                        "SecureDataStoragePlugin is not in a running condition, setting DeviceManagerPlugin to error condition");
                    PluginCondition = new Framework.Common.PluginConditions.PluginErrorCondition();
                }
                else if (foundPluginCondition is Framework.Common.PluginConditions.PluginRunningCondition)
                {
                    // Must re-gather serial number and service tags to update as secure storage became available after start
                    GatherDeviceProperties(null);
                    // The gather above receives a null server, so its failures are only logged as
                    // warnings and raise no registration event.
                    _Log.Info(
                        "SecureDataStoragePlugin is in a running condition, setting DeviceManagerPlugin to running condition");
                    PluginCondition = new Framework.Common.PluginConditions.PluginRunningCondition();
                }
            }
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// Gather information from the System we need to perform the device registration.
        /// </summary>
        internal IDeviceProperties GatherDeviceProperties(string server)
        {
            // Returns the shared instance, not a copy, or null when gathering throws. A non-blank
            // server marks a registration request. Its failures are logged as errors and also
            // raised on RegistrationResponse; otherwise they are only warnings.
            IDeviceProperties retVal = _deviceProperties;
            bool isRegistrationRequest = !string.IsNullOrWhiteSpace(server);

            try
            {
                // gather device properties
                if (string.IsNullOrWhiteSpace(retVal.ServiceTag))
                {
                    // Gather runs only while the service tag is blank. Once a tag exists, every
                    // later call skips straight to RetrieveServiceTag.
                    retVal.Gather();
                }
            }
            catch (Exception e)
            {
                // returns null if can't gather device properties to trigger exception to caller
                retVal = null;

                // A registration request turns the failure into an ExceptionRegistrationResponse,
                // wrapping the original exception in an AggregateException with the message.
                if (isRegistrationRequest)
                {
                    string msg = "Failure gathering device properties: " + e.Message;
                    _Log.Error(e, msg);
                    RaiseRegistrationEvent(new ExceptionRegistrationResponse(server,
                        new AggregateException(msg, e),
                        false));
                }
                else
                {
                    _Log.Warning(e, "Failure gathering device properties: " + e.Message);
                }
            }

            // Runs even after a failed gather, when retVal is null. A false result is reported as
            // MissingServiceTag only for registration requests.
            if (!RetrieveServiceTag(retVal))
            {
                string msg = "Failed to retrieve the service tag";
                if (isRegistrationRequest)
                {
                    _Log.Error(msg);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(server, DeviceManagerError.MissingServiceTag, msg, false));
                }
                else
                {
                    _Log.Warning(msg);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Creates the single TPM device on first use and returns true immediately afterwards. When
        /// the factory returns null, it raises FailedTpmConnection for the server and returns
        /// false.
        /// </summary>
        private bool ConnectToTpm(string server)
        {
            // make sure TPM is connected
            lock (_tpmSyncObject)
            {
                // check if tpm connected
                if (_tpm2Device != null)
                    return true;

                // create new TPM connection
                _tpm2Device = _tpmDeviceFactory.GetTpm2Device();
                // The field stays null after a failure, so the next call asks the factory again.
                if (_tpm2Device == null)
                {
                    string msg = "Failed to connect to the TPM";
                    _Log.Error(msg);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(server, DeviceManagerError.FailedTpmConnection, msg, false));
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Start Device Manager context manager for communication provider and tenant info.
        /// </summary>
        /// <param name="communicationProvider">Communication provider to be used for registration.</param>
        /// <param name="tenantInfo">Tenant information for this context.</param>
        /// <param name="builder">Builder to use for creating device registration class.</param>
        /// <returns>A device manager context.</returns>
        internal IDeviceManagerContext StartContext(ICommunicationProvider communicationProvider, ITenantInfo tenantInfo, IDeviceRegistrationBuilder builder)
        {
            // The device properties and registration are captured inside the lock, and the slow
            // builder also runs under it, so no other caller can find the new context in
            // DeviceManagers before its registration is set.
            IDeviceManagerContext deviceManagerContext;
            IDeviceProperties deviceProperties;
            IDeviceRegistration deviceRegistration;
            // Validation, gathering and Build all run under this lock. CheckPluginCondition,
            // reached through StartContextValidation, takes the same lock again; C# locks are
            // reentrant on one thread, so this does not deadlock.
            lock (_PluginSyncObject)
            {
                // Validates that no existing context already exists and checks plugin condition
                var (context, done) = StartContextValidation(communicationProvider, tenantInfo);
                deviceManagerContext = context;
                // When done is true, the value is either an existing context, returned unchanged,
                // or null because the plugin condition refused the request.
                if (done)
                {
                    return deviceManagerContext;
                }

                // New context, gather device properties
                deviceProperties = GatherDeviceProperties(communicationProvider.ServerInfo.ServerUrl);
                if (string.IsNullOrWhiteSpace(ServiceTag))
                {
                    // if failed to gather device properties, return null...error handling has already been done
                    return null;
                }

                // Good context, create new context manager and add it to the context collection
                DeviceContextManager deviceContextManager = new DeviceContextManager();
                // The context is added before its registration is built. The catch removes it if
                // SetDeviceProperties or Build throws, so a failed build leaves no entry and the
                // next call starts fresh.
                DeviceManagers.Add(deviceManagerContext, deviceContextManager);

                try
                {
                    // set device properties in device context manager
                    SetDeviceProperties(deviceManagerContext, deviceProperties);

                    // Build device registration object and add device registration to context dictionary
                    // This happens inside the lock so the context is never seen without its registration.
                    deviceRegistration = builder.Build(ServiceTag, _secureStorage, _certificateStore, GetDeviceProperties(deviceManagerContext), communicationProvider, _Agent, _Log);
                    // Each registration's responses are forwarded to this plugin's event. The
                    // event is read when a response arrives, so later subscribers get them too;
                    // the sender stays the registration.
                    deviceRegistration.RegistrationResponse += (sender, args) => RegistrationResponse?.Invoke(sender, args);
                    SetDeviceRegistration(deviceManagerContext, deviceRegistration);
                }
                catch
                {
                    DeviceManagers.Remove(deviceManagerContext);
                    throw;
                }
            }

            return deviceManagerContext;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null provider or tenant. Otherwise it returns the new
        /// or existing context id with done false or true, or null with done true when the
        /// condition check fails.
        /// </summary>
        private (IDeviceManagerContext, bool) StartContextValidation(ICommunicationProvider communicationProvider, ITenantInfo tenantInfo)
        {
            if (communicationProvider == null)
            {
                throw new ArgumentNullException(nameof(communicationProvider));
            }

            if (tenantInfo == null)
            {
                throw new ArgumentNullException(nameof(tenantInfo));
            }

            // The id depends only on the server URL and the tenant's key component, not on
            // resource paths or pins. A second call for the same server therefore finds the first
            // context and its registration. A malformed URL throws from new Uri, and
            // UniqueRecordName's result must parse as a Guid.
            var deviceManagerContext = new DeviceManagerContext(new Guid(CommonFunctionality.UniqueRecordName(new Uri(communicationProvider.ServerInfo.ServerUrl), tenantInfo.GetRegistryKeyUUIDComponent())));

            // A linear scan by Equals. The returned id is the newly built object, which equals the
            // stored key.
            foreach (DeviceManagerContext context in DeviceManagers.Keys)
            {
                if (deviceManagerContext.Equals(context))
                {
                    _Log.Debug("A DeviceManager with this context already exists");
                    return (deviceManagerContext, true);
                }
            }

            // Only new contexts are checked here. Existing ones are returned before this point,
            // and the private operation overloads check the condition again before each use.
            if (!CheckPluginCondition(communicationProvider.ServerInfo.ServerUrl))
            {
                // StartContext passes this null on, and the public methods turn it into their
                // empty results.
                return (null, true);
            }
            return (deviceManagerContext, false);
        }

        /// <summary>
        /// Refuses a stopped plugin silently. It refuses error, started, and running without
        /// storage by raising a failure event for the server. Any other condition passes.
        /// </summary>
        private bool CheckPluginCondition(string server)
        {
            // Check plugin state for non-starting handling
            lock (_PluginSyncObject)
            {
                if (PluginCondition is Framework.Common.PluginConditions.PluginStoppedCondition)
                {
                    return false;
                }

                if (PluginCondition is Framework.Common.PluginConditions.PluginErrorCondition)
                {
                    const string msg = "StartContextValidation failed bacause plugin is in error condition!";
                    _Log.Warning(msg);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(server, DeviceManagerError.ComponentNotWorkingError, msg, true));
                    return false;
                }

                // Device registration requires interfaces available in plugin running state
                if (PluginCondition is Framework.Common.PluginConditions.PluginStartedCondition)
                {
                    const string msg = "StartContextValidation failed bacause plugin doea not have a Secure Data Storage interface yet";
                    _Log.Warning(msg);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(server, DeviceManagerError.MissingComponentError, msg, true));
                    return false;
                }

                // A running condition is set only after storage was found, so this check guards
                // the pairing of condition and storage.
                if (_secureStorage == null && PluginCondition is Framework.Common.PluginConditions.PluginRunningCondition)
                {
                    const string msg = "No secure storage while in PluginRunningCondition! This should never happen!";
                    _Log.Error(msg);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(server, DeviceManagerError.MissingComponentError, msg, true));
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Interface API's
        /// <summary>
        /// Finds the context manager, re-checks the condition, and returns an empty string when
        /// refused. The JWT is produced synchronously and wrapped in a completed task.
        /// </summary>
        private Task<string> GetJwt(IDeviceManagerContext context, string server, IWebProxy webProxy = null, TimeSpan? utcOffset = null, IDictionary<string, string> extraClaims = null)
        {
            IDeviceContextManager contextManager = FindDeviceManagerContext(context);

            // first check for validity of device context
            if (!CheckPluginCondition(server))
            {
                return Task.FromResult(string.Empty);
            }

            return Task.FromResult(contextManager.GetDeviceClaimJwt(webProxy, utcOffset, extraClaims));
        }

        /// <summary>
        /// Same flow as the JWT overload above, with an empty byte array when refused.
        /// </summary>
        private Task<byte[]> GetJwtSourceInfo(IDeviceManagerContext context, string server)
        {
            IDeviceContextManager contextManager = FindDeviceManagerContext(context);

            // first check for validity of device context
            if (!CheckPluginCondition(server))
            {
                return Task.FromResult(Array.Empty<byte>());
            }

            return Task.FromResult(contextManager.GetDeviceClaimJwtSourceInfo());
        }
        /// <summary>
        /// The registration must implement IEnhancedDeviceRegistration, or the cast throws
        /// InvalidCastException. Error is returned when the condition refuses.
        /// </summary>
        private Task<ReregisterStatus> Reregister(IDeviceManagerContext context, string server, ITenantInfo tenant, IWebProxy webProxy = null)
        {
            // first check for validity of device context
            if (!CheckPluginCondition(server))
            {
                return Task.FromResult(ReregisterStatus.Error);
            }

            return Task.FromResult(((IEnhancedDeviceRegistration)(FindDeviceManagerContext(context).DeviceRegistration)).RegisterEndpoint(tenant, true, webProxy));
        }

        /// <summary>
        /// Returns (null, null) when refused. Otherwise it returns the signature and certificate
        /// from the registration's out parameters.
        /// </summary>
        private Task<(byte[], byte[])> Sign(byte[] data, IDeviceManagerContext context, string server, IWebProxy webProxy = null)
        {
            // first check for validity of device context
            if (!CheckPluginCondition(server))
            {
                return Task.FromResult<(byte[], byte[])>((null, null));
            }

            ((IEnhancedDeviceRegistration)FindDeviceManagerContext(context).DeviceRegistration).Sign(data, out byte[] signature, out byte[] certificate, webProxy);
            return Task.FromResult((signature, certificate));
        }

        /// <summary>
        /// Returns null when refused, and otherwise the plaintext from the registration.
        /// </summary>
        private Task<byte[]> Decrypt(byte[] ciphertext, IDeviceManagerContext context, string server, IWebProxy webProxy = null)
        {
            // first check for validity of device context
            if (!CheckPluginCondition(server))
            {
                return Task.FromResult((byte[])null);
            }

            ((IEnhancedDeviceRegistration)FindDeviceManagerContext(context).DeviceRegistration).Decrypt(ciphertext, out byte[] plaintext, webProxy);
            return Task.FromResult(plaintext);
        }
        #endregion

        #region IEnhancedDeviceManagerSimple Interface
        /// <summary>
        /// Rejects null, empty or whitespace servers with ArgumentNullException. It pins TLS to the
        /// default roots, uses TLS 1.2 and fixed resource paths, and connects to the TPM before
        /// StartContext. A builder is created on every call, even when StartContext then returns an
        /// existing context and never uses it.
        /// </summary>
        internal IDeviceManagerContext GetDorranixDeviceManagerContext(string server)
        {
            if (string.IsNullOrWhiteSpace(server))
            {
                throw new ArgumentNullException(nameof(server));
            }

            var sslCertificateVerifier = new SslCertVerifier { TrustedRootCerts = DefaultTrustedTlsRootCertificates };

            ServerInfo serverInfo = new ServerInfo()
            {
                ServerUrl = server
            };

            ICommunicationProvider communicationProvider = new DeviceManagerCommunicationProvider(serverInfo, sslCertificateVerifier)
            {
                UseTLS12 = true
            };

            // Fixed paths for the default server. Custom callers supply their own through
            // EnhancedRegistrationResourcePaths.
            var resourcePaths = new EnhancedRegistrationResourcePaths
            {
                Register = "devicesvc/api/v2/register",
                Challenge = "devicesvc/api/v1/challenge"
            };

            // A TPM failure has already been raised as a FailedTpmConnection event, so only null
            // is returned here.
            if (!ConnectToTpm(server))
            {
                return null;
            }

            return StartContext(communicationProvider, _dorranixTenantInfo, _deviceRegistrationBuilderFactory.Create(server, resourcePaths, _tpm2Device));
        }

        /// <summary>
        /// Carries the failures from RaiseRegistrationEvent and the responses forwarded from every
        /// registration.
        /// </summary>
        public event EventHandler<ResponseEventArgs> RegistrationResponse;

        /// <summary>
        /// Chains to the full overload with no proxy and no UTC offset.
        /// </summary>
        public Task<string> GetJwt(string server, IDictionary<string, string> extraClaims = null)
        {
            return GetJwt(server, (IWebProxy)null, default, extraClaims);
        }

        /// <summary>
        /// Chains to the full overload with no UTC offset.
        /// </summary>
        public Task<string> GetJwt(string server, IWebProxy webProxy, IDictionary<string, string> extraClaims = null)
        {
            return GetJwt(server, webProxy, default, extraClaims);
        }

        /// <summary>
        /// An empty string means the context could not be obtained, whether from a TPM failure, a
        /// refused condition or a failed gather.
        /// </summary>
        public async Task<string> GetJwt(string server, IWebProxy webProxy, TimeSpan? utcOffset, IDictionary<string, string> extraClaims = null)
        {
            var context = GetDorranixDeviceManagerContext(server);
            if (context == null)
            {
                return Task.FromResult(string.Empty).Result; //  IDeviceManager API still requires this to be Task<string>> 
            }
            // ConfigureAwait(true) resumes on the captured context, if there is one.
            return await GetJwt(context, server, webProxy, utcOffset, extraClaims).ConfigureAwait(true);
        }

        /// <summary>
        /// Returns an empty array when no context could be obtained.
        /// </summary>
        public async Task<byte[]> GetJwtSourceInfo(string server)
        {
            var context = GetDorranixDeviceManagerContext(server);
            if (context == null)
            {
                return Task.FromResult(Array.Empty<byte>()).Result; //  IDeviceManager API still requires this to be Task<byte[]>> 
            }
            return await GetJwtSourceInfo(context, server).ConfigureAwait(true);

        }

        /// <summary>
        /// Chains with no proxy.
        /// </summary>
        public Task<ReregisterStatus> Reregister(string server)
        {
            return Reregister(server, null);
        }

        /// <summary>
        /// Reregisters under the fixed tenant. Error is returned when no context could be obtained.
        /// </summary>
        public async Task<ReregisterStatus> Reregister(string server, IWebProxy webProxy)
        {
            var context = GetDorranixDeviceManagerContext(server);
            if (context == null)
            {
                return Task.FromResult(ReregisterStatus.Error).Result; //  IDeviceManager API still requires this to be Task<ReregisterStatus>> 
            }
            return await Reregister(context, server, _dorranixTenantInfo, webProxy).ConfigureAwait(true);
        }

        /// <summary>
        /// Chains with no proxy.
        /// </summary>
        public Task<(byte[], byte[])> Sign(byte[] data, string server)
        {
            return Sign(data, server, null);
        }

        /// <summary>
        /// Returns (null, null) when no context could be obtained.
        /// </summary>
        public async Task<(byte[], byte[])> Sign(byte[] data, string server, IWebProxy webProxy)
        {
            var context = GetDorranixDeviceManagerContext(server);
            if (context == null)
            {
                return Task.FromResult<(byte[], byte[])>((null, null)).Result; //  IDeviceManager API still requires this to be Task<(byte[], byte[])>> 
            }
            return await Sign(data, context, server, webProxy).ConfigureAwait(true);
        }

        /// <summary>
        /// Chains with no proxy.
        /// </summary>
        public Task<byte[]> Decrypt(byte[] ciphertext, string server)
        {
            return Decrypt(ciphertext, server, null);
        }

        /// <summary>
        /// Returns null when no context could be obtained.
        /// </summary>
        public async Task<byte[]> Decrypt(byte[] ciphertext, string server, IWebProxy webProxy)
        {
            var context = GetDorranixDeviceManagerContext(server);
            if (context == null)
            {
                return Task.FromResult((byte[])null).Result; //  IDeviceManager API still requires this to be Task<byte[]>> 
            }
            return await Decrypt(ciphertext, context, server, webProxy).ConfigureAwait(true);
        }

        /// <summary>
        /// The tenant id comes from the context's registration; an empty string is returned when
        /// there is no context.
        /// </summary>
        public async Task<string> GetTenantId(string server)
        {
            var context = GetDorranixDeviceManagerContext(server);
            if (context == null)
            {
                return Task.FromResult(string.Empty).Result; //  IDeviceManager API still requires this to be Task<string>> 
            }
            return await Task.FromResult(FindDeviceManagerContext(context).DeviceRegistration.TenantID).ConfigureAwait(true);
        }
        #endregion

        #region IEnhancedDeviceManagerCustom Interface
        /// <summary>
        /// Create a device manager context for custom communications provider communication.
        /// </summary>
        /// <param name="server">Resource server name for device registration REST calls.</param>
        /// <param name="resourcePaths">Class to specify custom paths for device registration REST calls.</param>
        /// <param name="certPinList">List of SHA256 hashes in hex format of the server's root certificate Subject Public Key Info (SPKI) used to pin server certificates to this root.</param>
        /// <returns>A device manager context or null if the TPM connection or context creation fails.</returns>
        private IDeviceManagerContext GetCustomDeviceManagerContext(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList)
        {
            // Same blank-server rule as the default path, checked before new Uri can throw on a
            // bad server.
            if (string.IsNullOrWhiteSpace(server))
            {
                throw new ArgumentNullException(nameof(server));
            }

            // The host part is what the leaf SAN constraint checks the server certificate against.
            var hostUri = new Uri(server);
            SslCertVerifier sslCertificateVerifier;

            // if pinned cert list is not empty then construct a constrained verifier
            if (certPinList != null && certPinList.Count > 0)
            {
                // A non-empty pin list replaces the default roots entirely for this call.
                SubjectPublicKeyInfoHashes rootCerts = new SubjectPublicKeyInfoHashes();
                rootCerts.Add(certPinList);

                // RequireAllCerts false on the root constraint, combined with the leaf SAN check
                // for the host, both wrapped in one AllCertConstraint.
                var constraints = new List<IConstraints>
                {
                    new RootCertConstraints(rootCerts) { RequireAllCerts = false },
                    new LeafSANCertConstraint(hostUri.Host, _Log)
                };

                sslCertificateVerifier = new SslCertVerifier
                {
                    TrustedRootCerts = rootCerts,
                    Constraints = new AllCertConstraint(constraints)
                };
            }
            else
            {
                // if not using specific pinned certificates then use the cert verifier default
                sslCertificateVerifier = new SslCertVerifier { TrustedRootCerts = DefaultTrustedTlsRootCertificates };
            }

            // Uses TLS 1.2, matching the default path.
            ICommunicationProvider communicationProvider = new DeviceManagerCommunicationProvider(new ServerInfo() { ServerUrl = server }, sslCertificateVerifier)
            {
                UseTLS12 = true,
            };
            // Built from the same constant as the default path's tenant, so contexts for the same
            // server URL get the same id on either path. Later calls with other paths or pins
            // reuse the first context.
            var tenantInfo = new DeviceManagerTenantInfo(_dorranixTenant);

            // A TPM failure has already been raised as an event.
            if (!ConnectToTpm(server))
            {
                return null;
            }

            return StartContext(communicationProvider, tenantInfo, _deviceRegistrationBuilderFactory.Create(server, resourcePaths, _tpm2Device));
        }

        #region IEnhancedDeviceManagerCustom

        #region JWT APIs
        /// <inheritdoc/>
        public Task<string> GetJwt(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IDictionary<string, string> extraClaims = null)
        {
            // Chains to the full overload with no proxy and no UTC offset.
            return GetJwt(server, resourcePaths, certPinList, null, default, extraClaims);
        }

        /// <inheritdoc/>
        public Task<string> GetJwt(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IWebProxy webProxy, IDictionary<string, string> extraClaims = null)
        {
            // Chains to the full overload with no UTC offset.
            return GetJwt(server, resourcePaths, certPinList, webProxy, default, extraClaims);
        }

        /// <inheritdoc/>
        public async Task<string> GetJwt(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IWebProxy webProxy, TimeSpan? utcOffset, IDictionary<string, string> extraClaims = null)
        {
            // An empty string is returned when the TPM connection, condition check or gather
            // fails.
            var context = GetCustomDeviceManagerContext(server, resourcePaths, certPinList);
            if (context == null)
            {
                return Task.FromResult(string.Empty).Result; //  IDeviceManager API still requires this to be Task<string>> 
            }
            return await GetJwt(context, server, webProxy, utcOffset, extraClaims).ConfigureAwait(true);
        }
        #endregion

        #region Reregistration APIs
        /// <inheritdoc/>
        public Task<ReregisterStatus> Reregister(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList)
        {
            // Chains with no proxy.
            return Reregister(server, resourcePaths, certPinList, null);
        }

        /// <inheritdoc/>
        public async Task<ReregisterStatus> Reregister(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IWebProxy webProxy)
        {
            // Reregistration uses the fixed tenant info, as on the default path.
            var context = GetCustomDeviceManagerContext(server, resourcePaths, certPinList);
            if (context == null)
            {
                return Task.FromResult(ReregisterStatus.Error).Result; //  IDeviceManager API still requires this to be Task<ReregisterStatus>> 
            }
            return await Reregister(context, server, _dorranixTenantInfo, webProxy).ConfigureAwait(true);
        }
        #endregion

        #region IEnhancedSigner Interface
        /// <inheritdoc/>
        public Task<(byte[], byte[])> Sign(byte[] data, string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList)
        {
            // Chains with no proxy.
            return Sign(data, server, resourcePaths, certPinList, null);
        }

        /// <inheritdoc/>
        public async Task<(byte[], byte[])> Sign(byte[] data, string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IWebProxy webProxy)
        {
            // Returns (null, null) when no context could be obtained.
            var context = GetCustomDeviceManagerContext(server, resourcePaths, certPinList);
            if (context == null)
            {
                return Task.FromResult<(byte[], byte[])>((null, null)).Result; //  IDeviceManager API still requires this to be Task<(byte[], byte[])>> 
            }
            return await Sign(data, context, server, webProxy).ConfigureAwait(true);
        }
        #endregion

        #region IEnhancedDecrypter Interface
        /// <inheritdoc/>
        public Task<byte[]> Decrypt(byte[] ciphertext, string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList)
        {
            // Chains with no proxy.
            return Decrypt(ciphertext, server, resourcePaths, certPinList, null);
        }

        /// <inheritdoc/>
        public async Task<byte[]> Decrypt(byte[] ciphertext, string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IWebProxy webProxy)
        {
            // Returns null when no context could be obtained.
            var context = GetCustomDeviceManagerContext(server, resourcePaths, certPinList);
            if (context == null)
            {
                return Task.FromResult((byte[])null).Result; //  IDeviceManager API still requires this to be Task<byte[]> 
            }
            return await Decrypt(ciphertext, context, server, webProxy).ConfigureAwait(true);
        }
        #endregion

        #region Device Context APIs
        /// <inheritdoc/>
        public Task<string> GetAgentId(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList)
        {
            // As in GetTenantId, a failed TPM connection or refused context yields an empty id.
            var context = GetCustomDeviceManagerContext(server, resourcePaths, certPinList);
            // Unlike the operation overloads, the id is read without a further condition check.
            if (context == null)
            {
                return Task.FromResult(string.Empty);
            }
            // AgentID is converted to its string form for the caller.
            return Task.FromResult(FindDeviceManagerContext(context).DeviceRegistration.AgentID.ToString());
        }

        /// <inheritdoc/>
        public async Task<string> GetTenantId(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList)
        {
            // Returns an empty string when there is no context; otherwise the registration's
            // tenant id.
            var context = GetCustomDeviceManagerContext(server, resourcePaths, certPinList);
            if (context == null)
            {
                return Task.FromResult(string.Empty).Result; //  IDeviceManager API still requires this to be Task<string>> 
            }
            return await Task.FromResult(FindDeviceManagerContext(context).DeviceRegistration.TenantID).ConfigureAwait(true);
        }

        /// <inheritdoc/>
        public Task<System.Collections.Generic.IEnumerable<string>> GetTenantCertChain(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList)
        {
            // Returns an empty sequence rather than null when there is no context.
            var context = GetCustomDeviceManagerContext(server, resourcePaths, certPinList);
            if (context == null)
            {
                return Task.FromResult(Enumerable.Empty<string>());
            }
            return Task.FromResult(FindDeviceManagerContext(context).DeviceRegistration.GetTenantCertificate());
        }

        /// <inheritdoc/>
        public Task<DeviceValidations> GetDeviceValidationFlags(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList)
        {
            // The default DeviceValidations value stands for "no context".
            var context = GetCustomDeviceManagerContext(server, resourcePaths, certPinList);
            if (context == null)
            {
                return Task.FromResult<DeviceValidations>(default);
            }
            return Task.FromResult(FindDeviceManagerContext(context).DeviceRegistration.DeviceValidations);
        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Read the EK RSA cert from the TPM.
        /// </summary>
        /// <returns>The EK RSA certificate.</returns>
        public Task<System.Security.Cryptography.X509Certificates.X509Certificate2> GetEkRsaCert()
        {
            // A context for this fixed server must exist or be created, which needs the TPM and a
            // passing condition check, before the EK certificate can be read through its
            // registration.
            var context = GetDorranixDeviceManagerContext("https://devicesvcs-preprod.example");
            if (context == null)
            {
                return Task.FromResult<System.Security.Cryptography.X509Certificates.X509Certificate2>(null);
            }
            // The registration must implement IEnhancedDeviceRegistration, or the cast throws.
            return Task.FromResult(((IEnhancedDeviceRegistration)FindDeviceManagerContext(context).DeviceRegistration).GetEkRsaCert());
        }
        #endregion

        #region Context Helper Methods
        /// <summary>
        /// Never throws, because it is called from failure paths in gathering, TPM connection and
        /// condition checks. Exceptions from handlers are logged instead.
        /// </summary>
        private void RaiseRegistrationEvent(IRegistrationResponse registrationResponse)
        {
            try
            {
                // The delegate is copied first, so an unsubscribe between the null check and the
                // invoke cannot null it.
                var eh = RegistrationResponse;

                // caller can be interested or not...
                if (eh == null)
                {
                    _Log.Warning("RaiseRegistrationEvent - No one listening on other end of event");
                    return;
                }

                var obj = new ResponseEventArgs()
                {
                    Response = registrationResponse
                };

                eh(this, obj);
            }
            catch (Exception e)
            {
                _Log.Error(e, "RaiseRegistrationEvent - Exception raising event");
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// disposedValue makes the cleanup run once. It stops the plugin if needed and releases the
        /// TPM device and the certificate store. It then disposes each registration that is an
        /// EnhancedDeviceRegistration; the DeviceManagers entries themselves are not removed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(disposing && !disposedValue)
            {
                disposedValue = true;
                if(PluginCondition is not Framework.Common.PluginConditions.PluginStoppedCondition)
                {
                    //stop plugin in case it has not been stopped
                    OnStopPlugin();
                }
                _tpm2Device?.Dispose();
                _tpm2Device = null;

                ((IDisposable)_certificateStore)?.Dispose();
                _certificateStore = null;

                // The lock stops StartContext from adding entries mid-loop, which would make the
                // enumeration throw InvalidOperationException.
                lock (_PluginSyncObject)
                {
                    foreach (var item in DeviceManagers)
                    {
                        if (item.Value?.DeviceRegistration != null)
                        {
                            if (item.Value.DeviceRegistration is EnhancedDeviceRegistration registration)
                            {
                                registration.Dispose();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Set only inside Dispose(true).
        /// </summary>
        bool disposedValue;
        public void Dispose()
        {
            // The usual dispose pattern, with a finalizer suppression after the managed cleanup.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
