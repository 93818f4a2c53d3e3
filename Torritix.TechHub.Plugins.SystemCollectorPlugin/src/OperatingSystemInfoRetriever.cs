/*
 * Builds one snapshot of Windows operating system settings from four kinds of source: registry
 * values under HKLM, WMI queries against Win32_OperatingSystem and Win32_Desktop, COM objects for
 * Task Scheduler, the firewall and File History, and .NET environment, region and culture APIs.
 * GetOperatingSystemInfo is the public entry point. It fills most fields in an object initializer,
 * then runs ordered post-steps in the With callback, where later steps read fields that earlier
 * steps set. Most helpers catch their own exceptions, log them and return an empty string, 0 or
 * null. The static probes are wrapped by GetValue, so a failing source leaves a default field
 * instead of aborting the snapshot.
 */
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Win32;
using PInvoke;
using NetFwTypeLib;
using Type = System.Type;

namespace Torritix.TechHub.Plugins;

/// <summary>
///     Operating Systen Information Retriever
/// </summary>
public class OperatingSystemInfoRetriever : DebugExProperty, IOperatingSystemInfoRetriever
{
    /// <summary>
    /// FillWindowsDefragmentationInfo compares this with the defrag task's LastTaskResult; on a
    /// match LastDefragmentTime is set to null instead of the task's LastRunTime.
    /// </summary>
    private const uint ScheduledTaskHasNotRun = 0x00041303;
    /// <summary>
    /// These paths include the hive name because RegistryHelper.OpenRegistryKeyFromFullName opens a
    /// key from its full name.
    /// </summary>
    private const string CurrentVersionKeyPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";
    private const string UacRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System";
    private const string SystemRestoreRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\SystemRestore";
    private const string OobeEndTimeRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\OOBE\Stats";
    /// <summary>
    /// IsWindowsFirewallEnabled resolves this ProgID with Type.GetTypeFromProgID and creates the
    /// COM object from it.
    /// </summary>
    private const string NetworkFirewallManagerProgID = "HNetCfg.FwMgr";
    private const string Win32DesktopWMIClass = "Win32_Desktop";
    private const string ScreenSaverProperty = "ScreenSaverActive";
    /// <summary>
    /// Both tags are appended to Capability on every snapshot GetOperatingSystemInfo returns.
    /// </summary>
    private readonly string[] _operatingSystemCapabilities = { "OperatingSystem", "Software" };
    private readonly IDtpLog _log;

    /// <summary>
    /// Keyed by CurrentBuildNumber exactly as the registry string reads, for example "19045" gives
    /// Codename "22H2" and MarketName "October 2022 Update". The lookup is only made when
    /// CurrentMajorVersionNumber is "10", and the table includes the 22000 and later builds.
    /// </summary>
    private readonly Dictionary<string, WindowsEdition> _windows10Editions = new()
    {
        { "10240", new WindowsEdition { Key = "th1", BuildNumber = "10240", Version = "1507", Codename = "TH1 (Threshold 1)", MarketName = "RTM" } },
        { "10586", new WindowsEdition { Key = "th2", BuildNumber = "10586", Version = "1511", Codename = "TH2 (Threshold 2)", MarketName = "November Update" } },
        { "14393", new WindowsEdition { Key = "rs1", BuildNumber = "14393", Version = "1607", Codename = "RS1 (RedStone 1)", MarketName = "Anniversary Update" } },
        { "15063", new WindowsEdition { Key = "rs2", BuildNumber = "15063", Version = "1703", Codename = "RS2 (RedStone 2)", MarketName = "Creators Update" } },
        { "16299", new WindowsEdition { Key = "rs3", BuildNumber = "16299", Version = "1709", Codename = "RS3 (RedStone 3)", MarketName = "Fall Creators Update" } },
        { "17134", new WindowsEdition { Key = "rs4", BuildNumber = "17134", Version = "1803", Codename = "RS4 (RedStone 4)", MarketName = "April 2018 Update" } },
        { "17763", new WindowsEdition { Key = "rs5", BuildNumber = "17763", Version = "1809", Codename = "RS5 (RedStone 5)", MarketName = "October 2018 Update" } },
        { "18362", new WindowsEdition { Key = "19h1", BuildNumber = "18362", Version = "1903", Codename = "19H1", MarketName = "May 2019 Update" } },
        { "18363", new WindowsEdition { Key = "19h2", BuildNumber = "18363", Version = "1909", Codename = "19H2", MarketName = "November 2019 Update" } },
        { "19041", new WindowsEdition { Key = "20h1", BuildNumber = "19041", Version = "2004", Codename = "20H1", MarketName = "May 2020 Update" } },
        { "19042", new WindowsEdition { Key = "20h2", BuildNumber = "19042", Version = "20H2", Codename = "20H2", MarketName = "October 2020 Update" } },
        { "19043", new WindowsEdition { Key = "21h1", BuildNumber = "19043", Version = "21H1", Codename = "21H1", MarketName = "May 2021 Update" } },
        { "19044", new WindowsEdition { Key = "21h2", BuildNumber = "19044", Version = "21H2", Codename = "21H2", MarketName = "November 2021 Update" } },
        { "19045", new WindowsEdition { Key = "22h2", BuildNumber = "19045", Version = "22H2", Codename = "22H2", MarketName = "October 2022 Update" } },
        { "22000", new WindowsEdition { Key = "21h2", BuildNumber = "22000", Version = "21H2", Codename = "Sun Valley", MarketName = "Windows 11" } },
        { "22621", new WindowsEdition { Key = "22h2", BuildNumber = "22621", Version = "22H2", Codename = "Sun Valley 2", MarketName = "Windows 11 2022 Update" } },
        { "22631", new WindowsEdition { Key = "23h2", BuildNumber = "22631", Version = "23H2", Codename = "Sun Valley 3", MarketName = "Windows 11 2023 Update" } },
        { "26100", new WindowsEdition { Key = "24h2", BuildNumber = "26100", Version = "24H2", Codename = "Hudson Valley", MarketName = "Windows 11 2024 Update" } }
    };

    /// <summary>
    /// Passes the log to the base class and keeps its own reference for the helpers' error
    /// reporting.
    /// </summary>
    public OperatingSystemInfoRetriever(IDtpLog log)
        : base(log)
    {
        _log = log;
    }

    /// <summary>
    /// Returns (Codename, MarketName) for a build found in _windows10Editions, and two empty
    /// strings for an unknown build. A null build number makes TryGetValue throw
    /// ArgumentNullException; that is caught and logged and also gives the empty pair. The caller
    /// deconstructs the tuple straight into Codename and MarketName.
    /// </summary>
    private Tuple<string, string> GetCodeNameAndMarketName(string? currentOSBuildNumber)
    {
        try
        {
            if (_windows10Editions.TryGetValue(currentOSBuildNumber, out var edition))
            {
                return Tuple.Create(edition.Codename, edition.MarketName);
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Operating System information.")
                .Debug($"{nameof(GetCodeNameAndMarketName)}: An exception occurred while lookup by the key {currentOSBuildNumber} : {ex}");
        }

        return Tuple.Create(string.Empty, string.Empty);
    }

    /// <summary>
    /// Any exception from opening the key or reading the value is logged and turned into an empty
    /// string, so callers get a value they can assign without a null check.
    /// </summary>
    private string ReadStringValueFromRegistry(string path, string name)
    {
        try
        {
            using var regKey = RegistryHelper.OpenRegistryKeyFromFullName(path);
            return RegistryHelper.GetRegKeyString(regKey, name);
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Operating System information.")
                .Debug(e, $"{nameof(ReadStringValueFromRegistry)}: An exception occurred while reading registry value under {path}");
            return string.Empty;
        }
    }

    /// <summary>
    /// Same pattern as the string reader, but a failure returns 0, so a failed read and a stored 0
    /// look the same to callers. Results are compared with 0 or 1 or turned into strings such as
    /// "0".
    /// </summary>
    private int ReadIntegerValueFromRegistry(string path, string name)
    {
        try
        {
            using var regKey = RegistryHelper.OpenRegistryKeyFromFullName(path);
            return RegistryHelper.GetRegKeyInt(regKey, name);
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Operating System information.")
                .Debug(e, $"{nameof(ReadIntegerValueFromRegistry)}: An exception occurred while reading registry value under {path}.");
            return 0;
        }
    }

    /// <summary>
    /// Decodes the binary EndTimeStamp value as eight 16-bit fields in machine byte order and reads
    /// the result as UTC. Bytes 4 and 5 are not read. A missing value, a null key or date parts out
    /// of range throw; that is caught and gives null, as does data shorter than 16 bytes.
    /// </summary>
    private Timestamp? ReadOobeEndTimeFromRegistry()
    {
        try
        {
            using var regKey = RegistryHelper.OpenRegistryKeyFromFullName(OobeEndTimeRegistryPath);
            var timestampBinary = (byte[])regKey.GetValue("EndTimeStamp");
            // 16 bytes is exactly eight 16-bit fields, so this check keeps the read at offset 14
            // inside the array.
            if (timestampBinary.Length < 16)
            {
                _log.Error("Failure during the collection of Operating System information.")
                    .Debug($"{nameof(ReadOobeEndTimeFromRegistry)}: The binary data from registry is malformed.");
                return null;
            }

            // DateTimeKind.Utc is required because Timestamp.FromDateTime rejects DateTime values
            // of any other kind.
            return Timestamp.FromDateTime(new DateTime(
                BitConverter.ToUInt16(timestampBinary, 0), // Year
                BitConverter.ToUInt16(timestampBinary, 2), // Month
                BitConverter.ToUInt16(timestampBinary, 6), // Day
                BitConverter.ToUInt16(timestampBinary, 8), // Hour
                BitConverter.ToUInt16(timestampBinary, 10), // Minute
                BitConverter.ToUInt16(timestampBinary, 12), // Second
                BitConverter.ToUInt16(timestampBinary, 14), // Millisecond
                DateTimeKind.Utc));
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Operating System information.")
                .Debug(e, $"{nameof(ReadOobeEndTimeFromRegistry)}: An exception occurred while reading registry value under {OobeEndTimeRegistryPath}.");
            return null;
        }
    }

    /// <summary>
    /// Returns SerialNumber from the first Win32_OperatingSystem instance. When there is no
    /// instance, the NotSupportedException is caught by this method's own handler, so the failure
    /// is logged twice and an empty string is returned.
    /// </summary>
    private string GetSerialNumber()
    {
        try
        {
            using var wmi = new WmiHelper(@"ROOT\CIMV2", "Win32_OperatingSystem");
            // A null Collection and an empty result both fail this pattern, so only an existing
            // first instance reaches the property reads.
            if (wmi.Collection?.OfType<ManagementObject>().ToList().FirstOrDefault() is not { } collection)
            {
                _log.Error("Failure during the collection of Operating System information.")
                    .Debug("Unknown error during WMI query");
                throw new NotSupportedException("Unknown error during WMI query");
            }

            return collection.GetValueOrDefault<string>("SerialNumber");
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Operating System information.")
                .Debug(e, $"{nameof(GetSerialNumber)}: An exception occurred while accessing WMI.");
            return string.Empty;
        }
    }

    /// <summary>
    /// Writes WMI properties into the given info in place. Any exception stops at that point:
    /// fields already assigned keep their values and the later ones stay as they were.
    /// </summary>
    private void FillInByWMI(OperatingSystemInfo info)
    {
        try
        {
            using var wmi = new WmiHelper(@"ROOT\CIMV2", "Win32_OperatingSystem");
            if (wmi.Collection?.OfType<ManagementObject>().ToList().FirstOrDefault() is not { } collection)
            {
                _log.Error("Failure during the collection of Operating System information.")
                    .Debug("Unknown error during WMI query");
                throw new NotSupportedException("Unknown error during WMI query");
            }

            info.Name = collection.GetValueOrDefault<string>("Caption");
            info.OSArchitecture = collection.GetValueOrDefault<string>("OSArchitecture");
            info.Manufacturer = collection.GetValueOrDefault<string>("Manufacturer");
            info.Version = collection.GetValueOrDefault<string>("Version");
            // Entries are appended to MUILanguage, not replaced, and GetOperatingSystemInfo later
            // uses the first one in OSVersion.
            info.MUILanguage.AddRange(collection.GetValueOrDefault<string[]>("MUILanguages"));

            info.OSLanguage = collection.GetValueOrDefault<string>("OSLanguage");
            var localeString = collection.GetValueOrDefault<string>("Locale");
            // Locale is parsed as hex, for example "0409" gives 1033 and LocaleName "English
            // (United States)". A string that is not hex leaves LocaleName null. A parsed ID with
            // no known culture makes GetCultureInfo throw, which skips the service pack and
            // InstallDate steps.
            var isLocaleNumeric = int.TryParse(localeString, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out var locale);
            info.Locale = localeString;
            info.LocaleName = isLocaleNumeric ? CultureInfo.GetCultureInfo(locale).EnglishName : null;

            info.ServicePackMajorVersion = collection.GetValueOrDefault<string>("ServicePackMajorVersion");
            info.ServicePackMinorVersion = collection.GetValueOrDefault<string>("ServicePackMinorVersion");

            // InstallDate is only a fallback, used when the registry OOBE time was missing. This
            // works because GetOperatingSystemInfo sets OobeDate before it calls this method.
            if (info.OobeDate is null)
            {
                // ConvertToUtcDateTime has to produce a UTC-kind value; otherwise
                // Timestamp.FromDateTime throws and the catch below logs it.
                info.OobeDate = Timestamp.FromDateTime(collection.GetValueOrDefault<string>("InstallDate")
                    .ConvertToUtcDateTime());
            }
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Operating System information.")
                .Debug(e, $"{nameof(FillInByWMI)}: An exception occurred while accessing WMI.");
        }
    }

    /// <summary>
    /// Runs the probe and turns any exception into a logged default. The default is null for
    /// reference types and for bool?, but false for a plain bool, so a failed screensaver probe
    /// reads as not active.
    /// </summary>
    private T? GetValue<T>(Func<T?> func, string fieldName)
    {
        try
        {
            return func();
        }
        catch (Exception err)
        {
            _log.Error(err, $"failed to get {fieldName}");
            return default;
        }
    }

    /// <summary>
    /// The direct reads in this method are not guarded the way the helpers are. An exception from
    /// opening CurrentVersionKeyPath, from the region and culture lookups, or from creating the
    /// Task Scheduler object reaches the caller.
    /// </summary>
    public OperatingSystemInfoEx GetOperatingSystemInfo()
    {
        object? productId = null;
        // The return value is discarded. The amount is in kilobytes and is divided by 1024 twice
        // with integer division, so 16777216 KB gives 16 and 8388607 KB gives 7.
        _ = Kernel32.GetPhysicallyInstalledSystemMemory(out var totalPhysicalRamAmountSizeInKB);
        // Read once before the object is built. Restore points count as enabled only when the
        // value is exactly 1, so a missing value or a failed read (0) gives false.
        var restoreSessionInterval = ReadIntegerValueFromRegistry(SystemRestoreRegistryPath, "RPSessionInterval");
        // ProductId is read here as a raw object; a null key or a missing value becomes an empty
        // string through ??= before ToString is called.
        using (var currentVersionKey = RegistryHelper.OpenRegistryKeyFromFullName(CurrentVersionKeyPath))
        {
            if (currentVersionKey is not null)
            {
                productId = currentVersionKey.GetValue("ProductId");
            }

            productId ??= string.Empty;
        }

        // Initializer values are computed in order. Integer registry values are stored as strings,
        // so a failed read appears as "0". UAC counts as disabled when enablelua is 0, which
        // includes a failed read. KernelVersion joins Version.Major with Version.MajorRevision,
        // not Minor. The four probes go through GetValue, so their COM or WMI failures become
        // defaults.
        return new OperatingSystemInfoEx
        {
            CollectionTime = DateTimeOffset.UtcNow,
            InstanceId = "OperatingSystem",
            Info = new OperatingSystemInfo
            {
                // HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion
                EditionID = ReadStringValueFromRegistry(CurrentVersionKeyPath, "EditionID"),
                BuildBranch = ReadStringValueFromRegistry(CurrentVersionKeyPath, "BuildBranch"),
                ReleaseId = ReadStringValueFromRegistry(CurrentVersionKeyPath, "ReleaseId"),
                DisplayVersion = ReadStringValueFromRegistry(CurrentVersionKeyPath, "DisplayVersion"),
                CurrentMajorVersionNumber = ReadIntegerValueFromRegistry(CurrentVersionKeyPath, "CurrentMajorVersionNumber").ToString(),
                CurrentMinorVersionNumber = ReadIntegerValueFromRegistry(CurrentVersionKeyPath, "CurrentMinorVersionNumber").ToString(),
                CurrentBuildNumber = ReadStringValueFromRegistry(CurrentVersionKeyPath, "CurrentBuildNumber"),
                UpdateBuildRevision = ReadIntegerValueFromRegistry(CurrentVersionKeyPath, "UBR").ToString(),
                SystemDirectory = Environment.SystemDirectory,
                WindowsDirectory = Environment.GetEnvironmentVariable("windir"),
                ProductID = productId.ToString(),
                Countrycode = RegionInfo.CurrentRegion.TwoLetterISORegionName,
                CountryName = RegionInfo.CurrentRegion.EnglishName,
                Platform = Environment.OSVersion.Platform.ToString(),
                MaximumOsMemoryInGigabytes = totalPhysicalRamAmountSizeInKB / 1024 / 1024,
                IsUserAccessControlDisabled = ReadIntegerValueFromRegistry(UacRegistryPath, "enablelua") == 0,
                IsSystemRestorePointEnabled = restoreSessionInterval == 1,
                UserLocale = (uint?)CultureInfo.CurrentCulture?.LCID,
                UserLocaleName = CultureInfo.CurrentCulture.EnglishName,
                KernelVersion = $"{Environment.OSVersion.Version.Major}.{Environment.OSVersion.Version.MajorRevision}",
                KernelArchitecture = RuntimeInformation.OSArchitecture.ToString(),
                OSDistribution = GetValue(GetOperatingSystemEdition, nameof(OperatingSystemInfo.OSDistribution)),
                ScreenSaverEnabled = GetValue(IsScreensaverActive, nameof(OperatingSystemInfo.ScreenSaverEnabled)),
                FileHistoryBackup = GetValue(IsFileHistoryBackUpEnabled, nameof(OperatingSystemInfo.FileHistoryBackup)),
                IsWindowsFirewallEnabled = GetValue(IsWindowsFirewallEnabled, nameof(IsWindowsFirewallEnabled))
            }
        }.With(it =>
        {
            //Major and Minor versions
            it.Info.CurrentVersion =
                it.Info.CurrentMajorVersionNumber +
                "." +
                it.Info.CurrentMinorVersionNumber;
            // Adds each element of the array as a separate Capability entry.
            it.Info.Capability.Add(_operatingSystemCapabilities);
            // Must come before FillInByWMI, which only uses WMI InstallDate when OobeDate is still
            // null here.
            it.Info.OobeDate = ReadOobeEndTimeFromRegistry();
            // Sets Name, OSArchitecture and MUILanguage, which the OSVersion line below needs, so
            // it has to run first.
            FillInByWMI(it.Info);
            FillWindowsDefragmentationInfo(it.Info);
            // Compares the string form of the registry integer. Any other major version leaves
            // Codename and MarketName unset.
            if (it.Info.CurrentMajorVersionNumber == "10")
            {
                (it.Info.Codename, it.Info.MarketName) = GetCodeNameAndMarketName(it.Info.CurrentBuildNumber);
            }

            // When the registry has no DisplayVersion, the codename is used instead; for example
            // build 17763 gives "RS5 (RedStone 5)". If both are missing the field stays empty.
            it.Info.DisplayVersion = string.IsNullOrEmpty(it.Info.DisplayVersion)
                ? it.Info.Codename
                : it.Info.DisplayVersion;
            // For example Name "Microsoft Windows 10 Pro", architecture "64-bit" and first MUI
            // language "en-US" give "Microsoft Windows 10 Pro[64-bit OS][System Locale en-US]".
            // Missing parts appear as empty text.
            it.Info.OSVersion =
                $"{it.Info.Name}[{it.Info.OSArchitecture} OS][System Locale {it.Info.MUILanguage.FirstOrDefault()}]";
            it.Info.GeoLocationId = GetGeoIdOfCurrentRegion();
        });
    }

    /// <summary>
    /// Creates the Task Scheduler COM object from its CLSID, connects, and opens the Defrag folder
    /// and its ScheduledDefrag task. It then records whether the task is enabled and scheduled and,
    /// when defrag is not running, its last and next run times. Failures after creation are logged
    /// by message only. Every COM object obtained is released in finally.
    /// </summary>
    private void FillWindowsDefragmentationInfo(OperatingSystemInfo operatingSystemInfo)
    {
        var taskService = (TaskScheduler.TaskScheduler)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0F87369F-A4E5-4CFC-BD3E-73E6154572DD")));
        TaskScheduler.ITaskFolder? folder = null;
        TaskScheduler.IRegisteredTask? task = null;

        try
        {
            taskService.Connect();
            if (taskService.Connected)
            {
                folder = taskService.GetFolder(@"Microsoft\Windows\Defrag");
                if (folder is not null)
                {
                    task = folder.GetTask("ScheduledDefrag");
                    if (task is not null)
                    {
                        // Defrag counts as running if the task state says so or if any process
                        // named "defrag" exists.
                        var isTaskRunning = task.State == TaskScheduler._TASK_STATE.TASK_STATE_RUNNING;
                        if (!isTaskRunning)
                        {
                            isTaskRunning = Process.GetProcessesByName("defrag").Length > 0;
                        }

                        operatingSystemInfo.IsWindowsDefragmentEnabled = task.Enabled;
                        // Compares in UTC, so the task counts as scheduled only when its next run
                        // lies in the future.
                        operatingSystemInfo.IsWindowsDefragmentScheduled = task.NextRunTime.ToUniversalTime() > DateTime.UtcNow;
                        // While defrag is running, LastDefragmentTime and NextDefragmentTime are
                        // left unset.
                        if (!isTaskRunning)
                        {
                            operatingSystemInfo.LastDefragmentTime = task.LastTaskResult == ScheduledTaskHasNotRun ? null : ConvertToTimestamp(task.LastRunTime);
                            // Against the local clock, a next run time that is not in the future
                            // gives null.
                            operatingSystemInfo.NextDefragmentTime = task.NextRunTime > DateTime.Now ? ConvertToTimestamp(task.NextRunTime) : null;
                        }
                    }
                }
            }

        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Operating System information.").Debug($"{nameof(FillWindowsDefragmentationInfo)}: {ex.Message}, skip to next.");
        }
        finally
        {
            // Objects are released in the reverse order they were obtained. The service is always
            // released because it was created before the try.
            if (task is not null)
            {
                Marshal.ReleaseComObject(task);
            }

            if (folder is not null)
            {
                Marshal.ReleaseComObject(folder);
            }

            Marshal.ReleaseComObject(taskService);
        }
    }

    /// <summary>
    /// ToUniversalTime treats an Unspecified-kind value as local time and returns a UTC-kind value,
    /// which Timestamp.FromDateTime requires. A null input stays null.
    /// </summary>
    private static Timestamp? ConvertToTimestamp(DateTime? timeSource)
    {
        return timeSource == null ? null : Timestamp.FromDateTime(timeSource.Value.ToUniversalTime());
    }

    /// <summary>
    /// With throwOnError false, an unregistered ProgID gives a null type, so CreateInstance throws
    /// ArgumentNullException and GetValue turns that into null. A null at any step of the policy
    /// chain also gives null.
    /// </summary>
    private static bool? IsWindowsFirewallEnabled()
    {
        var firewallManagerType = Type.GetTypeFromProgID(NetworkFirewallManagerProgID, false);
        var firewallManager = (INetFwMgr?)Activator.CreateInstance(firewallManagerType);
        return firewallManager?.LocalPolicy?.CurrentProfile?.FirewallEnabled;
    }

    /// <summary>
    /// Maps the OperatingSystemSKU number, as a string, to edition text; for example "48" gives
    /// "Windows Professional", and any unlisted number gives "Undefined". With no instance, the
    /// indexer on a null result throws and GetValue returns null.
    /// </summary>
    private static string GetOperatingSystemEdition()
    {
        using var searcher = new ManagementObjectSearcher(@"ROOT\CIMV2", "SELECT OperatingSystemSKU FROM Win32_OperatingSystem");
        // Cast is deferred, so FirstOrDefault, Any and the foreach below each enumerate the
        // collection separately.
        var resultCollection = searcher.Get()?.Cast<ManagementObject>();

        try
        {
            return resultCollection?.FirstOrDefault()!["OperatingSystemSKU"].ToString() switch
            {
                "0" => "Undefined",
                "1" => "Ultimate Edition",
                "2" => "Home Basic Edition",
                "3" => "Home Premium Edition",
                "4" => "Enterprise Edition",
                "6" => "Business Edition",
                "7" => "Windows Server Standard Edition (Desktop Experience installation)",
                "8" => "Windows Server Datacenter Edition (Desktop Experience installation)",
                "9" => "Small Business Server Edition",
                "10" => "Enterprise Server Edition",
                "11" => "Starter Edition",
                "12" => "Datacenter Server Core Edition",
                "13" => "Standard Server Core Edition",
                "14" => "Enterprise Server Core Edition",
                "17" => "Web Server Edition",
                "19" => "Home Server Edition",
                "20" => "Storage Express Server Edition",
                "21" => "Windows Storage Server Standard Edition (Desktop Experience installation)",
                "22" => "Windows Storage Server Workgroup Edition (Desktop Experience installation)",
                "23" => "Storage Enterprise Server Edition",
                "24" => "Server For Small Business Edition",
                "25" => "Small Business Server Premium Edition",
                "27" => "Windows Enterprise Edition",
                "28" => "Windows Ultimate Edition",
                "29" => "Windows Server Web Server Edition (Server Core installation)",
                "36" => "Windows Server Standard Edition without Hyper-V",
                "37" => "Windows Server Datacenter Edition without Hyper-V (full installation)",
                "38" => "Windows Server Enterprise Edition without Hyper-V (full installation)",
                "39" => "Windows Server Datacenter Edition without Hyper-V (Server Core installation)",
                "40" => "Windows Server Standard Edition without Hyper-V (Server Core installation)",
                "41" => "Windows Server Enterprise Edition without Hyper-V (Server Core installation)",
                "42" => "Microsoft Hyper-V Server",
                "43" => "Storage Server Express Edition (Server Core installation)",
                "44" => "Storage Server Standard Edition (Server Core installation)",
                "45" => "Storage Server Workgroup Edition (Server Core installation)",
                "46" => "Storage Server Workgroup Edition (Server Core installation)",
                "48" => "Windows Professional",
                "50" => "Windows Server Essentials (Desktop Experience installation)",
                "63" => "Small Business Server Premium (Server Core installation)",
                "64" => "Windows Compute Cluster Server without Hyper-V",
                "97" => "Windows RT",
                "101" => "Windows Home",
                "103" => "Windows Professional with Media Center",
                "104" => "Windows Mobile",
                "123" => "Windows IoT (Internet of Things) Core",
                "143" => "Windows Server Datacenter Edition (Nano Server installation)",
                "144" => "Windows Server Standard Edition (Nano Server installation)",
                "147" => "Windows Server Datacenter Edition (Server Core installation)",
                "148" => "Windows Server Standard Edition (Server Core installation)",
                _ => "Undefined"
            };
        }
        finally
        {
            // Dispose of each ManagementObject safely
            if (resultCollection?.Any() == true)
            {
                foreach (var mgmtObj in resultCollection)
                {
                    mgmtObj?.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// GeoId of the current region, or null with a logged error if the region lookup throws.
    /// </summary>
    private int? GetGeoIdOfCurrentRegion()
    {
        try
        {
            return RegionInfo.CurrentRegion.GeoId;
        }
        catch (Exception err)
        {
            _log.Error("Failure during the collection of Operating System information.")
                .Debug(err, $"{nameof(GetGeoIdOfCurrentRegion)}: An exception occurred while accessing CurrentRegion.");
            return null;
        }
    }

    private static bool IsScreensaverActive()
    {
        using var results = new SmarterWmiHelper(Win32DesktopWMIClass).Get();
        var desktop = results?.FirstOrDefault(x => x.GetPropertyValue("Name").ToString().Equals(Environment.UserDomainName + @"\" + Environment.UserName));
        return desktop != null && desktop.GetValueOrDefault(ScreenSaverProperty, false);
    }

    /// <summary>
    /// Creates the File History configuration object from its CLSID. Any status other than
    /// FHBackupStatus.Enabled is reported as "Disabled". If the object is not an IFhConfigMgr, the
    /// null-forgiving call throws and GetValue returns null.
    /// </summary>
    private static string IsFileHistoryBackUpEnabled()
    {
        var type = Type.GetTypeFromCLSID(new Guid("ED43BB3C-09E9-498a-9DF6-2177244C6DB4"));
        var configMgr = Activator.CreateInstance(type) as IFhConfigMgr;
        configMgr!.GetBackupStatus(out var pdwStatus);
        return pdwStatus != FHBackupStatus.Enabled ? "Disabled" : "Enabled";
    }

    /// <summary>
    /// One row of the build table; GetCodeNameAndMarketName reads Codename and MarketName from it.
    /// </summary>
    private class WindowsEdition
    {
        public string? Key { get; set; }

        public string? BuildNumber { get; set; }

        public string? Version { get; set; }

        public string? Codename { get; set; }

        public string? MarketName { get; set; }
    }
}
