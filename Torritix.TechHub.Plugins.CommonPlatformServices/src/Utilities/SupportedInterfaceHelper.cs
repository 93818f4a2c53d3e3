/*
 * Works out which data-retrieval interfaces the current machine can use and caches each answer in
 * a static table. Constructing an instance records the OS architecture and the logger in static
 * fields and builds that table, which maps each interface to a check delegate. IsSupported runs a
 * delegate the first time its interface is asked for, then reuses the stored result. Most checks
 * combine a manufacturer test read from the registry, an Arm64 test, and a WMI probe that passes
 * only if a named class has at least one instance. The Ipf check also builds an IPF client and
 * matches signed PnP drivers against a table of provider hardware IDs and minimum versions.
 */
using System.Collections;
using System.Management;
using System.Runtime.InteropServices;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Microsoft.Win32;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

using Version = System.Version;

internal class SupportedInterfaceHelper
{
    /// <summary>
    /// Keys of the provider requirement table; each provider's availability is reported as a
    /// ProviderAvailability.
    /// </summary>
    public enum Provider : short
    {
        CoreFramework = 1,
        ExtensibleFramework = 2,
        GPU = 3,
        CSME = 4,
        ModernStandby = 5,
        PMT = 6,
        SocThermal = 7,
        SystemConfig = 8
    }

    private readonly IMisc _swA3MiscData;
    private static bool IsRunOnArmOS;
    private static IDtpLog _log;

    /// <summary>
    /// Per interface, a check delegate and its cached result; null means the check has not run yet.
    /// It is created by the first constructor call and shared by all later instances.
    /// </summary>
    private static Dictionary<SupportedDataRetrievalInterface, (Func<bool> checkFunction, bool? isSupported)>?
        _isInterfaceSupported;

    /// <summary>
    /// Per provider: the hardware ID prefixes to search for, an optional minimum driver version, an
    /// optional cutoff predicate and whether the provider is mandatory. Only CoreFramework and
    /// ExtensibleFramework are mandatory and carry a minimum version, and no entry has a cutoff, so
    /// each cutoff test passes.
    /// </summary>
    private static readonly Dictionary<Provider, (List<string> HardwareIDs, Version? MinimumVersion, Func<bool>? Cutoff
        , bool Mandatory)>
        _providerRequirements = new()
        {
            {
                Provider.CoreFramework, (new List<string>
                {
                    "PCI\\VEN_8086&DEV_461D",
                    "PCI\\VEN_8086&DEV_3258",
                    "PCI\\VEN_8086&DEV_A71D",
                    "PCI\\VEN_8086&DEV_7D03",
                    "PCI\\VEN_8086&DEV_AD03",
                    "PCI\\VEN_8086&DEV_641D",
                    "PCI\\VEN_8086&DEV_B01D"
                }, new Version("2.2.10000.18"), null, true)
            },
            { Provider.ExtensibleFramework, (new List<string> { "SWC\\VID8086_IPFEF_1.0" }, new Version("2.2.10000.18"), null, true) },
            { Provider.GPU, (new List<string> { "SWC\\VID8086_IPFEF_IGCL_PROVIDER_1.0" }, null, null, false) },
            { Provider.CSME, (new List<string> { "SWC\\VID8086_IPFEF_CSME_PROVIDER_1.0" }, null, null, false) },
            { Provider.ModernStandby, (new List<string> { "SWC\\VID8086_IPEF_MODERN_STANDBY_PROVIDER_1.0" }, null, null, false) },
            { Provider.PMT, (new List<string> { "SWC\\VID8086_IPFEF_PMT_PROVIDER_1.0" }, null, null, false) },
            { Provider.SocThermal, (new List<string> { "SWC\\VID8086_IPFEF_SOCTHERMAL_PROVIDER_1.0" }, null, null, false) },
            { Provider.SystemConfig, (new List<string> { "SWC\\VID8086_IPFEF_SYSCONFIG_PROVIDER_1.0" }, null, null, false) }
        };

    /// <summary>
    /// Sets the static architecture flag and logger on every construction, so later instances
    /// overwrite the values that earlier instances stored.
    /// </summary>
    public SupportedInterfaceHelper(IA3Caller? swSmiCaller, IDtpLog log)
    {
        // A null caller only logs an error here; the A3SwSmi check itself does not read the
        // caller.
        if (swSmiCaller != null)
        {
            _swA3MiscData = new  A3CallerMisc(swSmiCaller, log);
        }
        else
        {
            log.Error("A3SwSmi will be evaluated as not supported since swSmiCaller is null");
        }

        IsRunOnArmOS = CheckIfArmOSArchitecture();
        _log = log;

        // The table is static and built only by the first instance, so later instances reuse the
        // first instance's check delegates and any cached results. ByPriority is pre-cached as
        // true and never runs a check.
        _isInterfaceSupported ??= new Dictionary<SupportedDataRetrievalInterface, (Func<bool>, bool?)>
        {
            {SupportedDataRetrievalInterface.A3SwSmi, (IsA3SwSmiSupported, null)},
            {SupportedDataRetrievalInterface.A3Wmi, (IsA3WmiSupported, null)},
            {SupportedDataRetrievalInterface.EcIo, (IsEcIoSupported, null)},
            {SupportedDataRetrievalInterface.EcMmIo, (IsEcMmIoSupported, null)},
            {SupportedDataRetrievalInterface.OsApi, (IsOsApiSupported, null)},
            {SupportedDataRetrievalInterface.Msr, (IsMsrSupported, null)},
            {SupportedDataRetrievalInterface.CpuMmio, ( IsCpuMmioSupported, null)},
            {SupportedDataRetrievalInterface.BiosIntf, (IsBiosIntfSupported, null)},
            {SupportedDataRetrievalInterface.Ipf, (IsIpfSupported, null)},
            { SupportedDataRetrievalInterface.ByPriority, (() => true, true) }
        };
    }

    public bool IsSupported(SupportedDataRetrievalInterface supportedInterface)
    {
        // Throws KeyNotFoundException for an interface that has no entry in the table.
        var interfaceSupport = _isInterfaceSupported![supportedInterface];
        if (interfaceSupport.isSupported != null)
        {
            return interfaceSupport.isSupported.Value;
        }

        var checkFunction = interfaceSupport.checkFunction;

        // The tuple is a value type, so the result set on the local copy must be written back into
        // the dictionary or it would not be cached.
        interfaceSupport.isSupported = checkFunction();
        _isInterfaceSupported[supportedInterface] = (checkFunction, interfaceSupport.isSupported);
        return interfaceSupport.isSupported.Value;
    }

    private static bool IsA3WmiSupported()
    {
        // Checks the manufacturer before the architecture and the WMI probe, so other vendors'
        // machines never run the WMI query.
        if (!IsTorritixPlatform())
        {
            //stop early
            return false;
        }

        if (IsRunOnArmOS)
        {
            return false;
        }

        try
        {
            using var managementClass = new ManagementClass("root\\dcim\\sysman\\diagnostics:LegacyDiags");
            // First throws when the class has no instances, and the catch turns that into false,
            // so support means at least one instance exists.
            using var a3Instance = managementClass.GetInstances().OfType<ManagementObject>().First();
            // WMI A3 supported
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    private static bool IsEcIoSupported()
    {
        if (!IsTorritixPlatform())
        {
            //stop early
            return false;
        }

        if (IsRunOnArmOS)
        {
            return false;
        }

        try
        {
            // Same probe pattern as the A3 WMI check, against a different namespace and class.
            using var managementClass = new ManagementClass("ROOT\\WMI:DDVWmiMethodFunction");
            using var wmiInstance = managementClass.GetInstances().OfType<ManagementObject>().First();
            // EC is supported
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    private static bool IsEcMmIoSupported()
    {
        if (!IsTorritixPlatform())
        {
            //stop early
            return false;
        }

        if (IsRunOnArmOS)
        {
            return false;
        }

        try
        {
            // Any failure, including no instances, missing namespace or access denied, is caught
            // below and reported as unsupported.
            using var mc = new ManagementClass(@"root/dcim/sysman/ecinterface:OpaqueAccess");
            using var instance = mc.GetInstances().OfType<ManagementObject>().First();
            // MMIO EC is supported
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs only the manufacturer match, with no architecture or WMI probe.
    /// </summary>
    private static bool IsBiosIntfSupported()
    {
        return IsTorritixPlatform();
    }

    /// <summary>
    /// Reported as supported on every machine.
    /// </summary>
    private static bool IsOsApiSupported()
    {
        return true;
    }

    private static bool IsMsrSupported()
    {
        return !IsRunOnArmOS;
    }

    private static bool IsCpuMmioSupported()
    {
        return !IsRunOnArmOS;
    }

    /// <summary>
    /// Checks run in order: Arm64, then IPF client construction, then the driver query; an earlier
    /// failure skips the later ones.
    /// </summary>
    private static bool IsIpfSupported()
    {
        if (IsRunOnArmOS)
        {
            return false;
        }

        if (!IpfInitializationTest())
        {
            return false;
        }

        using var driverList = new SmarterWmiHelper2("Win32_PnPSignedDriver").Get();

        // Cross reference installed drivers with Intel Provider information and determine Installation result
        var installationResult = GetProvidersAvailabilities(driverList);

        // An empty driver list counts as supported. Otherwise each mandatory provider must be
        // available; for example, a CoreFramework driver at 2.2.10000.17 is below 2.2.10000.18 and
        // makes the result false. Because of short-circuiting, the lazy provider results are only
        // evaluated when drivers exist.
        return !driverList.Any() || installationResult.Where(a => a.Mandatory).All(a => a.Availability);

        // Constructs a client with an empty JSON object only to see whether construction throws;
        // the instance is discarded.
        bool IpfInitializationTest()
        {
            try
            {
                _ = new IntelIpfClient(_log, "{}");
            }
            catch (Exception ex)
            {
                _log.Debug(ex, "Unable to initialize the IPF client:");
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Result for one provider: Availability is true only when a driver was found with a version,
    /// met any minimum version and passed any cutoff.
    /// </summary>
    internal record ProviderAvailability(Provider Provider, bool Availability, bool Mandatory);

    /// <summary>
    /// Returns a lazy sequence, so driver lookups and logging happen each time it is enumerated,
    /// and the driver list must still be undisposed at that point.
    /// </summary>
    internal static IEnumerable<ProviderAvailability> GetProvidersAvailabilities(DisposableEnumerable<IManagementObjectHelper> driverList)
    {
        if (driverList == null)
        {
            _log.Debug("Unable to get driver list");
            return Array.Empty<ProviderAvailability>();
        }

        return _providerRequirements.Select(provider =>
        {

            // Returns the first driver whose hardware ID starts with one of the provider's IDs, or
            // null.
            var matchingDriver = GetDriverFromHardwareIds(provider.Value.HardwareIDs, driverList);

            var isProviderPresent = VerifyProviderIsPresent(provider.Key, matchingDriver);

            var isVersionOk = provider.Value.MinimumVersion == null ||
                              CheckVersion(matchingDriver, provider.Value.MinimumVersion);

            var isAfterCutoff = provider.Value.Cutoff == null || provider.Value.Cutoff();

            return new ProviderAvailability(provider.Key, isProviderPresent && isVersionOk && isAfterCutoff,
                provider.Value.Mandatory);
        });
    }


    /// <summary>
    /// Returns false without probing anything, so A3SwSmi is always unsupported.
    /// </summary>
    private static bool IsA3SwSmiSupported()
    {
        return false;
    }

    private bool CheckIfArmOSArchitecture()
    {
        return OSArchitecture.GetOSArchitecture() == Architecture.Arm64;
    }

    /// <summary>
    /// Returns null when the key or value is missing, the value is not a string, or opening the
    /// registry throws.
    /// </summary>
    public static string? GetManufacturer()
    {
        try
        {
            using var key = Torritix.Client.Framework.Common.RegistryHelper.OpenRegistryKeyFromFullName("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\SystemInformation");
            return key?.GetValue("SystemManufacturer") as string;
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static bool IsTorritixPlatform()
    {
        var manufacturer = GetManufacturer();
        // Matches by case-insensitive prefix after uppercasing, so "Cyberel Systems" and "torritix
        // inc" both pass.
        return manufacturer is not null && (manufacturer.ToUpperInvariant().StartsWith("TORRITIX") ||
                                          manufacturer.ToUpperInvariant().StartsWith("CYBEREL"));
    }

    public static bool IsTorritixCyberelPlatform()
    {
        var manufacturer = GetManufacturer();
        // Matches only the second prefix accepted by IsTorritixPlatform.
        return manufacturer is not null && (manufacturer.ToUpperInvariant().StartsWith("CYBEREL"));
    }

    internal static bool VerifyProviderIsPresent(Provider provider, IManagementObjectHelper? driver)
    {
        // Presence requires both a matched driver and a non-null DriverVersion value.
        if (driver == null)
        {
            _log.Debug($"{provider} provider driver is not found");
            return false;
        }

        var driverVersion = driver.GetValueOrDefault<string>("DriverVersion", null);

        if (driverVersion == null)
        {
            _log.Debug($"Unable to get {provider} provider driver version");
            return false;
        }

        _log.Debug($"{provider} provider driver version {driverVersion}");

        return true;
    }

    internal static IManagementObjectHelper? GetDriverFromHardwareIds(List<string> hardwareIds, DisposableEnumerable<IManagementObjectHelper> driverList)
    {
        // Tries the IDs in list order, and the first ID with any match wins. A lookup that throws
        // is logged and the next ID is tried. The error text names the core framework no matter
        // which provider is being looked up.
        foreach (var id in hardwareIds)
        {
            try
            {
                var matchingDrivers = driverList
                    .Where(d => d.GetValueOrDefault<string>("HardWareID", null)?
                                    .StartsWith(id, StringComparison.OrdinalIgnoreCase) == true)
                    .ToList();

                if (matchingDrivers is { Count: > 0 })
                {
                    // Only logs a warning about the ambiguity; it does not pick one match over
                    // another.
                    if (matchingDrivers.Count > 1)
                    {
                        _log.Warning("More than one driver matched h/w id " +id);
                    }
                    return matchingDrivers.First();
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Exception while getting core framework driver");
            }
        }

        return null;
    }

    internal static bool CheckVersion(IManagementObjectHelper? driver, Version minimumVersion)
    {
        if (driver == null)
        {
            _log.Error("Driver parameter is null.");
            return false;
        }

        // Unreachable from GetProvidersAvailabilities, which only calls this with a non-null
        // minimum version.
        if (minimumVersion == null)
        {
            _log.Error("MinimumVersion parameter is null.");
            return false;
        }
         
        var driverVersion = driver.GetValueOrDefault<string>("DriverVersion", null);

        if (string.IsNullOrEmpty(driverVersion))
        {
            _log.Debug("Unable to get driver version.");
            return false;
        }

        if (Version.TryParse(driverVersion, out var version))
        {
            _log.Debug($"Installed driver version: {version}, Minimum required version: {minimumVersion}");

            // Version components left out of the string compare lower than given ones, so
            // "2.2.10000" is below 2.2.10000.18 and fails the check.
            return version >= minimumVersion;
        }

        _log.Error("Invalid driver version format: " + driverVersion);
        return false;
    }


}
