/*
 * Builds update, download, BIOS, ring, heartbeat and compliance telemetry events and delivers each
 * along two paths. Once any precondition passes, each Send method first hands the event to
 * SendTelemetryEvent, which converts it to a DTPTelemetryEvents and pushes it through the service
 * state monitor without looking at consent. Then, where consent allows, it calls Initialize, which
 * lazily writes app settings, assembles the onboarding and configuration objects and creates the
 * provider, and passes the same event object to that provider. Initialize swallows its failures
 * and leaves the instance uninitialized, so a later Send tries again; Dispose releases the
 * provider.
 */
using System;
using System.IO;
using System.Configuration;
using System.Linq;
using System.Diagnostics;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Torritix.Obviria.UpdateTelemetry.Telemetry;
using Torritix.Obviria.Configuration;
using Torritix.Obviria.Logger;
using Torritix.Obviria.ServiceShell.Configuration;
using Torritix.Obviria.FrameworkCore.Storage;
using Torritix.Obviria.FrameworkCore.Serialization;

namespace Torritix.Obviria.UpdateTelemetry.Platinum
{
    public class PlatinumEventing : IDisposable
    {
        private readonly string _applicationName;
        private readonly string _applicationVersion;
        private readonly int _timeout;
        private readonly IWebProxy _proxy;
        /// <summary>
        /// Null until Initialize succeeds; after that the same provider instance serves every later
        /// Send.
        /// </summary>
        private ITelemetryProvider _telemetryProvider;
        /// <summary>
        /// Gates the provider path of the update, download, BIOS and ring events, and is one of two
        /// consent sources for the BKC data; the monitor path never reads it.
        /// </summary>
        private readonly bool _userConsent;
        /// <summary>
        /// Folder created during initialization and written to the PlatinumFolderPath app setting.
        /// </summary>
        private readonly string _telemetryPath;
        /// <summary>
        /// Set only once the provider has been built; while true, Initialize returns at once.
        /// </summary>
        private bool _isInitialized;
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(LogManager));

        private static readonly ServiceStateMonitor _monitor = StateMonitorFactory.GetInstance();
        /// <summary>
        /// Becomes OnboardingConfig.SecurityApiUrl, which PlatinumConfiguration exposes as
        /// WebSvcEndPoint.
        /// </summary>
        public const string ConnectionUrl = "https://tm-sdk.platinumai.net";
        /// <summary>
        /// After one successful call, every later call is a no-op. A failed call leaves
        /// _isInitialized false, so each later Send with consent runs the whole sequence again,
        /// including the config file writes.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialized)
            {
                return; // Skipped as already initialized
            }

            try
            {
                _Logger.Info("Eventing: Initialization started");       
                // This assignment is process-wide: it switches every ServicePointManager-based
                // connection in the process to TLS 1.2 alone, not only the telemetry traffic.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                // Creates the holding folder and writes two app settings before the provider is
                // built; errors are caught inside, so this step never aborts initialization.
                ConfigureTelemetryApplicationSettings();

                Guid guid1 = new Guid(new byte[] {
                                            0x00,0x00,0x00,0x00,
                                            0x00,0x00,
                                            0x00,0x00,
                                            0x00,
                                            0x00,0x00,0x00,0x00,0x00,0x00,0x00
                                  });
                Guid guid2 = new Guid(new byte[] {
                                            0x00,0x00,0x00,0x00,
                                            0x00,0x00,
                                            0x00,0x00,
                                            0x00,
                                            0x00,0x00,0x00,0x00,0x00,0x00,0x00
                                  });
                // Guid.ToString gives the hyphenated 32-hex-digit form, and ToUpperInvariant
                // capitalizes its letters whatever the current culture is.
                var apiKey = guid1.ToString().ToUpperInvariant();
                var securityKey = guid2.ToString().ToUpperInvariant();

                // FileSizeLimitInBytes, RetainedFileCountLimit and FolderPath keep their defaults
                // here (0, 0 and null).
                OnboardingConfig oc = new OnboardingConfig
                {
                    ApiKey = apiKey,
                    Secret = securityKey,
                    SecurityApiUrl = ConnectionUrl,
                };
                // Taken from the hosting service executable rather than from the version passed to
                // the constructor; it is empty when the lookup fails.
                var applicationVersion = GetServiceVersion();

                // The constructor copies key, secret and URL from oc; the initializer then fills
                // the settable proxy, timeout and version.
                PlatinumConfiguration pc = new PlatinumConfiguration(oc)
                {
                    UserProxy = _proxy,
                    Timeout = _timeout,
                    ApplicationVersion = applicationVersion,
                };

                _telemetryProvider = new PlatinumProvider(pc);
                // Set only after the provider constructor returns, so a throwing constructor
                // leaves the instance uninitialized.
                _isInitialized = true;
                _Logger.Info("Eventing: Initialization completed");
            }
            catch (Exception ex)
            {
                // Logged at Info level and swallowed; callers see the failure only through
                // _isInitialized staying false.
                _Logger.Info("Eventing: Initialization failed", ex);
                _telemetryProvider?.Dispose();
                _isInitialized = false;
            }
        }

        /// <summary>
        /// Looks up the Windows service whose ProcessId matches this process with a WMI
        /// Win32_Service query, cleans its PathName and returns the FileVersion of that file.
        /// Returns an empty string when no service matches (for example when the process is not
        /// running as a service), when the cleaned path is blank, or when any step throws, in which
        /// case the error is written to Trace.
        /// </summary>
        private static string GetServiceVersion()
        {
            try
            {
                int currentPID = Process.GetCurrentProcess().Id;
                System.Management.ManagementObjectSearcher query = new System.Management.ManagementObjectSearcher(string.Format("SELECT * FROM Win32_Service WHERE ProcessId = {0}", currentPID));
                // Only the first result is used: it either returns its version or breaks out when
                // the cleaned path is blank.
                foreach (System.Management.ManagementObject process in query.Get())
                {
                    // A null PathName makes ToString throw here, and the catch below turns that
                    // into an empty result.
                    var exe = RemoveInvalidPathCharacters(process["PathName"].ToString());
                    if (String.IsNullOrWhiteSpace(exe))
                    {
                        break;
                    }
                    return FileVersionInfo.GetVersionInfo(exe).FileVersion;
                }
            }
            catch (Exception ex)
            {
                 Trace.WriteLine("Unable to query Win32_Service");
                 Trace.WriteLine(ex.Message);
            }
            return string.Empty;
        }
        /// <summary>
        /// Keeps every character that does not appear in Path.GetInvalidPathChars, in its original
        /// order. For example, an embedded control character such as a tab is dropped and all other
        /// characters stay; an empty input gives an empty string.
        /// </summary>
        private static string RemoveInvalidPathCharacters(string path)
        {
            StringBuilder sb = new StringBuilder();
            char[] invalidChars = Path.GetInvalidPathChars();
            foreach (char c in path)
            {
                if (!invalidChars.Contains(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Returns true only when the folder was created by this call. It returns false both when
        /// the folder already existed and when creation threw, so the result cannot tell success
        /// from failure; the caller ignores it. A null or empty _telemetryPath makes Exists return
        /// false and CreateDirectory throw, which the catch turns into false.
        /// </summary>
        private bool CreateTelemetryHoldingDirectory()
        {
            try
            {
                if (!System.IO.Directory.Exists(this._telemetryPath))
                {
                    System.IO.Directory.CreateDirectory(this._telemetryPath);
                    Trace.WriteLine($"Created directory {this._telemetryPath}");
                    return true;
                }
            }
            catch
            {
                Trace.WriteLine($"Unable to create directory {this._telemetryPath}");
            }

            return false;
        }
        /// <summary>
        /// Errors from writing the app settings are traced and not rethrown, so initialization
        /// carries on even when the config file cannot be saved.
        /// </summary>
        private void ConfigureTelemetryApplicationSettings()
        {
            try
            {
                CreateTelemetryHoldingDirectory();

                // PlatinumFolderPath receives the telemetry folder and DelayedStartInSeconds is
                // set to 1, both in the running executable's config file.
                SetAppSettingsKeyValue("PlatinumFolderPath", this._telemetryPath);
                SetAppSettingsKeyValue("DelayedStartInSeconds", "1");
                
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                Trace.WriteLine(ex.StackTrace);
            }

        }
        
        /// <summary>
        /// Adds or updates one appSettings entry in the running executable's .config file: it
        /// overwrites the value when the key exists and adds the key otherwise. It then saves only
        /// the modified sections and refreshes the cached section, so later
        /// ConfigurationManager.AppSettings reads see the new value. Each call opens and saves the
        /// file again, and any open or save error propagates to the caller.
        /// </summary>
        private void SetAppSettingsKeyValue(string key, string value)
        {
            var configcurrentEnvironment = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            // The key must be checked first because Settings[key] returns null for a missing key,
            // and setting Value on it would throw.
            if (configcurrentEnvironment.AppSettings.Settings.AllKeys.Contains(key))
            {
                configcurrentEnvironment.AppSettings.Settings[key].Value = value;
            }
            else
            {
                configcurrentEnvironment.AppSettings.Settings.Add(new KeyValueConfigurationElement(key, value));
            }

            // Save the changes in App.config file.
            configcurrentEnvironment.Save(ConfigurationSaveMode.Modified);

            // Force a reload of a changed section.
            ConfigurationManager.RefreshSection("appSettings");
        }
        

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatinumEventing"/> class.
        /// </summary>
        /// <param name="applicationName">The application name.</param>
        /// <param name="applicationVersion">The application version.</param>
        /// <param name="telemetryPath">The telemetry path.</param>
        /// <param name="proxy">The proxy.</param>
        /// <param name="userConsent">if set to <c>true</c> [user consent].</param>
        /// <param name="timeout">The timeout.</param>
        public PlatinumEventing(string applicationName, string applicationVersion, string telemetryPath, IWebProxy proxy = null, bool userConsent = false, int timeout = 60)
        {
            // Only stores the arguments; nothing is created and nothing is contacted until the
            // first Send calls Initialize. The name and version are stamped into every event,
            // while timeout and proxy are passed to PlatinumConfiguration.
            this._applicationName = applicationName;
            this._applicationVersion = applicationVersion;
            this._telemetryPath = telemetryPath;
            this._userConsent = userConsent;
            this._timeout = timeout;
            this._proxy = proxy;
        }

        /// <summary>
        /// Sends the update started event.
        /// </summary>
        /// <param name="componentId">The component identifier.</param>
        /// <param name="componentType">Type of the component.</param>
        /// <param name="releaseId">The release identifier.</param>
        /// <param name="installedVersion">The installed version.</param>
        /// <param name="customCatalog">The Catalog.</param>
        /// <param name="systemID">The systemID.</param>
        /// <param name="ringEnabled">The RingEnabled.</param>
        public void SendUpdateStartedEvent(string componentId, string componentType, string releaseId, string installedVersion, string customCatalog, string systemID,string ringEnabled)
        {
            // Arguments are copied into the event as given, with no null or format checks.
            var evt = new UpdateStarted()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion,
                ComponentId = componentId,
                ComponentType = componentType,
                InstalledVersion = installedVersion,
                ReleaseId = releaseId,
                CustomCatalog = customCatalog,
                SystemID = systemID,
                RingEnabled = ringEnabled,
            };

            // fire and forget
            SendTelemetryEvent(evt);

            // The monitor copy has already been sent by now; consent gates only the provider path.
            if (!_userConsent)
            {
                return;
            }

            // Runs the full initialization on each consented call until one succeeds, and is a
            // no-op afterwards.
            this.Initialize();
            if (!this._isInitialized || this._telemetryProvider == null)
            {
                return;
            }

            // The same event object already used for the monitor path is passed to the provider.
            this._telemetryProvider.Send(evt);
        }

        /// <summary>
        /// Sends the update completed event.
        /// </summary>
        /// <param name="componentId">The component identifier.</param>
        /// <param name="componentType">Type of the component.</param>
        /// <param name="releaseId">The release identifier.</param>
        /// <param name="installedVersion">The installed version.</param>
        /// <param name="returnCode">The return code.</param>
        /// <param name="customCatalog">The Catalog.</param>
        /// <param name="systemID">The systemID.</param>
        /// <param name="ringEnabled">The RingEnabled.</param>
        /// <param name="executionArguments">The execution arguments.</param>
        /// <param name="cyclesCompleted">The cycles completed.</param>
        /// <param name="attemptsCompleted">The attempts completed.</param>
        /// <param name="customData">The custom data.</param>
        public void SendUpdateCompletedEvent(string componentId, string componentType, string releaseId, string installedVersion, string returnCode,string customCatalog, string systemID, string ringEnabled, string executionArguments = "N/A", string cyclesCompleted = "N/A", string attemptsCompleted = "N/A", string customData = "N/A")
        {
            // Optional arguments default to the literal text N/A. cyclesCompleted is stored in
            // Attempt and attemptsCompleted in Session.
            var evt = new UpdateCompleted()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion,
                ComponentId = componentId,
                ComponentType = componentType,
                CustomReturnData = customData,
                ExecutionReturnCode = returnCode,
                InstalledVersion = installedVersion,
                ReleaseId = releaseId,
                ArgList = executionArguments,
                CustomCatalog = customCatalog,
                SystemID = systemID,
                RingEnabled = ringEnabled,
                Attempt = cyclesCompleted,
                Session = attemptsCompleted,

            };

            // fire and forget
            SendTelemetryEvent(evt);
            // Same gating as the other update events: the monitor send above always happens, and
            // the provider send needs consent and a successful Initialize.
            if (!this._userConsent)
            {
                return;
            }
            this.Initialize();
            if (!this._isInitialized || this._telemetryProvider == null)
            {
                return;
            }

            this._telemetryProvider.Send(evt);
        }
        /// <summary>
        /// Sends the update failed event.
        /// </summary>
        /// <param name="componentId">The component identifier.</param>
        /// <param name="componentType">Type of the component.</param>
        /// <param name="releaseId">The release identifier.</param>
        /// <param name="installedVersion">The installed version.</param>
        /// <param name="returnCode">The return code.</param>
        /// <param name="customCatalog">The Catalog.</param>
        /// <param name="systemID">The systemID.</param>
        /// <param name="ringEnabled">The RingEnabled.</param>
        /// <param name="customData">The custom data.</param>
        public void SendUpdateFailedEvent(string componentId, string componentType, string releaseId, string installedVersion, string returnCode,string customCatalog, string systemID, string ringEnabled, string customData = "N/A")
        {
            // Same two-path flow as UpdateCompleted, but this event carries no ArgList, Attempt or
            // Session; customData defaults to N/A.
            var evt = new UpdateFailed()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion,
                ComponentId = componentId,
                ComponentType = componentType,
                CustomReturnData = customData,
                ExecutionReturnCode = returnCode,
                InstalledVersion = installedVersion,
                ReleaseId = releaseId,
                CustomCatalog = customCatalog,
                SystemID = systemID,
                RingEnabled = ringEnabled,
            };

            // fire and forget
            SendTelemetryEvent(evt);
            // Without consent, only the monitor copy is sent.
            if (!this._userConsent)
            {
                return;
            }
            this.Initialize();
            if (!this._isInitialized || this._telemetryProvider == null)
            {
                return;
            }

            this._telemetryProvider.Send(evt);
        }

        /// <summary>
        /// Sends the download started event.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="releaseId">The release identifier.</param>
        public void SendDownloadStartedEvent(string url, string fileName, string releaseId)
        {
            // All five fields are passed through unchanged; the URL and file name reach the
            // monitor payload whether or not consent was given.
            var evt = new DownloadStarted()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion,
                FileName = fileName,
                ReleaseId = releaseId,
                Url = url
            };
            
            // fire and forget
            SendTelemetryEvent(evt);
            // The provider send is skipped when consent is absent.
            if (!this._userConsent)
            {
                return;
            }
            this.Initialize();
            if (!this._isInitialized || this._telemetryProvider == null)
            {
                return;
            }

            this._telemetryProvider.Send(evt);
        }

        /// <summary>
        /// Sends the download failed event.
        /// </summary>
        /// <param name="failureCode">The failure code.</param>
        /// <param name="fileHash">The file hash.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <param name="releaseId">The release identifier.</param>
        /// <param name="url">The URL.</param>
        public void SendDownloadFailedEvent(string failureCode, string fileHash, string fileName, string fileSize, string releaseId, string url)
        {
            // fileSize and failureCode are plain text and are stored as given, with no parsing.
            var evt = new DownloadFailed()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion,
                FailureCode = failureCode,
                FileHash = fileHash,
                FileName = fileName,
                FileSize = fileSize,
                ReleaseId = releaseId,
                Url = url
            };

            // fire and forget
            SendTelemetryEvent(evt);
            // As with the other download events, consent gates only the provider send.
            if (!this._userConsent)
            {
                return;
            }
            this.Initialize();
            if (!this._isInitialized || this._telemetryProvider == null)
            {
                return;
            }

            this._telemetryProvider.Send(evt);
        }

        /// <summary>
        /// Sends the download completed event.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileHash">The file hash.</param>
        /// <param name="releaseId">The release identifier.</param>
        /// <param name="url">The URL.</param>
        public void SendDownloadCompletedEvent(string fileName, string fileHash, string releaseId, string url)
        {
            // Carries the file hash together with name, release and URL; the provider path needs
            // consent.
            var evt = new DownloadCompleted()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion,
                FileHash = fileHash,
                FileName = fileName,
                ReleaseId = releaseId,
                Url = url
            };

            // fire and forget
            SendTelemetryEvent(evt);
            // Without consent, the event still goes out on the monitor path above.
            if (!this._userConsent)
            {
                return;
            }
            this.Initialize();
            if (!this._isInitialized || this._telemetryProvider == null)
            {
                return;
            }

            this._telemetryProvider.Send(evt);
        }

        /// <summary>
        /// Sends the bios updated event.
        /// </summary>
        /// <param name="installedVersion">The installed version.</param>
        /// <param name="releaseId">The release identifier.</param>
        /// <param name="executionArguments">The execution arguments.</param>
        /// <param name="systemID">The system ID.</param>
        /// <param name="cyclesCompleted">The cycles completed.</param>
        /// <param name="attemptsCompleted">The attempts completed.</param>
        public void SendBiosUpdatedEvent(string installedVersion, string releaseId, string executionArguments, string systemID, string cyclesCompleted = "N/A", string attemptsCompleted = "N/A")
        {
            // cyclesCompleted goes into Attempt and attemptsCompleted into Session, both
            // defaulting to N/A.
            var evt = new BiosUpdated()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion,
                InstalledVersion = installedVersion,
                ReleaseId = releaseId,
                ArgList = executionArguments,
                SystemID = systemID,
                Attempt = cyclesCompleted,
                Session = attemptsCompleted
            };

            // fire and forget
            SendTelemetryEvent(evt);
            // Consent gates the provider send only.
            if (!this._userConsent)
            {
                return;
            }
            this.Initialize();
            if (!this._isInitialized || this._telemetryProvider == null)
            {
                return;
            }

            this._telemetryProvider.Send(evt);
        }

        /// <summary>
        /// Sends the ring identifier assigned event.
        /// </summary>
        /// <param name="ringId">The ring identifier.</param>
        public void SendRingIdAssignedEvent(string ringId)
        {
            // The smallest event here: just app name, app version and the ring id.
            var evt = new RingIdAssigned()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion,
                RingId = ringId
            };

            // fire and forget
            SendTelemetryEvent(evt);
            // Without consent, only the monitor copy is sent.
            if (!this._userConsent)
            {
                return;
            }
            this.Initialize();
            if (!this._isInitialized || this._telemetryProvider == null)
            {
                return;
            }

            this._telemetryProvider.Send(evt);
        }

        /// <summary>
        /// Sends the application heartbeat.
        /// </summary>
        public void SendApplicationHeartbeat()
        {
            // The app name and version are the only data.
            var evt = new ApplicationHeartbeat()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion
            };

            // fire and forget
            SendTelemetryEvent(evt);
            
            // No consent check comes before this call, so the heartbeat goes to the provider
            // whenever initialization succeeds.
            this.Initialize();
            if (!this._isInitialized || this._telemetryProvider == null)
            {
                return;
            }

            this._telemetryProvider.Send(evt);
        }

        /// <summary>
        /// Sends the BKC Data.
        /// </summary>
        public void SendBKCData()
        {
            // When configuration reports that the system is not compliant, nothing is sent on
            // either path.
            if (!ServiceCfg.BestKnownCfg.BkcCompliant)
            {
                _Logger.Info($"BkcCompliant:{ServiceCfg.BestKnownCfg.BkcCompliant}. System is not BKC compliant.");
                return;
            }

            // The penetration rate and, below, the list of not-installed updates (JSON text) are
            // read from configuration and set directly on the events.
            ConfigValue<string> penetrationRate = ServiceCfg.BestKnownCfg.PenetrationRate;
            _Logger.Info($"Penetration Rate : {penetrationRate}");
            var bkcComplianceData = new BKCComplianceData()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion,
                PenetrationRate = penetrationRate
            };

            // fire and forget
            SendTelemetryEvent(bkcComplianceData);

            ConfigValue<string> ncUpdateList = ServiceCfg.BestKnownCfg.NotInstalledBkcUpdatesJson;
            _Logger.Info($"NCUpdateList : {ncUpdateList}");
            var ncUpdateListData = new NCUpdateListData()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion,
                NCUpdateList = ncUpdateList
            };

            // fire and forget
            SendTelemetryEvent(ncUpdateListData);

            // A machine-wide registry value serves as a second consent source alongside
            // _userConsent.
            string SAUserConsent = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\TORRITIX\SupportAssistAgent\IsEulaAccepted", "false");
            // TryParse accepts only true or false, in any letter case; null or any other text
            // leaves saTelemetryUserconsent false without an exception.
            bool.TryParse(SAUserConsent, out bool saTelemetryUserconsent);

            // Either consent source is enough to send to the provider; both consent values and the
            // compliance flag are logged in each branch.
            if (!this._userConsent && !saTelemetryUserconsent)
            {
                _Logger.Info($"User Consent : {_userConsent} , SupportAssist Telemetry User Consent : {SAUserConsent} , BkcCompliant:{ServiceCfg.BestKnownCfg.BkcCompliant} ");
                return;
            }
            else
            {
                _Logger.Info($"User Consent : {_userConsent} , SupportAssist Telemetry User Consent : {SAUserConsent} , BkcCompliant:{ServiceCfg.BestKnownCfg.BkcCompliant} ");
                this.Initialize();
                if (!this._isInitialized || this._telemetryProvider == null)
                {
                    return;
                }

                // Both events go to the provider in the same order as on the monitor path.
                this._telemetryProvider.Send(bkcComplianceData);
                this._telemetryProvider.Send(ncUpdateListData);
            }
            
        }

        /// <summary>
        /// Sends the application onetimeping.
        /// </summary>
        public void SendApplicationOneTimePing()
        {
            // Like the heartbeat, this has no consent check before the provider send, and its
            // monitor copy is one of the two marked IsRequired.
            var evt = new ApplicationOneTimePing()
            {
                AppName = _applicationName,
                AppVersion = _applicationVersion
            };

            // fire and forget
            SendTelemetryEvent(evt);

            // Initialization runs here even when _userConsent is false.
            this.Initialize();
            if (!this._isInitialized || this._telemetryProvider == null)
            {
                return;
            }

            this._telemetryProvider.Send(evt);
        }

        /// <summary>
        /// Guard against exceptions on Dispose
        /// </summary>
        public void Dispose()
        {
            // Only the provider is released; _isInitialized and the other fields are left
            // unchanged.
            this._telemetryProvider?.Dispose();
        }

        /// <summary>
        /// Turns each known event type into a DTPTelemetryEvents that holds the event's EventTag, a
        /// dictionary copy of its EventData and TelemetryType.Complex, then sends it through the
        /// monitor. Cases are tested in order and the first matching type wins. An unknown type is
        /// logged as an error and dropped. A null argument matches no case and reaches default,
        /// where GetType throws; that exception, like any other raised here, is logged and never
        /// reaches the caller.
        /// </summary>
        public void SendTelemetryEvent(object TelemetryEvent)
        {
            try
            {
                switch (TelemetryEvent)
                {
                    case DownloadStarted _:
                        _Logger.Info("Triggering DTP Event for DownloadStarted");
                        // The type pattern has already matched, so this cast cannot fail.
                        var starteventinfo = (DownloadStarted)TelemetryEvent;
                        DTPTelemetryEvents dtps = new DTPTelemetryEvents()
                        {
                            EventTag = starteventinfo.EventTag,
                            EventInfo = starteventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex
                        };
                        // The bool result is ignored here; a failed send is already logged inside
                        // TriggerDTPTelemetryEvent.
                        dtps.TriggerDTPTelemetryEvent();
                        break;
                    case DownloadCompleted _:
                        _Logger.Info("Triggering DTP Event for DownloadCompleted");
                        var completedeventinfo = (DownloadCompleted)TelemetryEvent;
                        DTPTelemetryEvents dtpc = new DTPTelemetryEvents()
                        {
                            EventTag = completedeventinfo.EventTag,
                            EventInfo = completedeventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex
                        };
                        dtpc.TriggerDTPTelemetryEvent();
                        break;
                    case UpdateStarted _:
                        _Logger.Info("Triggering DTP Event for UpdateStarted");
                        var updatestarteventinfo = (UpdateStarted)TelemetryEvent;
                        DTPTelemetryEvents dtpus = new DTPTelemetryEvents()
                        {
                            EventTag = updatestarteventinfo.EventTag,
                            EventInfo = updatestarteventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex
                        };
                        dtpus.TriggerDTPTelemetryEvent();
                        break;
                    // Each remaining case repeats the same mapping for its own event type.
                    case UpdateCompleted _:
                        _Logger.Info("Triggering DTP Event for UpdateCompleted");
                        var updatecompletedeventinfo = (UpdateCompleted)TelemetryEvent;
                        DTPTelemetryEvents dtpuc = new DTPTelemetryEvents()
                        {
                            EventTag = updatecompletedeventinfo.EventTag,
                            EventInfo = updatecompletedeventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex
                        };
                        dtpuc.TriggerDTPTelemetryEvent();
                        break;
                    case UpdateFailed _:
                        _Logger.Info("Triggering DTP Event for UpdateFailed");
                        var updatefailedeventinfo = (UpdateFailed)TelemetryEvent;
                        DTPTelemetryEvents dtpuf = new DTPTelemetryEvents()
                        {
                            EventTag = updatefailedeventinfo.EventTag,
                            EventInfo = updatefailedeventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex
                        };
                        dtpuf.TriggerDTPTelemetryEvent();
                        break;
                    case DownloadFailed _:
                        _Logger.Info("Triggering DTP Event for DownloadFailed");
                        var downloadfailedeventinfo = (DownloadFailed)TelemetryEvent;
                        DTPTelemetryEvents dtpdf = new DTPTelemetryEvents()
                        {
                            EventTag = downloadfailedeventinfo.EventTag,
                            EventInfo = downloadfailedeventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex
                        };
                        dtpdf.TriggerDTPTelemetryEvent();
                        break;
                    case BiosUpdated _:
                        _Logger.Info("Triggering DTP Event for BiosUpdated");
                        var biosupdatedeventinfo = (BiosUpdated)TelemetryEvent;
                        DTPTelemetryEvents dtpbu = new DTPTelemetryEvents()
                        {
                            EventTag = biosupdatedeventinfo.EventTag,
                            EventInfo = biosupdatedeventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex
                        };
                        dtpbu.TriggerDTPTelemetryEvent();
                        break;
                    case RingIdAssigned _:
                        _Logger.Info("Triggering DTP Event for RingIdAssigned");
                        var ringidassignedeventinfo = (RingIdAssigned)TelemetryEvent;
                        DTPTelemetryEvents dtpria = new DTPTelemetryEvents()
                        {
                            EventTag = ringidassignedeventinfo.EventTag,
                            EventInfo = ringidassignedeventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex
                        };
                        dtpria.TriggerDTPTelemetryEvent();
                        break;
                    case ApplicationHeartbeat _:
                        _Logger.Info("Triggering DTP Event for ApplicationHeartbeat");
                        var applicationheartbeateventinfo = (ApplicationHeartbeat)TelemetryEvent;
                        DTPTelemetryEvents dtpah = new DTPTelemetryEvents()
                        {
                            EventTag = applicationheartbeateventinfo.EventTag,
                            EventInfo = applicationheartbeateventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex,
                            IsRequired = true,
                        };
                        dtpah.TriggerDTPTelemetryEvent();
                        break;
                    // Reached only through SendBKCData, and only when the system is compliant.
                    case BKCComplianceData _:
                        _Logger.Info("Triggering DTP Event for BKCComplianceData");
                        var bkccomplianceeventinfo = (BKCComplianceData)TelemetryEvent;
                        DTPTelemetryEvents dtpbcd = new DTPTelemetryEvents()
                        {
                            EventTag = bkccomplianceeventinfo.EventTag,
                            EventInfo = bkccomplianceeventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex
                        };
                        dtpbcd.TriggerDTPTelemetryEvent();
                        break;
                    case NCUpdateListData _:
                        _Logger.Info("Triggering DTP Event for NCUpdateListData");
                        var ncupdatelisteventinfo = (NCUpdateListData)TelemetryEvent;
                        DTPTelemetryEvents dtpnul = new DTPTelemetryEvents()
                        {
                            EventTag = ncupdatelisteventinfo.EventTag,
                            EventInfo = ncupdatelisteventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex
                        };
                        dtpnul.TriggerDTPTelemetryEvent();
                        break;
                    case ApplicationOneTimePing _:
                        _Logger.Info("Triggering DTP Event for ApplicationOneTimePing");
                        var applicationonetimepingeventinfo = (ApplicationOneTimePing)TelemetryEvent;
                        DTPTelemetryEvents dtpaot = new DTPTelemetryEvents()
                        {
                            EventTag = applicationonetimepingeventinfo.EventTag,
                            EventInfo = applicationonetimepingeventinfo.EventData.ToDictionary(x => x.Key, x => x.Value),
                            TelemetryType = TelemetryType.Complex,
                            IsRequired = true
                        };
                        dtpaot.TriggerDTPTelemetryEvent();
                        break;
                    default:
                        // The event's runtime type name is logged so that an unmapped event type
                        // can be identified.
                        _Logger.Error($"{TelemetryEvent.GetType().Name} is not a valid Telemetry Event");
                        break;
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is logged; callers such as
                // the Send methods always continue to their provider path.
                _Logger.Error($"Error sending telemetry events: {ex}");
            }
        }
    }
}
