/*
 * Exposes platform hardware data and BIOS DACI calls through one agent plugin object. The
 * constructor builds one caller per access path (WMI, software SMI, BIOS interface, EC RAM, EC
 * MMIO, OS API, MSR, CPU MMIO and Intel IPF) and bundles them into a shared method set. It then
 * passes that set to fixed lists of request handlers, and wraps each list in an InstanceProvider.
 * Component properties and the Enumerate methods query those providers at call time and cast the
 * results to the requested interface. DACI calls use a WMI-based caller, except on Arm64, where
 * they use a BIOS interface library; typed CallDaciFunction wrappers and dip-down test helpers are
 * built on top of those calls.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.JavaScript;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    using Client.Framework.Common;
    using Client.Framework.Common.Annotations;
    using Client.Framework.Interfaces;
    using Sdk.Common.Utilities.Extensions;
    using Handlers;
    using Interfaces;
    using Utilities;
    using DaciFunctions = Utilities.DaciFunctions;
    using Sdk.Common.Utilities.Logging;
    using Sdk.Common;
    using Sdk.Common.Identifiers;
    using Sdk.Common.PluginInterfaces;
    using Sdk.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    /// <summary>
    /// Common platform services plugin.
    /// </summary>
    [Plugin("{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Name, Version = "1.0.0.0", Description = "Provide access to physical system components")]
    public class CommonPlatformServices : IAgentPlugin, IFrameworkPlugin, ICommonPlatformServices, IInitializationNotificationSupport
    {
        /// <summary>
        /// Static plugin descriptor that GetAgentPluginInfo returns as the same object on every
        /// call. It reads the const fields declared below; because they are compile-time constants,
        /// their position after this initializer does not matter.
        /// </summary>
        private static readonly AgentPluginInfo AgentPluginInfo = new AgentPluginInfo
        {
            PluginName = Name,
            PluginGuid = CommonPlatformServicesInfo.Guid,
            PluginVersion = Version,
            PluginDescription = Description,
            PluginEnabled = true,
        };

        // Name of plugin
        private const string Name = "Common Platform Services Plugin";

        // Log identifier
        private const string LogId = "CPS";

        // Plugin version
        private const string Version = "1.0.0.0";

        /// <summary>
        /// Same text as the Description in the Plugin attribute; the two are kept separately, so
        /// changing one does not change the other.
        /// </summary>
        private const string Description = "Provide access to physical system components";

        // Agent
        private readonly IAgent _agent;

        // Log
        private readonly IDtpLog _log;

        /// <summary>
        /// The WMI and software SMI callers are each given to A3 handlers and to the method set.
        /// The software SMI caller is also the one SupportedInterfaceHelper uses to detect which
        /// interfaces exist.
        /// </summary>
        private readonly IA3Caller _wmiCaller;
        /// <summary>
        /// Passed to SupportedInterfaceHelper in the IPF check, in GetSupportedInterfaces and in
        /// IsSupported, in addition to its role as a data path.
        /// </summary>
        private readonly IA3Caller _swSmiCaller;
        /// <summary>
        /// Data path used by the BiosIntf handlers, which are the only battery and charger handlers
        /// kept on Arm64 besides the OS API one.
        /// </summary>
        private readonly IA3Caller _biosintfCaller;
        /// <summary>
        /// Used only by the non-Arm64 branch of CallDaci; the Arm64 and USB paths create a
        /// DaciCallerBiosIntf per call instead.
        /// </summary>
        private readonly IDaciCaller _daciCaller;
        /// <summary>
        /// Shared by the EC MMIO handlers through the method set, and used directly by
        /// EnumerateBiosLogByEcMmio and GetMmioBiosIqEvents.
        /// </summary>
        private readonly IMmioCaller _mmioCaller;

        /// <summary>
        /// EC RAM accessor; the EC RAM fan, thermal and battery handlers reach it through the
        /// method set.
        /// </summary>
        private readonly IEcRamAccess _ecRamAccess;

        /// <summary>
        /// OS API caller used through the method set by OsApiBatteryRequestHandler.
        /// </summary>
        private readonly IOsApiCaller _osApiCaller;

        /// <summary>
        /// Raw MSR access; wrapped by the MsrTapp that _msrTapp creates.
        /// </summary>
        private readonly IMsrCaller _msrCaller;

        /// <summary>
        /// Raw CPU MMIO access; wrapped by the CpuMmioTapp that _cpuMmioTapp creates.
        /// </summary>
        private readonly ICpuMmioCaller _cpuMmioCaller;

        /// <summary>
        /// Lazy wrappers around the TAPP clients; the constructor forces both values while it fills
        /// the method set, so GetTapp always returns those same instances.
        /// </summary>
        private readonly Lazy<ICpuMmioTapp> _cpuMmioTapp;
        private readonly Lazy<IMsrTapp> _msrTapp;

        /// <summary>
        /// Single bundle of every caller; each handler receives it, so it must be fully built
        /// before any Generate…Handlers method runs.
        /// </summary>
        private readonly IDataRetrieverMethodsSet _methodSets;

        /// <summary>
        /// Cached IPF client, built once; its value is null when IPF is unsupported or creation
        /// throws. The constructor forces it while filling the method set, so the support check
        /// runs during construction.
        /// </summary>
        private readonly Lazy<IIntelIpfClient> _ipfClient;

        /// <summary>
        /// One provider per component kind; each wraps the handler list from the matching Generate
        /// method and is fixed for the plugin's lifetime.
        /// </summary>
        private readonly InstanceProvider _batteryInstanceProvider;
        private readonly InstanceProvider _fanInstanceProvider;
        private readonly InstanceProvider _thermalInstanceProvider;
        private readonly InstanceProvider _paidInstanceProvider;
        private readonly InstanceProvider _chargerInstanceProvider;
        private readonly InstanceProvider _adaptorInstanceProvider;
        private readonly InstanceProvider _seepromInstanceProvider;
        private readonly InstanceProvider _lcdInstanceProvider;
        private readonly InstanceProvider _biosLogInstanceProvider;
        private readonly InstanceProvider _miscInstanceProvider;
        private readonly InstanceProvider _socPowerInstanceProvider;
        private readonly InstanceProvider _socThermalInstanceProvider;

        /// <summary>
        /// Type-to-provider map used only by EnumerateGeneric; it holds five types, so the charger,
        /// adaptor, PAID, SEEPROM, LCD, BIOS log and misc providers are reachable only through
        /// their own properties.
        /// </summary>
        private readonly Dictionary<Type, InstanceProvider> _providerDictionary;

        /// <summary>
        /// Builds every caller, forces the lazy clients into the method set, creates the handler
        /// providers, and then sets up SMBIOS, BIOS config and ControlVault telemetry. SMBIOS and
        /// ControlVault failures are logged and leave their properties null; a failure in
        /// BiosConfigAPI is not caught and escapes the constructor.
        /// </summary>
        public CommonPlatformServices(IAgent agent)
        {
            _agent = agent;
            // The log is created first because every caller and handler below receives it.
            _log = DtpLog.Create(LogId);

            // wmi caller
            _wmiCaller = new Utilities.A3CallerWmi(_log);
            // The lambda reads SmiOccurred when the caller raises its event, not when the lambda
            // is subscribed, so handlers attached to this plugin later still receive SMI
            // notifications from the WMI caller.
            _wmiCaller.SmiOccurred += (s, e) => SmiOccurred.SafeInvoke(s, e);

            // sw smi caller
            _swSmiCaller = new Utilities.A3CallerSwSmi(_log);
            // The same forwarding applies to the software SMI caller; the BIOS interface caller
            // gets no such subscription.
            _swSmiCaller.SmiOccurred += (s, e) => SmiOccurred.SafeInvoke(s, e);

            // biosintf caller
            _biosintfCaller = new Utilities.A3CallerBiosIntf(_log);

            // ec accesser
            _ecRamAccess = new Utilities.EcRamAccess();

            // os api caller
            _osApiCaller = new Utilities.OsApiCaller();

            // msr caller
            _msrCaller = new Utilities.MsrCaller(_log);

            // cpummio caller
            _cpuMmioCaller = new Utilities.CpuMmioCaller(_log);

            // cpummio tapp client
            _cpuMmioTapp = new Lazy<ICpuMmioTapp>(() =>
            {
                // Wraps the CPU MMIO caller created just above; the lambda depends on
                // _cpuMmioCaller being assigned before the lazy value is first read.
                return new CpuMmioTapp(_cpuMmioCaller);
            });

            // msr tapp client
            _msrTapp = new Lazy<IMsrTapp>(() =>
            {
                // Wraps the MSR caller created above; the same ordering requirement applies.
                return new MsrTapp(_msrCaller);
            });

            // Intel IPF Client
            _ipfClient = new Lazy<IIntelIpfClient>(() =>
            {
                // Any failure during detection or client construction yields null instead of
                // aborting plugin construction, because this lambda runs inside the constructor.
                try
                {
                    // The check uses the software SMI caller, so _swSmiCaller must be assigned
                    // before _ipfClient.Value is first read, which happens in the method set
                    // initializer below.
                    var supportedInterfaceHelper = new SupportedInterfaceHelper(_swSmiCaller, _log);
                    if (!supportedInterfaceHelper.IsSupported(SupportedDataRetrievalInterface.Ipf))
                    {
                        // Unsupported IPF leaves the cached client null; the IPF SoC power and
                        // thermal handlers, EnumerateCpus and the Ipf* properties then receive
                        // null.
                        return null;
                    }
                    // Created with a fixed configuration string, unlike GetIntelIpfClient(string),
                    // which takes the caller's configuration and builds a new client each time.
                    return new IntelIpfClient(_log, "{}");
                }
                catch (Exception ex)
                {
                    // it's an unexpected but shouldn't be critical, we'd own the exception and record the critical failure
                    _log.Error($"Failed to initialize Intel IPF Client: {ex.Message}");
                    // Null is cached by Lazy, so a failed creation is not retried for the plugin's
                    // lifetime.
                    return null;
                }
            });

            // ec mmio caller
            _mmioCaller = new Utilities.MmioCaller(_log, true);

            // method set
            _methodSets = new DataRetrieverMethodsSet()
            {
                WmiCaller = _wmiCaller,
                SwSmiCaller = _swSmiCaller,
                EcRamAccessor = _ecRamAccess,
                OsApiCaller = _osApiCaller,
                EcMmioCaller = _mmioCaller,
                BiosIntfCaller = _biosintfCaller,
                IpfCaller = _ipfClient.Value,
                MsrTappCaller = _msrTapp.Value,
                CpuMmioTappCaller = _cpuMmioTapp.Value,
            };

            // The architecture is read once here and drives the battery and charger handler
            // choice; CallDaci reads it again on every call.
            var arch = OSArchitecture.GetOSArchitecture();

            // The handler lists are generated only now, because each handler takes _methodSets and
            // its callers, which must already be assigned. The battery provider alone passes an
            // extra true argument.
            _batteryInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateBatteryHandlers(arch)), _log, true);
            // Arm64 changes the charger and battery lists through the arch argument; the other
            // lists are the same on every architecture.
            _chargerInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateChargerHandlers(arch)), _log);
            _fanInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateFanHandlers()), _log);
            _thermalInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateThermalHandlers()), _log);
            _paidInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GeneratePaidHandlers()), _log);
            _adaptorInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateAdapterHandlers()), _log);
            _seepromInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateSeepromHandlers()), _log);
            _lcdInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateLcdHandlers()), _log);
            _biosLogInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateBiosLogHandlers()), _log);
            _miscInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateMiscHandlers()), _log);

            // The SoC handlers take IpfCaller, CpuMmioTappCaller and MsrTappCaller from the method
            // set; IpfCaller may be null, as noted on _ipfClient.
            _socPowerInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateSocPowerHandlers()), _log);
            _socThermalInstanceProvider = new InstanceProvider(new LinkedList<BaseDataRetrieveRequestHandler>(GenerateSocThermalHandlers()), _log);

            // Created only after the providers are built; it is not part of the method set.
            _daciCaller = new DaciCaller();

            // Adding a type here is what makes EnumerateGeneric<T> work for it; any other T throws
            // NotImplementedException.
            _providerDictionary = new Dictionary<Type, InstanceProvider>
            {
                {typeof(IBattery), _batteryInstanceProvider},
                {typeof(IFan), _fanInstanceProvider},
                {typeof(IThermal),_thermalInstanceProvider},
                {typeof(ISocPower), _socPowerInstanceProvider},
                {typeof(ISocThermal), _socThermalInstanceProvider},
            };

            // SMBIOS creation is optional; on failure SmBiosInstance stays null, and
            // EnumerateDimms handles that case.
            try
            {
                this.SmBiosInstance = new WmiSmBios(_log);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is DtpException)
            {
                // Argument and DtpException failures are logged at Debug level, as an expected
                // outcome on unsupported systems.
                _log?.Debug($"Failure in creating SMBIOS instance: {ex.Message}");
            }
            catch (Exception ex)
            {
                // Every other exception type is logged at Error level, but construction still
                // continues.
                _log?.Error($"Failure in creating SMBIOS instance: {ex.Message}");
            }

            // Not wrapped in try/catch; an exception here propagates out of the constructor.
            this.BiosConfigInstance = new BiosConfigAPI();

            // ControlVault telemetry is optional; a failure leaves the nullable property null.
            try
            {
                this.ControlVaultTelemetry = new ControlVaultTelemetryBroadcom(_log);
            }
            catch (Exception e)
            {
                // Any exception type lands here, so ControlVaultTelemetry must be null-checked by
                // callers.
                _log?.Error("Failure in creating ControlVaultTelemetryBroadcom instance: " + e.Message);
            }
        }

        /// <summary>
        /// Two misc handlers are built, one per A3 path: WMI first, then software SMI.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateMiscHandlers()
        {
            return new List<BaseDataRetrieveRequestHandler>(2)
            {
                new A3MiscRequestHandler(_methodSets, _methodSets.WmiCaller, _log, SupportedDataRetrievalInterface.A3Wmi),
                new A3MiscRequestHandler(_methodSets, _methodSets.SwSmiCaller, _log, SupportedDataRetrievalInterface.A3SwSmi)
            };
        }

        /// <summary>
        /// The EC MMIO handler comes first, followed by the WMI and software SMI A3 handlers.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateBiosLogHandlers()
        {
            return new List<BaseDataRetrieveRequestHandler>(3)
            {
                new EcMmioBiosLogRequestHandler(_methodSets, _methodSets.EcMmioCaller, _log, SupportedDataRetrievalInterface.EcMmIo),
                new A3BiosLogRequestHandler(_methodSets, _methodSets.WmiCaller, _log, SupportedDataRetrievalInterface.A3Wmi),
                new A3BiosLogRequestHandler(_methodSets, _methodSets.SwSmiCaller, _log, SupportedDataRetrievalInterface.A3SwSmi)
            };
        }

        /// <summary>
        /// WMI and software SMI LCD handlers, in that order.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateLcdHandlers()
        {
            return new List<BaseDataRetrieveRequestHandler>(2)
            {
                new A3LcdRequestHandler(_methodSets, _methodSets.WmiCaller, _log, SupportedDataRetrievalInterface.A3Wmi),
                new A3LcdRequestHandler(_methodSets, _methodSets.SwSmiCaller, _log, SupportedDataRetrievalInterface.A3SwSmi)
            };
        }

        /// <summary>
        /// WMI and software SMI SEEPROM handlers, in that order.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateSeepromHandlers()
        {
            return new List<BaseDataRetrieveRequestHandler>(2)
            {
                new A3SEepromRequestHandler(_methodSets, _methodSets.WmiCaller, _log, SupportedDataRetrievalInterface.A3Wmi),
                new A3SEepromRequestHandler(_methodSets, _methodSets.SwSmiCaller, _log, SupportedDataRetrievalInterface.A3SwSmi)
            };
        }

        /// <summary>
        /// Builds A3PaidRequestHandler instances over WMI and software SMI; the result is a
        /// separate list from GeneratePaidHandlers, used by the adaptor provider.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateAdapterHandlers()
        {
            return new List<BaseDataRetrieveRequestHandler>(2)
            {
                new A3PaidRequestHandler(_methodSets, _methodSets.WmiCaller, _log, SupportedDataRetrievalInterface.A3Wmi),
                new A3PaidRequestHandler(_methodSets, _methodSets.SwSmiCaller, _log, SupportedDataRetrievalInterface.A3SwSmi)
            };
        }

        /// <summary>
        /// WMI and software SMI PAID handlers feeding the PAID provider.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GeneratePaidHandlers()
        {
            return new List<BaseDataRetrieveRequestHandler>(2)
            {
                new A3PaidRequestHandler(_methodSets, _methodSets.WmiCaller, _log, SupportedDataRetrievalInterface.A3Wmi),
                new A3PaidRequestHandler(_methodSets, _methodSets.SwSmiCaller, _log, SupportedDataRetrievalInterface.A3SwSmi)
            };
        }

        /// <summary>
        /// Five handlers: EC MMIO, EC RAM, then A3 over WMI, software SMI and BIOS interface.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateThermalHandlers()
        {
            return new List<BaseDataRetrieveRequestHandler>(5)
            {
                new ECMmioThermalRequestHandler(_methodSets, _log),
                new ECRamAccessThermalRequestHandler(_methodSets, _log),
                new A3ThermalRequestHandler(_methodSets, _methodSets.WmiCaller, _log, SupportedDataRetrievalInterface.A3Wmi),
                new A3ThermalRequestHandler(_methodSets, _methodSets.SwSmiCaller, _log, SupportedDataRetrievalInterface.A3SwSmi),
                new A3ThermalRequestHandler(_methodSets, _methodSets.BiosIntfCaller, _log, SupportedDataRetrievalInterface.BiosIntf)
            };
        }

        /// <summary>
        /// Five handlers in the same order as the thermal list: EC MMIO, EC RAM, then A3 over WMI,
        /// software SMI and BIOS interface.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateFanHandlers()
        {
            return new List<BaseDataRetrieveRequestHandler>(5)
            {
                new ECMmioFanRequestHandler(_methodSets, _log),
                new ECRamAccessFanRequestHandler(_methodSets, _log),
                new A3FanRequestHandler(_methodSets, _methodSets.WmiCaller, _log, SupportedDataRetrievalInterface.A3Wmi),
                new A3FanRequestHandler(_methodSets, _methodSets.SwSmiCaller, _log, SupportedDataRetrievalInterface.A3SwSmi),
                new A3FanRequestHandler(_methodSets, _methodSets.BiosIntfCaller, _log, SupportedDataRetrievalInterface.BiosIntf)
            };
        }

        /// <summary>
        /// Chooses the battery handler list by architecture: non-Arm64 gets six handlers, Arm64
        /// gets two.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateBatteryHandlers(Architecture arch)
        {
            // Exclusion of ECMmio only transport for Arm64 devices

            if (arch != Architecture.Arm64)
            {
                // Non-Arm64: EC MMIO, EC RAM, A3 over WMI and software SMI, OS API, and A3 over
                // BIOS interface last.
                return new List<BaseDataRetrieveRequestHandler>()
                {
                    new ECMmioBatteryRequestHandler(_methodSets, _log),
                    new ECRamAccessBatteryRequestHandler(_methodSets, _log),
                    new A3BatteryRequestHandler(_methodSets, _methodSets.WmiCaller, _log, SupportedDataRetrievalInterface.A3Wmi),
                    new A3BatteryRequestHandler(_methodSets, _methodSets.SwSmiCaller, _log, SupportedDataRetrievalInterface.A3SwSmi),
                    new OsApiBatteryRequestHandler(_methodSets, _log),
                    new A3BatteryRequestHandler(_methodSets, _methodSets.BiosIntfCaller, _log, SupportedDataRetrievalInterface.BiosIntf),
                };
            }
            else
            {
                // Arm64 keeps only the BIOS interface A3 handler followed by the OS API handler,
                // with no EC MMIO, EC RAM, WMI or software SMI entries.
                return new List<BaseDataRetrieveRequestHandler>()
                {
                    new A3BatteryRequestHandler(_methodSets, _methodSets.BiosIntfCaller, _log, SupportedDataRetrievalInterface.BiosIntf),
                     new OsApiBatteryRequestHandler(_methodSets, _log),
                };
            }
        }

        /// <summary>
        /// The two charger branches have no handler in common: WMI and software SMI on non-Arm64,
        /// BIOS interface only on Arm64.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateChargerHandlers(Architecture arch)
        {
            // Exclusion of ECMmio only transport for Arm64 devices
            if (arch != Architecture.Arm64)
            {
                // Non-Arm64 charger list: A3 over WMI, then software SMI.
                return new List<BaseDataRetrieveRequestHandler>
                {
                    new A3ChargerRequestHandler(_methodSets, _methodSets.WmiCaller, _log, SupportedDataRetrievalInterface.A3Wmi),
                    new A3ChargerRequestHandler(_methodSets, _methodSets.SwSmiCaller, _log, SupportedDataRetrievalInterface.A3SwSmi),
                };
            }
            else
            {
                // Arm64 charger list: a single A3 handler over the BIOS interface.
                return new List<BaseDataRetrieveRequestHandler>
                {
                    new A3ChargerRequestHandler(_methodSets, _methodSets.BiosIntfCaller, _log, SupportedDataRetrievalInterface.BiosIntf),
                };
            }
        }

        /// <summary>
        /// IPF, CPU MMIO and MSR SoC power handlers, each given its own client from the method set.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateSocPowerHandlers()
        {
            return new List<BaseDataRetrieveRequestHandler>(3)
            {
                new IpfSocPowerRequestHandler(_methodSets, _methodSets.IpfCaller, _log, SupportedDataRetrievalInterface.Ipf),
                new CpuMmioSocPowerRequestHandler(_methodSets, _methodSets.CpuMmioTappCaller, _log, SupportedDataRetrievalInterface.CpuMmio),
                new MsrSocPowerRequestHandler(_methodSets, _methodSets.MsrTappCaller, _log, SupportedDataRetrievalInterface.Msr),
            };
        }

        /// <summary>
        /// Same three access paths as SoC power, here for SoC thermal data.
        /// </summary>
        private List<BaseDataRetrieveRequestHandler> GenerateSocThermalHandlers()
        {
            return new List<BaseDataRetrieveRequestHandler>(3)
            {
                new IpfSocThermalRequestHandler(_methodSets, _methodSets.IpfCaller, _log, SupportedDataRetrievalInterface.Ipf),
                new CpuMmioSocThermalRequestHandler(_methodSets, _methodSets.CpuMmioTappCaller, _log, SupportedDataRetrievalInterface.CpuMmio),
                new MsrSocThermalRequestHandler(_methodSets, _methodSets.MsrTappCaller, _log, SupportedDataRetrievalInterface.Msr),
            };
        }

        /// <summary>
        /// Raised when the WMI or software SMI caller reports an SMI; the constructor lambdas
        /// re-raise those events through this field.
        /// </summary>
        public event EventHandler<SmiEventArgs> SmiOccurred;

        #region IAgentPlugin implementation
        /// <summary>
        /// Get the agent plugin info.
        /// </summary>
        /// <returns>AgentPluginInfo - the agent plugin info.</returns>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            // Returns the shared static descriptor, not a copy.
            return AgentPluginInfo;
        }

        /// <summary>
        /// Starts the plugin.
        /// </summary>
        public void OnStartPlugin()
        {
            // Start only logs; all real setup has already happened in the constructor.
            _log?.Trace($"Starting {nameof(CommonPlatformServices)}...");
            // The empty using block disposes the Disposable immediately, and the completion trace
            // is handed to it.
            using (new Disposable(() => _log?.Trace($"Started {nameof(CommonPlatformServices)}"), _log))
            {
            }
        }

        /// <summary>
        /// Stops the plugin.
        /// </summary>
        public void OnStopPlugin()
        {
            // Stop releases nothing; it only logs the same pair of traces.
            _log?.Trace($"Stopping {nameof(CommonPlatformServices)}...");
            // The same empty-block pattern as start, used for the completion trace.
            using (new Disposable(() => _log?.Trace($"Stopped {nameof(CommonPlatformServices)}"), _log))
            {
            }
        }
        #endregion

        /// <summary>
        /// Each read queries the provider again with ByPriority, materializes every match, and
        /// returns the first one or null when none exist.
        /// </summary>
        public IPaid PaidInstance =>
            _paidInstanceProvider
                .GetInstances(SupportedDataRetrievalInterface.ByPriority)
                .Cast<IPaid>()
                .ToList().FirstOrDefault();

        /// <summary>
        /// Null when WmiSmBios construction threw in the constructor.
        /// </summary>
        public ISmBios SmBiosInstance { get; }
        public IBiosConfigAPI BiosConfigInstance { get; }

        /// <summary>
        /// Nullable because construction failures are swallowed in the constructor.
        /// </summary>
        public IControlVaultTelemetry? ControlVaultTelemetry { get; }

        /// <summary>
        /// Calls GetInstances with no argument, unlike PaidInstance; returns the first charger or
        /// null, recomputed on every read.
        /// </summary>
        public ICharger ChargerInstance =>
            _chargerInstanceProvider
                .GetInstances()
                .Cast<ICharger>()
                .ToList().FirstOrDefault();


        /// <summary>
        /// Queries the adaptor provider, whose list holds A3PaidRequestHandler instances, and casts
        /// each result to IAdaptor.
        /// </summary>
        public IAdaptor AdaptorInstance =>
            _adaptorInstanceProvider
                .GetInstances()
                .Cast<IAdaptor>()
                .ToList().FirstOrDefault();

        /// <summary>
        /// First SEEPROM instance or null, re-queried on each read.
        /// </summary>
        public ISEeprom SEepromInstance =>
            _seepromInstanceProvider
                .GetInstances()
                .Cast<ISEeprom>()
                .ToList().FirstOrDefault();

        /// <summary>
        /// First LCD instance or null, re-queried on each read.
        /// </summary>
        public ILcd LcdInstance =>
            _lcdInstanceProvider
                .GetInstances()
                .Cast<ILcd>()
                .ToList().FirstOrDefault();

        /// <summary>
        /// First BIOS log instance from the EC MMIO, WMI and software SMI handlers, or null.
        /// </summary>
        public IBiosLog BiosLogInstance =>
            _biosLogInstanceProvider
                .GetInstances()
                .Cast<IBiosLog>()
                .ToList().FirstOrDefault();

        /// <summary>
        /// First misc instance through the provider's default interface selection, or null.
        /// </summary>
        public IMisc MiscInstance =>
            _miscInstanceProvider
                .GetInstances()
                .Cast<IMisc>()
                .ToList().FirstOrDefault();

        /// <summary>
        /// Like MiscInstance, but restricted to the interface passed in; returns null when that
        /// interface yields nothing.
        /// </summary>
        public IMisc MiscInstanceByInterface(SupportedDataRetrievalInterface designatedInterface)
        {
            return _miscInstanceProvider
                .GetInstances(designatedInterface)
                .Cast<IMisc>()
                .ToList().FirstOrDefault();
        }

        /// <summary>
        /// Shared body of the Enumerate methods: it finds the provider for T, asks it for instances
        /// for the given interface, and casts each one to T. The Cast throws InvalidCastException
        /// if a provider returns an object that does not implement T.
        /// </summary>
        private List<T> EnumerateGeneric<T>(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority)
        {
            // ToList makes the returned list a snapshot taken at call time; later hardware changes
            // need a new call.
            return GetInstanceProvider<T>().GetInstances(retrievalInterface).Cast<T>().ToList();
        }

        /// <summary>
        /// Looks up the provider by exact type; a base or derived interface of a registered type
        /// does not match.
        /// </summary>
        private InstanceProvider GetInstanceProvider<T>()
        {
            if (!_providerDictionary.TryGetValue(typeof(T), out var instanceProvider))
            {
                // Thrown for any T missing from _providerDictionary, for example ICharger.
                throw new NotImplementedException($"The {typeof(T)} doesn't have a support provider");
            }
            return instanceProvider;
        }

        /// <summary>
        /// Batteries on Arm64 come only from the BIOS interface and OS API handlers, because the
        /// battery list was built that way.
        /// </summary>
        public List<IBattery> EnumerateBatteries(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority)
        {
            return EnumerateGeneric<IBattery>(retrievalInterface);
        }

        public List<IFan> EnumerateFans(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority)
        {
            return EnumerateGeneric<IFan>(retrievalInterface);
        }

        /// <summary>
        /// Enumerates every fan through the given interface, then returns the first one whose
        /// ItemId equals itemId, or null; each call re-enumerates.
        /// </summary>
        public IFan? GetFan(ItemId itemId, SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority)
        {
            return EnumerateFans(retrievalInterface).Where(f => f.ItemId == itemId).FirstOrDefault();
        }

        public List<IThermal> EnumerateThermals(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority)
        {
            return EnumerateGeneric<IThermal>(retrievalInterface);
        }

        /// <summary>
        /// Handlers for IPF, CPU MMIO and MSR back this list; IPF entries depend on the cached IPF
        /// client.
        /// </summary>
        public List<ISocPower> EnumerateSocPowers(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority)
        {
            return EnumerateGeneric<ISocPower>(retrievalInterface);
        }

        public List<ISocThermal> EnumerateSocThermals(SupportedDataRetrievalInterface retrievalInterface = SupportedDataRetrievalInterface.ByPriority)
        {
            return EnumerateGeneric<ISocThermal>(retrievalInterface);
        }

        /// <summary>
        /// One SPD reader for each SMBIOS Type 17 memory device, addressed by the structure's
        /// handle through the WMI A3 caller; empty when the SMBIOS instance could not be created.
        /// </summary>
        public List<ISpd> EnumerateDimms()
        {
            // The null-conditional stops at a null SmBiosInstance, so ?? turns that case into an
            // empty list; each memory device structure becomes a WmiSpd keyed by its handle.
            return SmBiosInstance?.GetStructsByType(SupportedStructureTypes.MemoryDeviceStructure)
                .Select(structure => (ISpd)new WmiSpd(structure.Handle, _wmiCaller))
                .ToList() ?? new List<ISpd>();
        }

        /// <summary>
        /// Builds a fresh EcMmioBiosLog over the shared MMIO caller on each call, bypassing the
        /// BIOS log provider. Any exception is logged at Debug level and turns into an empty list,
        /// so an empty result can mean either no entries or a failure.
        /// </summary>
        public List<IBiosLogInstance> EnumerateBiosLogByEcMmio(BiosLogType type)
        {
            try
            {
                var ecMmioBiosLog = new EcMmioBiosLog(_mmioCaller, this._log);
                return ecMmioBiosLog.EnumerateBiosLogByType(type);
            }
            catch(Exception e) {
                _log?.Debug($"Unable to perform bios log enumeration {e.Message}");
                return new List<IBiosLogInstance>();
            }
        }

        /// <summary>
        /// Finds the source classes by reflection over this plugin's assembly: each type carrying
        /// PrebootBiosIqSourceAttribute is a candidate, and the results come back in GetTypes
        /// order.
        /// </summary>
        public List<IPrebootBiosIqSource> EnumeratePrebootBiosIqSources()
        {
            List<IPrebootBiosIqSource> ret = new();

            // process declared sources as Attributes
            foreach (var source in GetType().Assembly.GetTypes().Where(c => c.GetCustomAttribute(typeof(PrebootBiosIqSourceAttribute)) != null))
            {
                try
                {
                    // Candidates that implement the interface are instantiated through their
                    // parameterless constructor and added to the result.
                    if (source.IsAssignableTo(typeof(IPrebootBiosIqSource)))
                    {
                        ret.Add((IPrebootBiosIqSource)Activator.CreateInstance(source)!);
                        continue;
                    }

                    // A marked type that does not implement the interface throws here so that the
                    // catch below logs and skips it; the loop then goes on to the next type.
                    throw new DtpException($"{nameof(EnumeratePrebootBiosIqSources)}: Invalid source {source.Name}");
                }
                catch (DtpException e)
                {
                    // Only DtpException is caught, so an exception from Activator.CreateInstance
                    // propagates to the caller and ends the enumeration.
                    _log?.Debug($"Failure in creating {source.Name} instance: {e.Message}");
                }
            }

            return ret;
        }

        public byte[] GetMmioBiosIqEvents(byte commandClass, byte subCommand)
        {
            // Fails fast with DtpException when the MMIO caller is absent or reports no EC MMIO
            // WMI instance.
            if (_mmioCaller is null || !_mmioCaller.IsEcMmioWmiInstancePresent)
            {
                throw new DtpException($"{nameof(GetMmioBiosIqEvents)}: MmioCaller uninitialized, EC MMIO may not be supported");
            }

            // The request carries the command class plus a one-byte payload holding subCommand;
            // for commandClass 5 and subCommand 2 the payload is the single byte 2.
            var buffer = new MmioBuffer(commandClass, new byte[1] { subCommand });

            var bufferRet = _mmioCaller.SendRequestBuffer(buffer);

            // Any status other than Success is logged and returns null instead of throwing, so
            // callers must check for null.
            if (bufferRet.Header.Status != MmioHeader.MmioStatus.Success)
            {
                _log?.Error($"Failure in getting EC MMIO event at command class {commandClass}, subcommand {subCommand}: {bufferRet.Header.Status}");
                return null;
            }

            // On success the raw data bytes from the reply are returned unchanged.
            return bufferRet.Data.Data;
        }

        /// <summary>
        /// Method to get all supported interfaces of plugin.
        /// </summary>
        /// <returns>collection of supported interfaces.</returns>
        public IEnumerable<SupportedDataRetrievalInterface> GetSupportedInterfaces()
        {
            // A new helper is built per call, so support is re-evaluated each time instead of
            // cached.
            var helper = new SupportedInterfaceHelper(_swSmiCaller, _log);
            // Every enum value, including ByPriority, is tested with helper.IsSupported; OfType
            // only re-filters values that are already of the enum type, and ToList fixes the
            // result.
            return Enum.GetValues<SupportedDataRetrievalInterface>().OfType<SupportedDataRetrievalInterface>().Where(helper.IsSupported).ToList();
        }

        /// <summary>
        /// Method to get if specified interface is supported.
        /// </summary>
        /// <returns>true if the interface is supported.</returns>
        public bool IsSupported(SupportedDataRetrievalInterface intf)
        {
            // Same on-demand check as GetSupportedInterfaces, for a single interface.
            var helper = new SupportedInterfaceHelper(_swSmiCaller, _log);

            return helper.IsSupported(intf);
        }
        #region Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces.ICommonPlatformServices.ICommonDaci

        /// <summary>
        /// smi call
        /// </summary>
        /// <param name="standardInterface">standard interface</param>
        /// <param name="outputDataBuffer">outupt data buffer</param>
        /// <param name="inputDataBuffer">input data buffer</param>
        /// <param name="password">password</param>
        /// <param name="isReturnBufferRequired">is return buffer required</param>
        /// <returns>call DTariffStandardInterface</returns>
        /// <exception cref="DtpException">exception occurred</exception>
        public DaCallStandardInterface CallDaci(DaCallStandardInterface standardInterface, out byte[] outputDataBuffer, in byte[] inputDataBuffer = null, string password = null, bool isReturnBufferRequired = true)
        {
            // for Arm64, use BiosIntfLib and ignore the daci information.
            if (OSArchitecture.GetOSArchitecture() == Architecture.Arm64)
            {
                // Arm64 only supports 1 MB of BIOS reserved memory, thus Arm64 platforms cannot support the full 2 MB buffer that the SmiLib uses for DACI telemetry calls. 
                outputDataBuffer = null;
                // On Arm64 the input buffer and isReturnBufferRequired are ignored, and no output
                // bytes are returned.
                return CallDaciArm(standardInterface, password);
            }

            // Non-Arm64 path: the WMI descriptor obtained here is reused for the password check,
            // buffer building and execution below.
            WmiDescriptor wmiDescriptor = _daciCaller.Initialize();

            // The password only affects logging here; it is not added to the buffer, and the DACI
            // call continues whatever the verification status.
            if (!string.IsNullOrEmpty(password))
            {
                PasswordManager pwdManager = new PasswordManager();
                if (pwdManager.IsAdminPassworSet(wmiDescriptor))
                {
                    uint status = pwdManager.VerifyAdminPassword(wmiDescriptor, password);
                    if (status != 0)
                        _log.Debug("Password Verified");
                    else
                    {
                        _log.Debug("Password Verification failed");
                    }
                }
            }

            // convert the data to a byte stream for SM call			
            byte[] buffer = (inputDataBuffer != null) ? _daciCaller.BuildBuffer(wmiDescriptor, standardInterface, inputDataBuffer, isReturnBufferRequired) : _daciCaller.BuildBuffer(wmiDescriptor, standardInterface, isReturnBufferRequired);

            // ExecDACommand overwrites buffer in place with the BIOS reply; a false return throws
            // before the reply is parsed.
            if (!_daciCaller.ExecDACommand(wmiDescriptor, ref buffer))
            {
                throw new DtpException("DACI executed unsuccessfully");
            }

            // The reply begins with a DaCallStandardInterface, whose cbRes1 is the BIOS result
            // code; zero means success.
            DaCallStandardInterface inter = ByteMapper.BytesToStruct<DaCallStandardInterface>(buffer);
            if (inter.cbRes1 == 0)
            {
                // Everything after the header struct is returned as output. For example, if the
                // struct marshals to 32 bytes and the reply is 96 bytes, outputDataBuffer gets the
                // last 64 bytes as a new array.
                outputDataBuffer = buffer[Marshal.SizeOf(typeof(DaCallStandardInterface))..];
                // The header is parsed a second time for the return value; it holds the same bytes
                // as inter.
                return ByteMapper.BytesToStruct<DaCallStandardInterface>(buffer);
            }
            else
            {
                // For SmiParamError the message adds cbRes2 read as CbRes2Values, for example
                // 0xFFFFFFFE shows as InvalidRunLevel. Other codes get a generic message with the
                // name and number of cbRes1.
                throw new DtpException(
                    inter.cbRes1 == DaciErrorCodeEnum.SmiParamError ?
                                    $"{inter.cbRes1} ({(int)inter.cbRes1}) executing DACI command: " +
                                    $"{(CbRes2Values)inter.cbRes2}"
                                    : // SmiParamError
                                    $"Error executing DACI command. Unable to send data to the BIOS: {inter.cbRes1} ({(int)inter.cbRes1})");
            }
        }

        /// <summary>
        /// smi call, overload without no input buffer parameter
        /// </summary>
        /// <param name="standardInterface">standard interface</param>
        /// <param name="password">password</param>
        /// <returns>call DTariffStandardInterface</returns>
        public DaCallStandardInterface CallDaci(DaCallStandardInterface standardInterface, string password = null)
        {
            // Passes false for isReturnBufferRequired and discards any output bytes.
            return CallDaci(standardInterface, out _, null, password, false);
        }

        /// <summary>
        /// Seperate implementation of DACI call method through BiosIntfLib wmi class for Arm64 devices
        /// </summary>
        /// <param name="standardInterface"></param>
        /// <param name="biosDataBuffer"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        /// <exception cref="DtpException"></exception>
        public DaCallStandardInterface CallDaciBiosIntfLib(DaCallStandardInterface standardInterface, out object biosDataBuffer, string? password = null)
        {
            // Public BIOS interface path, independent of the Arm64 check in CallDaci; a new caller
            // is created per call.
            DaciCallerBiosIntf daciCaller = new DaciCallerBiosIntf(_log);
            MarshalBiosDataUSB bioBufUSB = new()
            {
                tokenData = new TokenData()
                {
                    cbArg1 = standardInterface.cbArg1,
                    cbArg2 = standardInterface.cbArg2,
                    cbArg3 = standardInterface.cbArg3,
                    cbArg4 = standardInterface.cbArg4,
                    cbRes1 = (int)standardInterface.cbRes1,
                    cbRes2 = standardInterface.cbRes2,
                    cbRes3 = standardInterface.cbRes3,
                    cbRes4 = standardInterface.cbRes4
                }
            };

            // Class and Selector pick the operation; only one pair is handled, and every other
            // pair throws in the else branch below.
            ushort classValue = standardInterface.Class;
            ushort selectValue = standardInterface.Selector;

            if (classValue == 0x11 && selectValue == 0x20)
            {
                // A null password is sent as an empty string.
                var status = daciCaller.ExecuteDACIUSB(standardInterface.Class, standardInterface.Selector, ref bioBufUSB, password ?? "", Interfaces.PwdType.BIOS);

                // A non-success status is only logged; the cbRes1 check below decides whether the
                // call failed.
                if (status != BiosIntfStatus.SUCCESS)
                {
                    _log.Debug($"BIOSIntf DACI call failed: {status}");
                }
                if (bioBufUSB.tokenData.cbRes1 != 0)
                {
                    throw new DtpException($"Error executing DACI command: {(DaciErrorCodeEnum)bioBufUSB.tokenData.cbRes1} ({bioBufUSB.tokenData.cbRes1})");
                }

                // The output record holds a fixed array of eight port entries that receives the
                // copied port data.
                USB_TYPE_C_PORT_INFO_RECORD bioBufUSBC_PORT = new USB_TYPE_C_PORT_INFO_RECORD
                {
                    UsbTypeCPortInfoHeader = new USB_TYPE_C_PORT_INFO_HEADER(),
                    UsbTypeCPortInfo = new USB_TYPE_C_PORT_INFO[8] // 8 -> cUsbMaxTypCPortinfo
                };

                // Only TypeCPortIndex and PortLocation are copied per entry; any exception during
                // the copy, such as a source with more than eight entries, is rethrown as
                // DtpException.
                try
                {
                    int index = 0;
                    foreach (var item in bioBufUSB.UsbTypeCPortInfo)
                    {
                        bioBufUSBC_PORT.UsbTypeCPortInfo[index].TypeCPortIndex = item.TypeCPortIndex;
                        bioBufUSBC_PORT.UsbTypeCPortInfo[index].PortLocation = item.PortLocation;
                        index++;
                    }
                    // biosDataBuffer is set only on this path, since every other path throws.
                    biosDataBuffer = bioBufUSBC_PORT;
                }
                catch (Exception ex)
                {
                    throw new DtpException($"Error copying buffer data!: {ex.Message}");
                }
            }
            else
            {
                // Any Class.Selector other than the supported pair reaches here.
                throw new DtpException($"Unsupported DACI call via BIOSIntf: {standardInterface.Class}.{standardInterface.Selector}");
            }

            // The result is rebuilt from the eight cb fields of the returned token data alone;
            // Class and Selector are not copied back.
            return new DaCallStandardInterface
            {
                cbArg1 = bioBufUSB.tokenData.cbArg1,
                cbArg2 = bioBufUSB.tokenData.cbArg2,
                cbArg3 = bioBufUSB.tokenData.cbArg3,
                cbArg4 = bioBufUSB.tokenData.cbArg4,
                cbRes1 = (DaciErrorCodeEnum)bioBufUSB.tokenData.cbRes1,
                cbRes2 = bioBufUSB.tokenData.cbRes2,
                cbRes3 = bioBufUSB.tokenData.cbRes3,
                cbRes4 = bioBufUSB.tokenData.cbRes4
            };
        }

        /// <summary>
        /// DACI call via BiosIntfLib for Arm64 devices
        /// </summary>
        /// <param name="standardInterface"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        /// <exception cref="DtpException"></exception>
        private DaCallStandardInterface CallDaciArm(DaCallStandardInterface standardInterface, string? password = null)
        {
            // DACI call using BiosIntfLib for Arm64
            MarshalBiosData bioBuf = new()
            {
                tokenData = new TokenData()
                {
                    cbArg1 = standardInterface.cbArg1,
                    cbArg2 = standardInterface.cbArg2,
                    cbArg3 = standardInterface.cbArg3,
                    cbArg4 = standardInterface.cbArg4,
                    cbRes1 = (int)standardInterface.cbRes1,
                    cbRes2 = standardInterface.cbRes2,
                    cbRes3 = standardInterface.cbRes3,
                    cbRes4 = standardInterface.cbRes4
                }
            };

            // Same token round-trip as CallDaciBiosIntfLib, but through ExecuteDACI with no USB
            // port payload, so CallDaci on Arm64 gets no data buffer.
            DaciCallerBiosIntf daciCaller = new DaciCallerBiosIntf(_log);
            var status = daciCaller.ExecuteDACI(standardInterface.Class, standardInterface.Selector, ref bioBuf, password ?? "", Interfaces.PwdType.BIOS);

            // A non-success status is logged and not thrown; only a nonzero cbRes1 aborts.
            if (status != BiosIntfStatus.SUCCESS)
            {
                _log.Debug($"BIOSIntf DACI call failed: {status}");
            }
            // The BIOS result code in cbRes1 is the failure signal, reported by its
            // DaciErrorCodeEnum name and its number.
            if (bioBuf.tokenData.cbRes1 != 0)
            {
                throw new DtpException($"Error executing DACI command: {(DaciErrorCodeEnum)bioBuf.tokenData.cbRes1} ({bioBuf.tokenData.cbRes1})");
            }

            // Maps the token fields back into a DaCallStandardInterface for the caller.
            return new DaCallStandardInterface
            {
                cbArg1 = bioBuf.tokenData.cbArg1,
                cbArg2 = bioBuf.tokenData.cbArg2,
                cbArg3 = bioBuf.tokenData.cbArg3,
                cbArg4 = bioBuf.tokenData.cbArg4,
                cbRes1 = (DaciErrorCodeEnum)bioBuf.tokenData.cbRes1,
                cbRes2 = bioBuf.tokenData.cbRes2,
                cbRes3 = bioBuf.tokenData.cbRes3,
                cbRes4 = bioBuf.tokenData.cbRes4
            };
        }


        /// <summary>
        /// Boot device codes: the low values and the 0xE0 to 0xE2 block stand as declared.
        /// </summary>
        public enum BootDevice
        {
            Disable = 0x00,
            Fdd = 0x01,
            Hdd = 0x02,
            CdRom = 0x03,
            Diagnostics = 0xE0,
            ServiceOS = 0xE1,
            Dbar = 0xE2,
        }

        /// <summary>
        /// cbRes2 is cast to this type only for the SmiParamError message; a value with no matching
        /// member prints as its number.
        /// </summary>
        public enum CbRes2Values : uint
        {
            Success = 0x00,
            /// <summary>
            /// The invalid-selection codes count down from 0xFFFFFFFF, one per rejected field.
            /// </summary>
            InvalidDeviceSelection = 0xFFFFFFFF,
            // Run level
            InvalidRunLevel = 0xFFFFFFFE,
            // Hosting application
            InvalidApplicationVersion = 0xFFFFFFFD,
            // Run reason
            InvalidRequestReason = 0xFFFFFFFC
        }

        /// <summary>
        /// Creates the function object, applies parameters only when they are non-null (otherwise
        /// its defaults stand), runs CallDaci with the function's own interface and return-buffer
        /// flag, and converts the reply with GetResult. The cast throws InvalidCastException if
        /// GetResult returns another result type.
        /// </summary>
        public TResult CallDaciFunction<TFunction, TResult>(IBaseDaciParameters parameters, out byte[] outputBuffer, in byte[] inputDataBuffer = null, string password = null) where TFunction : class, IBaseDaciFunction, new() where TResult : class, IBaseDaciResult
        {

            // A new function instance per call keeps parameters from one call out of the next.
            TFunction dfunc = new();
            if (parameters != null)
            {
                dfunc.SetParameters(parameters);
            }
            return (TResult)dfunc.GetResult(CallDaci(dfunc.StandardInterface, out outputBuffer, in inputDataBuffer, password, dfunc.IsReturnBufferRequired));
        }

        /// <summary>
        /// Same flow as the overload above, without input data; any output bytes are discarded.
        /// </summary>
        public TResult CallDaciFunction<TFunction, TResult>(IBaseDaciParameters parameters, string password = null) where TFunction : class, IBaseDaciFunction, new() where TResult : class, IBaseDaciResult
        {
            TFunction dfunc = new();
            if (parameters != null)
            {
                dfunc.SetParameters(parameters);
            }
            return (TResult)dfunc.GetResult(CallDaci(dfunc.StandardInterface, out _, null, password, dfunc.IsReturnBufferRequired));
        }

        /// <summary>
        /// Runs the function with its default parameters, as used by IsVIDipdownTestSupported.
        /// </summary>
        public TResult CallDaciFunction<TFunction, TResult>(string password = null) where TFunction : class, IBaseDaciFunction, new() where TResult : class, IBaseDaciResult
        {
            return CallDaciFunction<TFunction, TResult>(null, password);
        }

        #endregion

        #region ICommonPlatformServicesV2
        private ICpuMmioTapp GetCpuMmioTapp()
        {
            // The value was already forced by the constructor, so this returns the same instance
            // every time.
            return _cpuMmioTapp.Value;
        }

        private IMsrTapp GetMsrTapp()
        {
            return _msrTapp.Value;
        }

        /// <summary>
        /// Matches T exactly against the two TAPP interfaces; any other ITappMarker type throws an
        /// ArgumentException that has no message.
        /// </summary>
        public T GetTapp<T>() where T : class, ITappMarker
        {
            if (typeof(T) == typeof(ICpuMmioTapp))
            {
                return (T)GetCpuMmioTapp();
            }

            if (typeof(T) == typeof(IMsrTapp))
            {
                return (T)GetMsrTapp();
            }

            // Reached for any T other than ICpuMmioTapp or IMsrTapp.
            throw new ArgumentException();
        }

        public IIntelIpfClient GetIntelIpfClient(string config)
        {
            // Builds a new, uncached client from the given configuration and skips the interface
            // support check.
            return new IntelIpfClient(_log, config);
        }

        public IIntelIpfClient GetIntelIpfClient()
        {
            // Returns the cached client created during construction, which may be null.
            return _ipfClient.Value;
        }

        public List<ICpu> EnumerateCpus()
        {
            // Always a single-element list; the IpfCpu wraps the cached client even when that
            // client is null.
            return new List<ICpu>(1)
            {
                new IpfCpu(GetIntelIpfClient(), _log),
            };
        }

        public List<IProcessorAffinity> GetAllProcessorAffinities()
        {
            // Delegates to the static helper; nothing is cached here.
            return ProcessorAffinity.GetAllProcessorAffinities(_log);
        }

        /// <summary>
        /// Each read builds a new IpfSoc over the cached client; any exception from construction is
        /// logged and yields null.
        /// </summary>
        public ISoc IpfSocInstance
        {
            get
            {
                try
                {
                    return new IpfSoc(this.GetIntelIpfClient(), _log);
                }
                catch (Exception ex)
                {
                    // it's an unexpected but shouldn't be critical, we'd own the exception and record the critical failure
                    _log.Error($"Failed to initialize Intel IPF: {ex.Message}");
                    return null;
                }
            }
        }

        /// <summary>
        /// Same pattern as IpfSocInstance, for the NPU.
        /// </summary>
        public INpu IpfNpuInstance
        {
            get
            {
                try
                {
                    return new IpfNpu(this.GetIntelIpfClient(), _log);
                }
                catch (Exception ex)
                {
                    // it's an unexpected but shouldn't be critical, we'd own the exception and record the critical failure
                    _log.Error($"Failed to initialize Intel IPF: {ex.Message}");
                    return null;
                }
            }
        }

        /// <summary>
        /// Same pattern as IpfSocInstance, for the integrated GPU.
        /// </summary>
        public IIGpu IpfIGpuInstance
        {
            get
            {
                try
                {
                    return new IpfIGpu(this.GetIntelIpfClient(), _log);
                }
                catch (Exception ex)
                {
                    // it's an unexpected but shouldn't be critical, we'd own the exception and record the critical failure
                    _log.Error($"Failed to initialize Intel IPF: {ex.Message}");
                    return null;
                }
            }
        }

        /// <summary>
        /// A new Processor on every read, with no error handling.
        /// </summary>
        public IProcessor ProcessorInstance
        {
            get
            {
                return new Processor(_log);
            }
        }

        /// <summary>
        /// A new telemetry object per read; exceptions from its constructor propagate.
        /// </summary>
        public IEspBiosTelemetry EspBiosTelemetry
        {
            get 
            {
                return new Utilities.Telemetry.EspBiosIqTelemetry(_log);
            }
        }

        #endregion


        /// <summary>
        /// Subscriptions are accepted and dropped, so handlers are never stored or invoked; the
        /// state query below is the only readiness signal.
        /// </summary>
        event EventHandler<Sdk.Common.PluginInterfaces.InitializationStateEventArgs> IInitializationNotificationSupport.InitializationStateNotification
        {
            add
            {
                // all initialization completed.
            }
            remove
            {
                // Nothing to do.
            }
        }

        /// <summary>
        /// Returns Initialized unconditionally, since all setup runs synchronously in the
        /// constructor.
        /// </summary>
        ValueTask<Sdk.Common.PluginInterfaces.InitializationState> IInitializationNotificationSupport.GetCurrentInitializationStateAsync()
        {
            // all initialization completed.
            return ValueTask.FromResult(Sdk.Common.PluginInterfaces.InitializationState.Initialized);

        }

        /// <summary>
        /// Checks if Vid Dip-Down is supported on the system
        /// </summary>
        /// <returns>Returns a value tuple where the boolean is whether the Vid Dip-Down test is supported and the uint indicates the eDiags version</returns>
        public (bool, uint) IsVIDipdownTestSupported(DaciFunctions.DipDown.SupportedDeviceFlag deviceType)
        {
            // Runs the supported-test DACI function with default parameters and no password.
            try
            {
                var supportedTestsInfo = CallDaciFunction<DaciFunctions.DipDown.GetSupportedDipDownTest, DaciFunctions.DipDown.GetSupportedDipDownTest.Result>();
                var supportedTests = supportedTestsInfo.SupportedDipDownTest;
                var eDiagsVersion = supportedTestsInfo.EDiagsVersion;
                _log.Debug($"eDiagsVersion({eDiagsVersion}) Supported test devices: {string.Join(',', supportedTests)}");
                // The device is supported only if the exact flag value appears in the returned
                // list.
                if (!supportedTests.Contains(deviceType))
                {
                    _log.Error($"{deviceType} test not supported!");
                    // The eDiags version is still returned when the device is unsupported, so
                    // callers can log it.
                    return (false, eDiagsVersion);
                }

                return (true, eDiagsVersion);
            }
            catch (DtpException e)
            {
                // Only DtpException is caught and reported as (false, 0); other exceptions reach
                // the caller.
                _log.Error(e, $"{nameof(IsVIDipdownTestSupported)}: Unexpected error for {deviceType}");
                return (false, 0);
            }
        }


        /// <summary>
        /// Checks if a Dip-Down test request is pending
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="eDiagsVersion"></param>
        /// <returns>
        /// null if the method failed to retrieve the information <br/>
        /// Returns false if any valid response <br/>
        /// Returns true when a test is still pending. This would need to be checked <br/>
        /// </returns>
        public bool? IsDipDownRequestPending(DaciFunctions.DipDown.SupportedDeviceFlag deviceType, uint eDiagsVersion)
        {
            try
            {
                // eDiags version 2 selects the Mvp1_1 caller identity; every other value,
                // including 0 from a failed support check, selects Mvp1_0.
                var requestCaller = eDiagsVersion == 2 ? DaciFunctions.DipDown.CallerIdentity.iDiagsMvp1_1 : DaciFunctions.DipDown.CallerIdentity.iDiagsMvp1_0;
                DaciFunctions.DipDown.GetPendingDipDownTest.Parameters parameters = new()
                {
                    DesiredSupportedDevice = (uint)deviceType,
                    Caller = requestCaller,
                };
                // The BIOS call sends the device flag and the caller identity chosen above.
                var pendingStatus = CallDaciFunction<DaciFunctions.DipDown.GetPendingDipDownTest, DaciFunctions.DipDown.GetPendingDipDownTest.Result>(parameters).GetPendingDipDownTestStatus;
                _log.Debug($"Result of Pending Dip down tests for type {deviceType} : {pendingStatus} ");
                // Only PendingTest maps to true; every other status maps to false.
                if (pendingStatus == DaciFunctions.DipDown.GetPendingDipDownTest.PendingTestStaus.PendingTest)
                {
                    _log.Info($"Test for type {deviceType} is still pending !!!");
                    return true;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                // Any exception type becomes null, which separates a failed query from a
                // not-pending answer.
                _log.Error(e, $"{nameof(IsDipDownRequestPending)}: Unexpected error for {deviceType}");
                return null;
            }
        }

        /// <summary>
        /// Requests a video dip down test
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="runLevel"></param>
        /// <param name="requestReason"></param>
        /// <param name="eDiagsVersion"></param>
        /// <returns>
        /// false if the request has failed
        /// true if the call was successfully made
        /// </returns>
        public bool RequestVIDipDownTest(DaciFunctions.DipDown.SupportedDeviceFlag deviceType, DaciFunctions.DipDown.RequestDipDownTest.TestRunLevel runLevel, DaciFunctions.DipDown.RequestDipDownTest.RequestReason requestReason, uint eDiagsVersion)
        {
            try
            {
                // Caller identity chosen from eDiagsVersion with the same rule as
                // IsDipDownRequestPending.
                var requestCaller = eDiagsVersion == 2 ? DaciFunctions.DipDown.CallerIdentity.iDiagsMvp1_1 : DaciFunctions.DipDown.CallerIdentity.iDiagsMvp1_0;
                DaciFunctions.DipDown.RequestDipDownTest.Parameters parameters = new()
                {
                    DesiredSupportedDevice = (uint)deviceType,
                    TestRunLevelSelected = runLevel,
                    Caller = requestCaller,
                    RequestReason = requestReason
                };
                // The reply is logged but does not affect the return value.
                var requestResponse = CallDaciFunction<DaciFunctions.DipDown.RequestDipDownTest, DaciFunctions.DipDown.RequestDipDownTest.Result>(parameters);

                _log.Debug($"Requested Dip Down Test returned: {requestResponse.RequestedDipDownTestSuccess} ");
                // hardcoded to return true because currently all outcomes are identical
                return true;
            }
            catch (Exception e)
            {
                // Any exception from the DACI call turns into false, which is the only way this
                // method reports failure.
                _log.Error(e, $"{nameof(RequestVIDipDownTest)}: Unexpected error for {deviceType}");
                return false;
            }
        }
    }
}
