/*
 * Collects per-monitor information on Windows from the monitor service's registry enumeration,
 * each monitor's EDID, WMI queries and the display-configuration and display-device APIs, and
 * returns it from GetAllMonitors as one event-args item per monitor. For each index under the
 * monitor Enum key, CreateMonitorInfoExByIndex parses the EDID, then FillDriverData adds driver
 * and resolution data and sets DeviceKey, which FillMonitorId, the item id and the
 * internal-monitor check all read afterwards. Any failure for one monitor is logged and that
 * monitor is skipped rather than failing the whole list. StartUp and CloseDown wire and release
 * the device-change and resume listeners only when the process runs in session 0; those listeners
 * raise MonitorInfoChangeRaised without data so subscribers call GetAllMonitors again.
 */
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Interfaces;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Win32;
using PInvoke;
using static PInvoke.User32;

namespace Torritix.TechHub.Plugins
{
    public partial class MonitorInfoRetriever : DebugExProperty, IMonitorInfoRetriever
    {
        /// <summary>
        /// Key under which the monitor service lists its device instance ids as values named "0",
        /// "1", ... alongside a "Count" value; every per-index lookup in this class starts here.
        /// </summary>
        private const string MonitorEnumRegistryPath = "HKLM\\System\\CurrentControlSet\\Services\\monitor\\Enum";
        private const string ControlSetEnumRegistryPath = "SYSTEM\\CurrentControlSet\\Enum";
        /// <summary>
        /// Relative path joined with a device's Driver value to reach the driver's class key, where
        /// DriverVersion, DriverDate and ProviderName are read.
        /// </summary>
        private const string ControlClassEnumRegistryPath = @"System\CurrentControlSet\Control\Class";
        private const string FontDpiRegistryPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\FontDPI";
        private const string LogPixelsRegistryKey = "LogPixels";

        private readonly IDtpLog _log;
        private readonly IAgent _agent;
        private readonly CancellationToken _cancellationToken;
        private readonly object _getAllMonitorsLock;
        /// <summary>
        /// Each read runs the full display-configuration query again, so two reads in one
        /// expression make two queries.
        /// </summary>
        private uint? InternalMonitorId => GetInternalMonitorId();
        /// <summary>
        /// Used by DeviceChangeEventHandler to drop device-change events whose interface class is
        /// not a monitor.
        /// </summary>
        private readonly Dictionary<Guid, string> _monitorDevInterfaceClassDictionary;
        /// <summary>
        /// Pairs the monitor interface class with the device-path prefix that the Event_StartUp
        /// predicate compares, case-insensitively, against the first '#'-separated part of the
        /// notified path.
        /// </summary>
        private readonly List<(Guid, string)> _supportedDeviceList;
        private IEventListener _monitorEventListener;
        private IEventListener _resumeEventListener;
        /// <summary>
        /// Non-null while a delayed change notification is pending; RaiseMonitorInfoChangeTask uses
        /// it to collapse bursts of events into one raise.
        /// </summary>
        private Task _raiseMonitorInfoChangeTask;

        public MonitorInfoRetriever(IAgent agent, IDtpLog log, CancellationToken cancellationToken = default) : base(log)
        {
            // Serializes GetAllMonitors so concurrent callers never walk the registry, WMI and
            // display APIs at the same time.
            _getAllMonitorsLock = new object();
            _monitorDevInterfaceClassDictionary = new Dictionary<Guid, string>
            {
                { GUID_DEVINTERFACE_MONITOR, "Monitor" }
            };
            _supportedDeviceList = new List<(Guid, string)>
            {
                (GUID_DEVINTERFACE_MONITOR, "DISPLAY")
            };
            _agent = agent;
            _log = log;
            _cancellationToken = cancellationToken;
        }

        public void StartUp()
        {
            // Listeners are only wired in session 0; in any other session no change events are
            // raised, but GetAllMonitors still works on demand.
            if (_inSessionZero)
            {
                Event_StartUp();
            }
        }

        public void CloseDown()
        {
            if (_inSessionZero)
            {
                Event_CloseDown();
            }
        }

        private byte[] GetEDIDByIndex(int index)
        {
            // The index selects the value named by that number under the monitor Enum key; its
            // string is a device instance id such as the one in the GetHardwareIdByIndex example,
            // used to build the Device Parameters path.
            using var monitorEnumKey = RegistryHelper.OpenRegistryKeyFromFullName(MonitorEnumRegistryPath);
            var deviceId = RegistryHelper.GetRegKeyString(monitorEnumKey, $"{index}", "");
            var monitorDeviceKeyPath = $"HKLM\\SYSTEM\\CurrentControlSet\\Enum\\{deviceId}\\Device Parameters";
            using var monitorDeviceKey = RegistryHelper.OpenRegistryKeyFromFullName(monitorDeviceKeyPath);
            if (monitorDeviceKey == null)
            {
                _log.Error("Failure during the collection of Monitor information.")
                     .Warning($"GetEDIDByIndex: Registry {monitorDeviceKeyPath} cannot be opened.");
                return null;
            }

            var EDIDValue = monitorDeviceKey.GetValue("EDID");
            if (EDIDValue == null)
            {
                _log.Error("Failure during the collection of Monitor information.")
                     .Warning($"GetEDIDByIndex: Registry value EDID does not exist under {monitorDeviceKeyPath}.");
                return null;
            }

            // A value that exists but is not binary also yields null here, without a log entry.
            return EDIDValue as byte[];
        }

        private static string GetHardwareIdByIndex(int index)
        {
            string deviceKeyPath;
            using (var monitorEnumKey = RegistryHelper.OpenRegistryKeyFromFullName(MonitorEnumRegistryPath))
            {
                // The null-forgiving operators mean a missing key throws instead of returning
                // empty; the caller's catch in CreateMonitorInfoExByIndex turns that into a
                // skipped monitor.
                var deviceId = RegistryHelper.GetRegKeyString(monitorEnumKey!, $"{index}", "");
                deviceKeyPath = $"HKLM\\SYSTEM\\CurrentControlSet\\Enum\\{deviceId}";
            }
            using var deviceKey = RegistryHelper.OpenRegistryKeyFromFullName(deviceKeyPath);
            var hardwareId = (deviceKey!.GetValue("HardwareID") as string[])?.FirstOrDefault();
            if (string.IsNullOrEmpty(hardwareId))
            {
                return string.Empty;
            }

            // E.g DISPLAY\AUS27D5\5&19e98bad&0&UID8388688
            var backslashIndex = hardwareId.IndexOf('\\');
            // Only the first segment is dropped: for the example, the result is
            // AUS27D5\5&19e98bad&0&UID8388688, which becomes the monitor Name.
            if (backslashIndex != -1)
            {
                hardwareId = hardwareId[(backslashIndex + 1)..];
            }
            return hardwareId;
        }

        private void FillDriverData(int index, MonitorInfo monitorInfo)
        {
            const string shortDatePattern = "MM-dd-yyyy";
            // DriverDate is stored month-first with dashes, so parsing uses this pattern rather
            // than the current culture.
            var usDtfi = new DateTimeFormatInfo { ShortDatePattern = shortDatePattern };
            using var monitorEnum = RegistryHelper.OpenRegistryKeyFromFullName(MonitorEnumRegistryPath);

            var deviceId = RegistryHelper.GetRegKeyString(monitorEnum, $"{index}", "");
            var deviceKeyPath = $"{ControlSetEnumRegistryPath}\\{deviceId}";
            // The Driver value is the driver's class-key subpath; it is reused both to read driver
            // properties and to find the matching display device for the resolution.
            var driverClassId = RegistryHelper.GetRegKeyString(deviceKeyPath, "Driver", "");

            var svc = RegistryHelper.GetRegKeyString(deviceKeyPath, "Service", "");
            var driverPath = WmiQueryHelper.QuerySystemDriverProperty(svc);

            var driverClassPath = $"{ControlClassEnumRegistryPath}\\{driverClassId}";
            var driverVersion = RegistryHelper.GetRegKeyString(driverClassPath, "DriverVersion", "");
            var driverDate = RegistryHelper.GetRegKeyString(driverClassPath, "DriverDate", "");
            var driverProvider = RegistryHelper.GetRegKeyString(driverClassPath, "ProviderName", "");

            monitorInfo.DriverVersion = driverVersion;
            monitorInfo.DriverPath = driverPath;
            monitorInfo.DriverProvider = driverProvider;
            // DeviceKey is the device instance id; FillMonitorId and the item id built in
            // CreateMonitorInfoExByIndex both depend on it being set here first.
            monitorInfo.DeviceKey = deviceId;

            // Kind is forced to UTC because Protobuf's Timestamp.FromDateTime rejects non-UTC
            // values; if parsing fails DriverDate stays unset.
            if (DateTime.TryParse(driverDate, usDtfi, DateTimeStyles.None, out var date))
            {
                monitorInfo.DriverDate = Timestamp.FromDateTime(DateTime.SpecifyKind(date, DateTimeKind.Utc));
            }

            // The driver class id is matched against each attached monitor's DeviceKey from
            // EnumDisplayDevices to pick the device whose current mode is read.
            var screenResolution = GetScreenResolution(driverClassId);
            if (screenResolution != null)
            {
                monitorInfo.HorizontalResolution = screenResolution?.HorizontalResolution;
                monitorInfo.VerticalResolution = screenResolution.VerticalResolution;
                monitorInfo.BitsPerPixel = screenResolution.BitsPerPel;
                monitorInfo.DisplayFrequencyInHz = screenResolution.DisplayFrequency;
            }
            else
            {
                _log.Error("Failure during the collection of Monitor information.").Warning($"No screen resolution data found for the monitor with index {index}");
            }

            // Registry.LocalMachine renders as its hive name, turning the relative path into the
            // full name the helper expects.
            using var deviceKeyFullName = RegistryHelper.OpenRegistryKeyFromFullName($"{Registry.LocalMachine}\\{deviceKeyPath}");
            var instanceHardwareID = (string[])deviceKeyFullName.GetValue("HardwareID");
            monitorInfo.HardwareId = instanceHardwareID.FirstOrDefault();
        }

        /// <summary>
        /// Builds one monitor's event args, or returns null when the EDID cannot be read or any
        /// step throws, so GetAllMonitors can skip that index.
        /// </summary>
        private IMonitorInfoRetriever.MonitorInfoRaisedEventArgs CreateMonitorInfoExByIndex(int index)
        {
            try
            {
                // Captured before any collection work, so the reported collection time marks the
                // start of this monitor's read.
                var now = DateTimeOffset.UtcNow;
                var edidBuffer = GetEDIDByIndex(index);
                if (edidBuffer == null)
                {
                    _log.Trace($"{nameof(CreateMonitorInfoExByIndex)}: Fail to retrieve EDID with index {index}");
                    return null;
                }

                var refreshHz = string.Empty;

                var edidParser = new EdidParser(edidBuffer);

                // Only the first display controller configuration is used, so every monitor in one
                // GetAllMonitors call gets the same refresh rate in PreferredTimingMode.
                using var queryResults = new SmarterWmiHelper("root\\CIMV2", "Win32_DisplayControllerConfiguration").Get();
                var screen = queryResults?.ToList()?.FirstOrDefault();
                if (screen != null)
                {
                    refreshHz = screen.GetValueOrDefault<string>("RefreshRate");
                }

                // An empty hardware id falls back to a positional name, so index 2 becomes
                // "Monitor2".
                var deviceName = GetHardwareIdByIndex(index);

                MonitorInfo info = new()
                {
                    Name = string.IsNullOrEmpty(deviceName) ? $"Monitor{index}" : deviceName,
                    Description = "Monitor",

                    IsTorritixMonitor = edidParser.TorritixMonitor,

                    ModelName = edidParser.ModelName,
                    SerialNumber = edidParser.Serial,
                    HasServiceTag = edidParser.HasServiceTag,
                    VendorSpecificData = edidParser.VendorData,
                    WidthInMillimeters = edidParser.WidthInMillimeters,
                    HeightInMillimeters = edidParser.HeightInMillimeters,
                    DiagonalInInches = edidParser.DiagonalInInches,
                    TextDpi = ReadIntegerValueFromRegistry(FontDpiRegistryPath, LogPixelsRegistryKey),
                    ManufacturedYear = edidParser.ManufactureYear,
                    ManufacturedWeek = edidParser.ManufactureWeek,
                    ManufacturedWeekYear = edidParser.ManufacturedWeekYear,
                    PreferredTimingMode = edidParser.PreferredHorizontalVerticalPixels + "@" + refreshHz + "Hz",

                    SignalType = (SignalType)System.Enum.Parse(typeof(SignalType), Convert.ToInt32(edidParser.IsDigital) + 1 + ""),
                    DisplayFrequencyType = (DisplayFrequencyType)System.Enum.Parse(typeof(DisplayFrequencyType), Convert.ToInt32(edidParser.IsDisplayContinuousFrequency) + 1 + ""),
                    IsPreferredTimingModeIncludesNativeInformation = edidParser.IsPreferredTimingModeIncludesNativeInformation,
                    IsStandardSRgbColorSpace = edidParser.IsStandardSRgbColorSpace,
                    IsActiveOffSupported = edidParser.IsActiveOffSupported,
                    IsSuspendModeSupported = edidParser.IsSuspendModeSupported,
                    IsStandbyModeSupported = edidParser.IsStandbyModeSupported,
                    EdidVersion = edidParser.EdidVersion.ToString(),
                    GammaValue = edidParser.GammaValue,
                };

                info.Capability.Add("Monitor");

                if (edidParser.DviStandardSupportCode != null)
                {
                    // The nullable code plus one is concatenated to text, so code 0 parses as
                    // member "1" and code 3 as member "4".
                    info.DviStandardSupport = (DviStandardSupport)System.Enum.Parse(typeof(DviStandardSupport), edidParser.DviStandardSupportCode + 1 + "");
                }

                if (edidParser.ColorBitDepthCode != null)
                {
                    info.ColorBitDepth = (ColorBitDepth)System.Enum.Parse(typeof(ColorBitDepth), edidParser.ColorBitDepthCode + 1 + "");
                }

                // Digital and analog EDIDs share one enum by offsetting digital codes by ten: a
                // digital code 1 becomes 11, then 12 after the +1 below, while an analog code 1
                // becomes 2.
                var encodingCode = edidParser.IsDigital ? edidParser.ColorEncodingFormatCode + 10 : edidParser.ColorEncodingFormatCode;
                info.ColorEncodingFormat = (ColorEncodingFormat)System.Enum.Parse(typeof(ColorEncodingFormat), encodingCode + 1 + "");

                // Order matters: FillDriverData sets DeviceKey, which FillMonitorId needs, and
                // FillMonitorId hashes EDID fields already set by the initializer above.
                FillDriverData(index, info);
                FillMonitorId(info.DeviceKey, info);

                // For the example device key, dropping "DISPLAY" and turning backslashes into
                // underscores gives _AUS27D5_5&19e98bad&0&UID8388688, so the id becomes
                // Monitor_AUS27D5_5&19e98bad&0&UID8388688; without a key it is "Monitor_" plus
                // Name.
                var suffixBody = string.IsNullOrWhiteSpace(info.DeviceKey)
                    ? "_" + info.Name
                    : info.DeviceKey.Replace("DISPLAY", "", StringComparison.OrdinalIgnoreCase).Replace("\\", "_");

                // The internal flag holds when the internal target id appears after "UID" in the
                // device key: id 8388688 matches a key ending in UID8388688.
                info.IsInternalMonitor = InternalMonitorId.HasValue && info.DeviceKey.Contains("UID" + Convert.ToString(InternalMonitorId));

                return new IMonitorInfoRetriever.MonitorInfoRaisedEventArgs(new ItemId("Monitor" + suffixBody), info, now);
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of Monitor information.").Warning(ex, $"{nameof(CreateMonitorInfoExByIndex)}: An exception occurred while creating MonitorInfoRaisedEventArgs");
                return null;
            }
        }

        /// <summary>
        /// Determines if a video output is internal (embedded DisplayPort, embedded UDI or an internal connection)
        /// </summary>
        private static bool IsInternalVideoOutput(DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY videoOutputTechnologyType)
        {
            return videoOutputTechnologyType is
                DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY.DISPLAYCONFIG_OUTPUT_TECHNOLOGY_DISPLAYPORT_EMBEDDED or /* 11 = embedded DisplayPort. */
                DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY.DISPLAYCONFIG_OUTPUT_TECHNOLOGY_UDI_EMBEDDED or /* 13 = embedded UDI. */
                DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY.DISPLAYCONFIG_OUTPUT_TECHNOLOGY_INTERNAL; /* 0x80000000 */
        }

        /// <summary>
        /// Returns the internal MonitorId
        /// </summary>
        /// <returns>The internal MonitorId</returns>
        [SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code", Justification = "False alarm")]
        private uint? GetInternalMonitorId()
        {
            var pathCount = 0u;
            var modeCount = 0u;
            // First call only reports how many path and mode entries the active configuration
            // needs, so the buffers can be sized before the real query.
            if (GetDisplayConfigBufferSizes(QDC_FLAGS.QDC_ONLY_ACTIVE_PATHS, ref pathCount, ref modeCount) != 0)
            {
                _log.Trace("GetInternalMonitorId: Fail to retrieve display config buffer size.");
                return null;
            }

            var pathInfoPointer = IntPtr.Zero;
            var modeInfoPointer = IntPtr.Zero;
            try
            {
                // Unmanaged buffers are sized as entry count times the marshalled struct size; the
                // mode buffer is filled by QueryDisplayConfig but only path entries are read.
                pathInfoPointer = Marshal.AllocHGlobal((int)pathCount * Marshal.SizeOf(typeof(DISPLAYCONFIG_PATH_INFO)));
                modeInfoPointer = Marshal.AllocHGlobal((int)modeCount * Marshal.SizeOf(typeof(DISPLAYCONFIG_MODE_INFO)));

                // The counts are passed by reference and updated to the entries actually written,
                // so the loop below walks the returned path count.
                if (QueryDisplayConfig(QDC_FLAGS.QDC_ONLY_ACTIVE_PATHS, ref pathCount, pathInfoPointer, ref modeCount, modeInfoPointer,
                    IntPtr.Zero) != 0)
                {
                    _log.Trace("GetInternalMonitorId: Fail to query display config.");
                    return null;
                }

                var pathInfoArray = new DISPLAYCONFIG_PATH_INFO[pathCount];
                // Returns the target id of the first active path whose output technology is
                // internal; with none, the loop ends and null is returned after cleanup.
                foreach (var i in Enumerable.Range(0, (int)pathCount))
                {
                    var size = Marshal.SizeOf(typeof(DISPLAYCONFIG_PATH_INFO));
                    // Each entry is copied out of the unmanaged buffer at offset index times
                    // struct size, so entry 2 starts at 2 * size bytes.
                    pathInfoArray[i] =
                        (DISPLAYCONFIG_PATH_INFO)Marshal.PtrToStructure(pathInfoPointer + (i * size), typeof(DISPLAYCONFIG_PATH_INFO));

                    if (IsInternalVideoOutput(pathInfoArray[i].TargetInfo.OutputTechnology))
                    {
                        return pathInfoArray[i].TargetInfo.Id;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes a null id, so the internal-monitor flag ends up false
                // rather than failing the monitor.
                _log.Trace("GetInternalMonitorId: " + ex.Message);
            }
            finally
            {
                // The finally block frees both buffers even on the early returns inside the try;
                // freeing an unallocated zero pointer does nothing.
                Marshal.FreeHGlobal(pathInfoPointer);
                Marshal.FreeHGlobal(modeInfoPointer);
            }

            return null;
        }

        /// <summary>
        /// This method retrieves the EDID information about all monitors.
        /// </summary>
        public List<IMonitorInfoRetriever.MonitorInfoRaisedEventArgs> GetAllMonitors()
        {
            lock (_getAllMonitorsLock)
            {
                // Count 0 or a missing value yields an empty list; indexes run from 0 to Count -
                // 1, matching the numbered values under the monitor Enum key.
                var count = RegistryHelper.GetRegKeyInt("System\\CurrentControlSet\\Services\\monitor\\Enum", "Count", 0);
                _log.Info($"{nameof(GetAllMonitors)}: The number of active monitor is {count}.");
                List<IMonitorInfoRetriever.MonitorInfoRaisedEventArgs> monitorInfoRaisedEventArgs = new(count);
                for (var index = 0; index < count; index++)
                {
                    // A null result means that monitor could not be read; it is left out, so the
                    // list can hold fewer items than Count.
                    var args = CreateMonitorInfoExByIndex(index);
                    if (args == null)
                    {
                        _log.Error("Failure during the collection of Monitor information.").Warning($"{nameof(GetAllMonitors)}: Fail to get monitor{index} info, skip to next.");
                        continue;
                    }
                    monitorInfoRaisedEventArgs.Add(args);
                }

                return monitorInfoRaisedEventArgs;
            }
        }

        private static int ReadIntegerValueFromRegistry(string path, string name)
        {
            using var key = RegistryHelper.OpenRegistryKeyFromFullName(path);
            // Returns 0 when the value is absent, which is what TextDpi receives in that case.
            return RegistryHelper.GetRegKeyInt(key, name, 0);
        }

        private ScreenResolution GetScreenResolution(string displayDeviceKey)
        {
            // The API requires the struct size field set before the call; the same struct is
            // reused for adapters and monitors.
            DisplayDevice dd = new()
            {
                SizeOfStruct = Marshal.SizeOf<DisplayDevice>()
            };

            try
            {
                uint id = 0;
                // The outer loop enumerates display adapters starting at index 0 and stops when
                // the API returns false past the last adapter.
                while (EnumDisplayDevices(null, id++, ref dd, 0))
                {
                    // The adapter name is copied before the inner loop, because the inner calls
                    // overwrite dd with monitor data.
                    var deviceName = dd.DeviceName;
                    uint monitorid = 0;

                    // The inner loop enumerates monitors attached to that adapter; the first whose
                    // DeviceKey contains the driver class id wins, and its adapter's current
                    // settings are returned.
                    while (EnumDisplayDevices(deviceName, monitorid++, ref dd, 0))
                    {
                        if (dd.DeviceKey.Contains(displayDeviceKey, StringComparison.OrdinalIgnoreCase))
                        {
                            return GetCurrentResolutionSettings(deviceName);
                        }
                    }

                    // The size field is reset before the next adapter query because dd was last
                    // filled by the monitor enumeration.
                    dd.SizeOfStruct = Marshal.SizeOf<DisplayDevice>();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of Monitor information.")
                     .Warning(ex, $"{nameof(displayDeviceKey)}: An exception occurred while fetching screen resolution");
            }
            return null;
        }

        private static ScreenResolution GetCurrentResolutionSettings(string deviceName)
        {
            var mode = -2;
            DevMode devMode = new()
            {
                Size = (ushort)Marshal.SizeOf<DevMode>()
            };

            // Returns null when the settings cannot be read for that adapter name, which
            // FillDriverData logs as missing resolution data.
            if (EnumDisplaySettings(deviceName, mode, ref devMode))
            {
                var screenResolution = new ScreenResolution
                {
                    HorizontalResolution = devMode.PelsWidth,
                    VerticalResolution = devMode.PelsHeight,
                    BitsPerPel = devMode.BitsPerPel,
                    DisplayFrequency = devMode.DisplayFrequency,
                };

                return screenResolution;
            }

            return null;
        }

        /// <summary>
        /// A 64-character hexadecimal string hashed from concatenating the following strings:
        /// ManufacturerName + YearOfManufacture + ProductCodeID + SerialNumberID + Week + UserFriendlyName
        /// </summary>
        /// <remarks>
        /// A monitor is uniquely identified with the hashed string of its identity interface by the following concept, yet different OEMs may
        /// implement differently due to the flexibility of data implemented on demand, and less features provided by the Windows API
        /// source: https://learn.microsoft.com/en-us/windows-hardware/drivers/display/plug-and-play-device-id-assignments
        /// </remarks>
        private void FillMonitorId(string deviceKey, MonitorInfo monitorInfo)
        {
            // Without a device key there is nothing to match WMI instances against, so MonitorId
            // and the WMI name fields stay unset.
            if (string.IsNullOrEmpty(deviceKey))
            {
                _log.Error("Invalid deviceKey. Skip filling the MonitorId.");
                return;
            }

            using var queryResults = new SmarterWmiHelper(@"root\WMI", "WMIMonitorID").Get();
            var wmiInstances = queryResults?.ToList();
            if (wmiInstances?.Count is null or 0)
            {
                _log.Error("Cannot enumerate any WMIMonitorID instances. Skip filling the MonitorId.");
                return;
            }

            string concatenatedStr = string.Empty;
            try
            {
                // WMI instance names carry a trailing "_0"-style suffix, so only the part before
                // the first underscore is compared with the device key.
                var instanceTag = wmiInstances.FirstOrDefault(m =>
                {
                    var instanceName = m.GetValueOrDefault<string>("InstanceName") ?? string.Empty;
                    // UID: unique ID of a specific monitor
                    // E.g. DISPLAY\AUS27D5\5&19e98bad&0&UID8388688_0 -> DISPLAY\AUS27D5\5&19e98bad&0&UID8388688
                    return string.Equals(instanceName.Split('_')[0], deviceKey, StringComparison.OrdinalIgnoreCase);
                });

                if (instanceTag is null)
                {
                    _log.Error($"Unable to find a correspond MonitorId instance at monitor {deviceKey}. Skip filling the MonitorId.");
                    return;
                }

                // WMI returns these names as arrays of character codes padded with zeros; they are
                // converted to text and the padding trimmed.
                monitorInfo.UserFriendlyName = AsciiCharsToString(instanceTag.GetValueOrDefault<ushort[]>("UserFriendlyName"));
                monitorInfo.ProductCode = AsciiCharsToString(instanceTag.GetValueOrDefault<ushort[]>("ProductCodeID"));
                monitorInfo.ManufacturerName = AsciiCharsToString(instanceTag.GetValueOrDefault<ushort[]>("ManufacturerName"));
                // The year, serial number and week come from the EDID fields set in
                // CreateMonitorInfoExByIndex, so this must run after that initializer.
                concatenatedStr = monitorInfo.ManufacturerName + monitorInfo.ManufacturedYear + monitorInfo.ProductCode + monitorInfo.SerialNumber + monitorInfo.ManufacturedWeek + monitorInfo.UserFriendlyName;

                if (!string.IsNullOrEmpty(concatenatedStr))
                {
                    using var sha256 = SHA256.Create();
                    // SHA-256 gives 32 bytes, each written as two lowercase hex digits, for a
                    // 64-character id.
                    monitorInfo.MonitorId = string.Concat(
                        sha256.ComputeHash(Encoding.UTF8.GetBytes(concatenatedStr))
                              .Select(item => item.ToString("x2")));
                }
                else
                {
                    _log.Error($"Empty concatenated string for hashing a MonitorId at monitor {deviceKey}.");
                    monitorInfo.MonitorId = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Errors here, including a character code above 255 failing Convert.ToByte, are
                // logged and leave MonitorId unset instead of dropping the monitor.
                _log.Error("Failure during the collection of Monitor information.").Warning(ex, $"{nameof(FillMonitorId)}: An exception occurred while filling monitorId at monitor " + deviceKey);
            }
            return;

            // A null array gives an empty string, so missing WMI names simply add nothing to the
            // hashed text.
            static string AsciiCharsToString(ushort[] asciiChars) => asciiChars is null
                ? string.Empty
                : Encoding.ASCII.GetString(asciiChars.Select(Convert.ToByte).ToArray()).Trim('\0');
        }
    }
}
