/*
 * Collects static processor details on Windows and packages each processor as a timestamped
 * collection item. GetCpuInformation queries Win32_Processor and gathers cache sizes from
 * Win32_CacheMemory, an Intel ME firmware check and the processor features kernel32 reports; these
 * three are computed once and applied to every processor. Each processor entry is keyed by the
 * number in its DeviceId. That number also selects its cache group, its SMBIOS extended core
 * counts and its base frequency from the platform services. Microcode revisions are converted from
 * registry byte arrays, and the core generation is parsed from the processor name.
 */
using System;
using System.Linq;
using PInvoke;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.Client.Framework.Common;
using Microsoft.Win32;
using System.Collections.Generic;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Plugins;

public sealed class CpuStaticInfoRetriever:DebugExProperty, ICpuStaticInfoRetriever
{
    private readonly IDtpLog _log;

    /// <summary>
    /// Exceptions whose HResult equals this value are logged and skipped per WMI entry instead of
    /// rethrown, in both GetAllCacheMemory and GetCpuInformation.
    /// </summary>
    private const int WBEM_E_NOT_FOUND = unchecked((int)0x80131501);


    /// <summary>
    /// Constructor to initialize IDtpLog
    /// </summary>
    /// <param name="log">The logger for writing to the event log</param>
    /// <param name="cps">The CommonPlatformServices instance for accessing CPU capability</param>
    public CpuStaticInfoRetriever(IDtpLog log, ICommonPlatformServices cps):base(log)
    {
        _log = log;
        _cps = cps;
    }

    /// <summary>
    /// May be null; then the SMBIOS counts come out null and GetBaseFrequency catches the resulting
    /// exception and returns null.
    /// </summary>
    private readonly ICommonPlatformServices? _cps;

    private readonly IKernel32Service _kernel32 = new Kernel32Service();

    private readonly IRegistryService _registry = new RegistryService();

    /// <summary>
    /// Purpose text is matched against these levels by substring; an entry matching none of them is
    /// only logged.
    /// </summary>
    private readonly HashSet<string> _validCacheMemoryPurposes = [
        "L1",
        "L2",
        "L3",
    ];

    /// <summary>
    /// Convert a nullable integer to nullable uint, by safe cast.
    /// </summary>
    /// <param name="number">to be converted.</param>
    /// <returns>converted result.</returns>
    private uint? NullableIntToNullableUint(int? number) => (number >= 0) ? ((uint?)number) : null;

    /// <summary>
    /// Load cache memory info from CIM and group them by the cache purposes.
    /// </summary>
    /// <returns>The dictionary maps index, purpose and sequential cache size into CPU.</returns>
    private Dictionary<int, Dictionary<string, List<uint>>> GetAllCacheMemory() {
        // Entries are grouped into CPUs by enumeration order alone: a new group starts at the
        // first matched entry and whenever L1 follows a different level. For L1, L1, L2, L3, L1,
        // L1, L2, L3 this yields keys 0 and 1, each with two L1 sizes and one L2 and one L3 size.
        // GetCpuInformation later looks these keys up with the number parsed from each processor's
        // DeviceId.
        using var managementObjects = new SmarterWmiHelper2("root\\cimv2", "Win32_CacheMemory").Get();

        // -1 means no group exists yet, so the first matched entry always opens group 0 and
        // cachemem is assigned before the TryGetValue below uses it.
        int currentCpu = -1;
        string? previousPurpose = null;
        Dictionary<string, List<uint>>? cachemem = null;
        var ret = new Dictionary<int, Dictionary<string, List<uint>>>();

        foreach (var managementObject in managementObjects ?? Enumerable.Empty<IManagementObjectHelper>())
        {
            try
            {
                // A missing Purpose becomes "N/A", which matches no level and falls through to the
                // debug log.
                string purpose = managementObject.GetValueOrDefault("Purpose", default(string)) ?? "N/A";
                string? matchedPurpose = _validCacheMemoryPurposes.Where(p => purpose.Contains(p)).FirstOrDefault();

                if (matchedPurpose != null)
                {
                    if (currentCpu == -1 || ((matchedPurpose == "L1") && (matchedPurpose != previousPurpose)))
                    {
                        ret[++currentCpu] = cachemem = new Dictionary<string, List<uint>>();
                    }

                    if (!cachemem!.TryGetValue(matchedPurpose, out List<uint>? cache))
                    {
                        cache = cachemem[matchedPurpose] = new List<uint>();
                    }

                    // A missing InstalledSize adds 0 rather than skipping, so list positions still
                    // follow enumeration order.
                    cache.Add(managementObject.GetValueOrDefault("InstalledSize", (uint)0));
                    // Only matched entries update previousPurpose, so unmatched entries between
                    // two L1 entries don't split a group.
                    previousPurpose = matchedPurpose;
                }
                else
                {
                    _log.Debug($"GetAllCacheMemory: unexpected 'Purpose' from Win32_CacheMemory: {purpose}");
                }
            }
            catch (Exception ex) when (ex.HResult == WBEM_E_NOT_FOUND)
            {
                // An entry failing with this HResult is skipped and the loop continues; any other
                // exception is logged and rethrown, ending the whole collection.
                _log.Error("Failure during the collection of CPU information.").Debug($"GetAllCacheMemory: skip invalid wmi query result");
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of CPU information.").Debug($"{nameof(GetAllCacheMemory)}: unexpected exception is thrown: {ex}");
                throw;
            }
        }

        return ret;
    }

    /// <summary>
    /// Check vPro support status
    /// </summary>
    /// <returns>vPro support status</returns>
    private static bool IsVProSupported()
    {
        try
        {
            // Support is reported when the first ME_System instance has a non-empty FWVersion; any
            // exception thrown here yields false.
            using (var managementObjects = new SmarterWmiHelper2(@"root\Intel_ME", "ME_System").Get())
            {
                return !string.IsNullOrEmpty(managementObjects.FirstOrDefault().GetValueOrDefault("FWVersion", default(string)));
            }
        }
        catch { }

        return false;
    }

    /// <summary>
    /// Gets the information about the CPU
    /// </summary>
    /// <returns>An array of information about the CPU.</returns>
    public List<CollectionDatatypeItem<CpuStaticInfo>> GetCpuInformation()
    {
        // One timestamp, taken before any query, is shared by every returned item.
        var collectionTime = DateTimeOffset.UtcNow;

        using var managementObjects = new SmarterWmiHelper2("root\\cimv2", "Win32_Processor").Get();
        // Cache groups, vPro status and feature names are gathered once and reused for every
        // processor entry.
        var cachemem = GetAllCacheMemory();
        var isVProSupported = IsVProSupported();
        // Every ProcessorFeature enum value is probed, and the names of those reported present are
        // kept.
        var supportedCapability = Enum.GetValues(typeof(Kernel32.ProcessorFeature))
            .OfType<Kernel32.ProcessorFeature>()
            .Where(f => _kernel32.IsProcessorFeaturePresent(f))
            .Select(f => f.ToString())
            .ToArray();

        var instances = new Dictionary<int, CpuStaticInfo>();
        foreach (var managementObject in managementObjects ?? Enumerable.Empty<IManagementObjectHelper>())
        {
            // Records the current step so the log written before a rethrow names where the failure
            // occurred.
            string? function = null;
            try
            {
                function = "validate CPU name";

                // Collect and validate basic CPU information
                var cpuName = managementObject.GetValueOrDefault("Name", default(string));
                // Decoded before validation, so names of entries that are later skipped are still
                // decoded and logged.
                var coreGen = GetIntelCoreGeneration(cpuName);
                var cpuDeviceId = managementObject.GetValueOrDefault("DeviceId", default(string));
                // Accepts DeviceIds of the form CPU followed by an integer, e.g. CPU1 gives
                // instance 1. An entry failing this check, or repeating an instance already seen,
                // is skipped without logging.
                if (!string.IsNullOrEmpty(cpuDeviceId) &&
                    cpuDeviceId.StartsWith("CPU") &&
                    cpuDeviceId.Length >= "CPU".Length + 1 &&
                    int.TryParse(cpuDeviceId.Substring("CPU".Length), out int cpuInstance) &&
                    !instances.ContainsKey(cpuInstance))
                {
                    function = "query CPU data from WMI";

                    var cpuInfo = new CpuStaticInfo()
                    {
                        Description = "CPU",
                        Name = cpuName,
                        Manufacturer = managementObject.GetValueOrDefault("Manufacturer", default(string)),
                        SocketDesignation = managementObject.GetValueOrDefault("SocketDesignation", default(string)),
                        ProcessorId = managementObject.GetValueOrDefault("ProcessorId", default(string)),
                        Generation = coreGen,
                        MaxClockSpeedMHz = managementObject.GetValueOrDefault("MaxClockSpeed", 0U),
                        NumberOfCores = managementObject.GetValueOrDefault("NumberOfCores", 0U),
                        NumberOfEnabledCores = managementObject.GetValueOrDefault("NumberOfEnabledCore", 0U),
                        NumberOfLogicalProcessors = managementObject.GetValueOrDefault("NumberOfLogicalProcessors", 0U),
                        CPUVProSupport = isVProSupported,
                    };

                    // Add the supported capability
                    if ((supportedCapability is not null) && supportedCapability.Any())
                    {
                        cpuInfo.Capability.Add(supportedCapability);
                    }

                    // Collect and validate cache memory information
                    function = "obtain the size of CPU caches";
                    // With no cache group for this instance the cache fields keep their defaults.
                    // When a group lacks L1 a single 0 is added, and only the first L2 and L3
                    // sizes are kept.
                    if (cachemem!.TryGetValue(cpuInstance, out Dictionary<string, List<uint>>? caches))
                    {
                        cpuInfo.Level1CacheSizeInKb.AddRange(caches.TryGetValue("L1", out List<uint>? l1) ? l1 : [0]);
                        cpuInfo.Level2CacheSizeInKb = caches.TryGetValue("L2", out List<uint>? l2) ? l2.FirstOrDefault() : null;
                        cpuInfo.Level3CacheSizeInKb = caches.TryGetValue("L3", out List<uint>? l3) ? l3.FirstOrDefault() : null;
                    }

                    // Collect and validate CPS and registry information
                    function = "obtain data from CPS/BIOS";
                    // A null link in the chain or a negative count leaves each of these counts
                    // null.
                    cpuInfo.NumberOfExtendedCores = NullableIntToNullableUint(_cps?.SmBiosInstance?.GetNumberOfExtendedCores(cpuInstance));
                    cpuInfo.NumberOfEnabledExtendedCores = NullableIntToNullableUint(_cps?.SmBiosInstance?.GetNumberOfEnabledExtendedCores(cpuInstance));
                    cpuInfo.NumberOfExtendedLogicalProcessors = NullableIntToNullableUint(_cps?.SmBiosInstance?.GetNumberOfExtendedLogicalProcessors(cpuInstance));

                    function = "obtain data from registry";
                    // Read and convert the registry values into CpuStaticInfo to avoid unauthorized modify the instance returned.
                    cpuInfo.BiosMicrocodeRevision = ToMicrocodeRevision(_registry.GetValue<byte[]>(@"HKLM\HARDWARE\DESCRIPTION\System\CentralProcessor\0", "Previous Update Revision"));

                    cpuInfo.CurrentMicrocodeRevision = ToMicrocodeRevision(_registry.GetValue<byte[]>(@"HKLM\HARDWARE\DESCRIPTION\System\CentralProcessor\0", "Update Revision"));

                    // Get base frequency
                    cpuInfo.BaseFrequency = GetBaseFrequency(cpuInstance);

                    // Add CPU instance to the collection
                    function = "check duplication of CPU instance";
                    // Cannot collide, because the instance was checked with ContainsKey before
                    // entering this block.
                    instances.Add(cpuInstance, cpuInfo);
                }
            }
            catch (Exception ex) when (ex.HResult == WBEM_E_NOT_FOUND)
            {
                // Skips this processor and keeps the ones already collected.
                _log.Error("Failure during the collection of CPU information.").Debug(ex, "GetCpuInformation: skip invalid wmi query result");
            }
            catch (Exception ex)
            {
                // Any other failure is logged with the recorded step and rethrown, so no partial
                // list is returned.
                _log.Error("Failure during the collection of CPU information.").Debug(ex, $"{nameof(GetCpuInformation)}: {function}");
                throw;
            }
        }

        // Convert the collection of CPU information to a list and return.
        return instances
            .Select(i => new CollectionDatatypeItem<CpuStaticInfo>(i.Value, new ItemId($"Cpu_{i.Key}"), collectionTime))
            .ToList();
    }

    /// <summary>
    /// Convert byte array to microcode revision.
    /// </summary>
    /// <param name="byteArray">The byte array converted.</param>
    /// <returns>The converted microcode revision.</returns>
    private uint? ToMicrocodeRevision(byte[]? byteArray)
    {
        // Null or empty input skips conversion and is logged as invalid.
        if (byteArray?.Any() == true)
        {
            try
            {
                // Leading zero bytes are dropped only in whole four-byte groups, and trailing zero
                // bytes are trimmed, before packing. Example: [0, 0, 0, 0, 0, 0x01, 0, 0] becomes
                // [0, 0x01] and is read little-endian on Windows as 0x0100 = 256.
                var byteSpan = new ReadOnlySpan<byte>(byteArray);
                // Counts the leading zeros and rounds down to a multiple of four, e.g. 5 or 7
                // leading zeros drop 4 bytes and 9 drop 8; an all-zero array of 8 bytes drops all
                // 8 and ends as 0.
                int leadingZeroGroups = (byteSpan.Length - byteSpan.TrimStart((byte)0).Length) / 4 * 4;
                byte[] sanitizedArray = [.. byteSpan.Slice(leadingZeroGroups).TrimEnd((byte)0)];
                _log.Debug($"after trimmed: [{string.Join(", ", sanitizedArray)}]");

                // More than four significant bytes cannot fit a uint; the exception is caught
                // below and turns into null.
                if (sanitizedArray.Length > 4)
                {
                    throw new Sdk.Exceptions.DtpException($"{nameof(ToMicrocodeRevision)} - trimmed length ({sanitizedArray.Length}) should always <= {4}. Input: [{string.Join(", ", byteArray)}]");
                }

                // Shorter results are padded on the right with zeros to four bytes and read in the
                // machine's byte order, e.g. [0x2A] gives 42 on little-endian Windows.
                return BitConverter.ToUInt32([.. sanitizedArray.Concat(Enumerable.Repeat((byte)0, 4 - sanitizedArray.Length)).ToArray()]);
            }
            catch(Exception e)
            {
                _log.Error("Failure during the collection of CPU information.").Debug(e, nameof(ToMicrocodeRevision));
                return null;
            }
        }

        _log.Error("Failure during the collection of CPU information.").Debug($"{nameof(ToMicrocodeRevision)} - input byte array is not valid");
        return null;
    }

    /// <summary>
    /// Decode the core generation from the given model name.
    /// </summary>
    /// <param name="modelName">The given model name to be decoded.</param>
    /// <returns>The core generation</returns>
    private uint? GetIntelCoreGeneration(string? modelName)
    {
        if (string.IsNullOrWhiteSpace(modelName))
        {
            return default;
        }

        var strCmpType = StringComparison.InvariantCultureIgnoreCase;
        // Names without Intel, compared ignoring case, yield null.
        if (!modelName.Contains("Intel", strCmpType))
        {
            _log.Debug($"core generation decoding is invalid for non-Intel processors: {modelName}");
            return default;
        }

        // "i#-" where # is the core-class number is listed in the patterns.
        var matchedPattern = new List<string>() { "i3-", "i5-", "i7-", "i9-" }
            .FirstOrDefault(pattern => modelName.Contains(pattern, strCmpType));
        // Only names containing i3-, i5-, i7- or i9- continue; the first listed pattern found is
        // used.
        if (matchedPattern == null)
        {
            _log.Debug($"core generation decoding is invalid for non-core processors: {modelName}");
            return default;
        }

        var invalidCorePatterns = new List<string>()
        {
            "i3-N", // i.e. Intel N Series processors like N150, N200, N250, N300, N305, N355
        };
        // Also compared ignoring case, so an i3-n name is excluded too.
        if (invalidCorePatterns.Any(pattern => modelName.Contains(pattern, strCmpType)))
        {
            _log.Debug($"core generation decoding is invalid for special core processoers: {modelName}");
            return default;
        }

        var strValue = new System.Text.StringBuilder();
        // Digits are read from just after the first occurrence of the pattern up to the first
        // non-digit, e.g. i7-12700K gives 12700.
        int index = modelName.IndexOf(matchedPattern, strCmpType) + matchedPattern.Length;
        while (index < modelName.Length)
        {
            var ch = modelName[index];
            if (!char.IsDigit(ch))
            {
                break;
            }

            strValue.Append(ch);
            ++index;
        }

        string str = strValue.ToString();
        // Only 4- or 5-digit model numbers are decoded; i7-920 gives 920 and returns null. The
        // length cap also keeps uint.Parse within range.
        if ((str.Length > 5) || (str.Length < 4))
        {
            _log.Error($"failed to decode core generation: {modelName}");
            return default;
        }

        uint value = uint.Parse(str);
        // Integer division keeps the leading digits: 12700 → 12, 8650 → 8, 1135 → 1.
        uint? coreGeneration = value / 1000;

        // The leading digits of the model number denote the core generation.
        if ((coreGeneration >= 3 && coreGeneration <= 5) ||
            (coreGeneration >= 6 && coreGeneration <= 9) ||
            (coreGeneration >= 10 && coreGeneration <= 13) ||
            coreGeneration == 14)
        {
            // Generations 3 through 14 are returned directly.
            return coreGeneration;
        }
        else if (coreGeneration >= 15)
        {
            _log.Error($"core generation decoding for core 15 or later is not implemented: {modelName}");
            return default;
        }
        else if (coreGeneration == 1)
        {
            // Known four-digit models whose first two digits denote the generation.
            var knownFourDigitModels = new HashSet<uint>([
                     1005, 1035, 1065, 1110, 1120, 1115, 1125, 1130,  1135, 1140,  1145, 1160, 1165, 1180, 1185,
                     1210, 1215, 1220, 1230, 1235, 1240, 1245, 1250,  1255, 1260,  1265, 1270, 1280, 1305, 1315,
                     1320, 1334, 1335, 1340, 1345, 1350, 1355, 1360,  1365, 1370
            ]);
            // Four-digit models starting with 1 can't be split by /1000, so only listed values are
            // divided by 100, e.g. 1135 → 11. An unlisted value leaves null, which is logged and
            // returned.
            coreGeneration = knownFourDigitModels.Contains(value) ? (value / 100) : null;

            if (coreGeneration == null)
            {
                _log.Error($"failed to decode core generation: {modelName}");
            }
        }
        else
        {
            // Reached when the quotient is 0 or 2, e.g. a model number 2500 gives 2.
            _log.Error($"exceptional model in core generation decoding: {modelName}");
            return default;
        }

        return coreGeneration;
    }

    /// <summary>
    /// Get the base frequency from CPS API.
    /// </summary>
    /// <param name="cpuIndex">The index of CPU.</param>
    /// <returns>The value indicates the base frequency. Null means failure got.</returns>
    private uint? GetBaseFrequency(int cpuIndex)
    {
        try
        {
            // Returns null unless the platform services report the Ipf interface. A null _cps
            // throws here, and the catch below also turns that into null.
            if (!(_cps!.GetSupportedInterfaces().Contains(SupportedDataRetrievalInterface.Ipf)))
            {
                return null;
            }

            // The CPU is chosen by its position in the enumeration, so an index past the end gives
            // null.
            return _cps
                ?.EnumerateCpus()
                ?.ElementAtOrDefault(cpuIndex)
                ?.MaxNonTurboFrequency;
        }
        catch (Exception ex)
        {
            _log.Error(ex, $"Failed to get base frequency at CPU {cpuIndex}");
            return null;
        }
    }

    private class Kernel32Service: IKernel32Service
    {
        public bool IsProcessorFeaturePresent(Kernel32.ProcessorFeature feature)
        {
            // Forwards directly to the PInvoke Kernel32 call.
            return Kernel32.IsProcessorFeaturePresent(feature);
        }
    }

    private class RegistryService: IRegistryService
    {
        public TResult? GetValue<TResult>(string strKey, string name)
        {
            using RegistryKey? objKey = RegistryHelper.OpenRegistryKeyFromFullName(strKey);
            // A value stored with a type other than TResult comes back as default, e.g. a DWORD
            // read as byte[] gives null.
            object? value = objKey!.GetValue(name);
            return ((value is TResult result)) ? result : default;
        }
    }
}
