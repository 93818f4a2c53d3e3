/*
 * Gathers information about an attached dock from two sources and reports it as at most one
 * DockInfoRaisedEventArgs. CollectDockInfoEvents first runs CollectDockInfoByDfuDockApi, which
 * asks a DockApiCaller for text and JSON and parses them with the nested DockDataParser and
 * Newtonsoft.Json. It then runs CollectDockInfoObjectsByiDiagDockDiagWrapper, which queries a
 * DiagWrapper per service tag under an instance lock. The DockApi record is kept when there is
 * one, and port data is copied into it from the wrapper record with the same service tag. Both
 * collectors call GetDockDeviceInterfacePath, which walks present HID interfaces through SetupAPI,
 * and both name module types through GetDockModuleTypeName and its static tables.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices;
using Torritix.TechHub.Sdk.Exceptions;
using DockDiag;
using Google.Protobuf.WellKnownTypes;
using Newtonsoft.Json;
using PInvoke;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// The base class is built with the same log as this class. The collectors log their failures
    /// and report them as null, as an empty list or as a record with fewer fields, so a caller of
    /// CollectDockInfoEvents sees missing data rather than an error from a single source.
    /// </summary>
    public class DockInfoRetriever : DebugExProperty, IDockInfoRetriever
    {
        /// <summary>
        /// The order here sets the order of the port entries in each DockInfo. Each name is passed
        /// to the wrapper's per-port queries.
        /// </summary>
        private readonly List<string> _dockPortNames = new()
        {
            Constants.DockPortName.DisplayPort1, Constants.DockPortName.DisplayPort2, Constants.DockPortName.HDMI,
            Constants.DockPortName.MultiFunctionDisplayPortUSBC,
            Constants.DockPortName.USBAGen31, Constants.DockPortName.USBAGen32, Constants.DockPortName.USBAGen33,
            Constants.DockPortName.USBAPort1, Constants.DockPortName.USBAPort2, Constants.DockPortName.USBAPort3, Constants.DockPortName.USBAPort4,
            Constants.DockPortName.GigabitEthernet, Constants.DockPortName.Power, Constants.DockPortName.AudioOut,
            Constants.DockPortName.ThunderboltPort1, Constants.DockPortName.ThunderboltPort2,
            Constants.DockPortName.USBC31Gen2, Constants.DockPortName.USBCPort1, Constants.DockPortName.ComboAudioPort
        };

        /// <summary>
        /// Every use goes through the null-conditional operator, so a null log only silences
        /// messages and doesn't make any collector fail.
        /// </summary>
        private readonly IDtpLog _log;
        private readonly IAgent _agent;
        private readonly CancellationToken _cancellationToken;
        /// <summary>
        /// The lock belongs to one instance, so calls on the same DockInfoRetriever are serialized,
        /// but two separate instances can still drive their own wrappers at the same time.
        /// </summary>
        private readonly object _dockDiagWrapperLock = new();
        private readonly Guid _hidDeviceSetupClassGuid = new("745a17a0-74d3-11d0-b6fe-00a0c90f57da");
        /// <summary>
        /// Passed to SetupDiGetClassDevs together with DIGCF_DEVICEINTERFACE, so it selects a
        /// device interface class, and passed again to SetupDiEnumDeviceInterfaces to walk the
        /// members of that class.
        /// </summary>
        private readonly Guid _hidDeviceInterfaceClassGuid = new("4d1e55b2-f16f-11cf-88cb-001111000030");

        /// <summary>
        /// The '#' form further down is the one matched against device interface paths, because the
        /// path uses '#' where the hardware id uses '\'.
        /// </summary>
        private const string TorritixDockHardwareId = "HID\\VID_413C&PID_B06E";
        /// <summary>
        /// GetDockDeviceInterfacePath compares this text without regard to case and looks for it
        /// anywhere in the path, so both upper-case and lower-case paths match.
        /// </summary>
        private const string TorritixDockHardwareIdPoundSign = "HID#VID_413C&PID_B06E";
        /// <summary>
        /// Both sentinels are compared against the handle from SetupDiGetClassDevs, once read as a
        /// 64-bit and once as a 32-bit integer, and both comparisons must hold for the handle to
        /// count as invalid.
        /// </summary>
        private const long InvalidHandleInt64 = -1L;
        private const int InvalidHandleInt32 = -1;
        private const int PaddingSizeX64 = 8;
        /// <summary>
        /// The offset skips the 4-byte size field at the start of the detail structure.
        /// </summary>
        private const int OffsetDevicePath = 4;

        /// <summary>
        /// Keyed by the enum's numeric value, with the member name from nameof as the value. A
        /// duplicate key in a collection initializer throws while the class's static fields are
        /// initialized, so each enum value may appear only once.
        /// </summary>
        private readonly static Dictionary<uint, string> _dockTypeNames = new()
        {
            {(uint)DockType.DOCK_TYPE_SALOMON, nameof(DockType.DOCK_TYPE_SALOMON)},
            {(uint)DockType.DOCK_TYPE_ATOMIC, nameof(DockType.DOCK_TYPE_ATOMIC)},
            {(uint)DockType.DOCK_TYPE_FISHER, nameof(DockType.DOCK_TYPE_FISHER)},
            {(uint)DockType.DOCK_TYPE_K2, nameof(DockType.DOCK_TYPE_K2)}
        };

        /// <summary>
        /// Module-id names for docks whose type resolves to DOCK_TYPE_SALOMON in
        /// GetDockModuleTypeName. An id that is absent here gives a null ModuleTypeName, not an
        /// error, so an id added to the enum but not to this table is simply left unnamed.
        /// </summary>
        private readonly static Dictionary<uint, string> _dockModuleTypeNames = new()
        {
            {(uint)ModuleType.CABLE_ID_ADAPTER, nameof(ModuleType.CABLE_ID_ADAPTER)},
            {(uint)ModuleType.CABLE_ID_45W_TBT, nameof(ModuleType.CABLE_ID_45W_TBT)},
            {(uint)ModuleType.CABLE_ID_45W, nameof(ModuleType.CABLE_ID_45W)},
            {(uint)ModuleType.CABLE_ID_130W_TBT, nameof(ModuleType.CABLE_ID_130W_TBT)},
            {(uint)ModuleType.CABLE_ID_130W_DP, nameof(ModuleType.CABLE_ID_130W_DP)},
            {(uint)ModuleType.CABLE_ID_130W_UNIVERSAL, nameof(ModuleType.CABLE_ID_130W_UNIVERSAL)},
            {(uint)ModuleType.CABLE_ID_240W_TRIN, nameof(ModuleType.CABLE_ID_240W_TRIN)},
            {(uint)ModuleType.CABLE_ID_210W_DUAL_C, nameof(ModuleType.CABLE_ID_210W_DUAL_C)},
            {(uint)ModuleType.CABLE_ID_130W_TBT4, nameof(ModuleType.CABLE_ID_130W_TBT4)},
            {(uint)ModuleType.K2_LOW_POWER_THRESHOLD, nameof(ModuleType.K2_LOW_POWER_THRESHOLD)},
            {(uint)ModuleType.LOW_POWER_THRESHOLD, nameof(ModuleType.LOW_POWER_THRESHOLD)},
            {(uint)ModuleType.CABLE_ID_UNKNOWN, nameof(ModuleType.CABLE_ID_UNKNOWN)}
        };

        /// <summary>
        /// These K2 module ids are looked up for both Atomic and K2 docks.
        /// </summary>
        private readonly static Dictionary<uint, string> _k2DockModuleTypeNames = new()
        {
            {(uint)K2ModuleType.MODULE_TYPE_NO_MODULE, nameof(K2ModuleType.MODULE_TYPE_NO_MODULE)},
            {(uint)K2ModuleType.MODULE_TYPE_TBT, nameof(K2ModuleType.MODULE_TYPE_TBT)},
            {(uint)K2ModuleType.MODULE_TYPE_130W_DP, nameof(K2ModuleType.MODULE_TYPE_130W_DP)},
            {(uint)K2ModuleType.MODULE_TYPE_130W_UNIVERSAL, nameof(K2ModuleType.MODULE_TYPE_130W_UNIVERSAL)},
            {(uint)K2ModuleType.MODULE_TYPE_210W_DUAL_C, nameof(K2ModuleType.MODULE_TYPE_210W_DUAL_C)},
            {(uint)K2ModuleType.MODULE_TYPE_130W_TBT4, nameof(K2ModuleType.MODULE_TYPE_130W_TBT4)},
            {(uint)K2ModuleType.MODULE_TYPE_QI_CHARGER, nameof(K2ModuleType.MODULE_TYPE_QI_CHARGER)},
            {(uint)K2ModuleType.MODULE_TYPE_WIFI_RMM, nameof(K2ModuleType.MODULE_TYPE_WIFI_RMM)},
            {(uint)K2ModuleType.MODULE_ID_UNKNOWN, nameof(K2ModuleType.MODULE_ID_UNKNOWN)}
        };

        /// <summary>
        /// The warning flags are single bits, so several can be set at once.
        /// </summary>
        private enum PortWarningType
        {
            /// <summary>
            /// The bits are grouped by area in blocks of four: 0 to 3 for USB, 4 to 7 for display,
            /// 8 to 11 for audio, 12 to 15 for network, 16 to 19 for TBT and 20 to 23 for power.
            /// Example: 4112 is 4096 + 16, so SlowInternetSpeed and WrongDisplayResolutionSet are
            /// both set. NoPortWarning is zero, so it can only be tested by comparing the whole
            /// value with 0, never with a bitwise AND.
            /// </summary>
            NoPortWarning                         = 0 << 0, // 0
            SlowUsbDeviceConnected                = 1 << 0, // 1
            UsbReserved1                          = 1 << 1, // 2
            UsbReserved2                          = 1 << 2, // 4
            UsbReserved3                          = 1 << 3, // 8
            WrongDisplayResolutionSet             = 1 << 4, // 16
            DisplayReserved1                      = 1 << 5, // 32
            DisplayReserved2                      = 1 << 6, // 64
            DisplayReserved3                      = 1 << 7, // 128
            AudioReserved1                        = 1 << 8, // 256
            AudioReserved2                        = 1 << 9, // 512
            AudioReserved3                        = 1 << 10, // 1024
            AudioReserved4                        = 1 << 11, // 2048
            SlowInternetSpeed                     = 1 << 12, // 4096
            NetworkReserved1                      = 1 << 13, // 8192
            NetworkReserved2                      = 1 << 14, // 16384
            NetworkReserved3                      = 1 << 15, // 32768
            NonTbtDeviceConnected                 = 1 << 16, // 65536
            TbtReserved1                          = 1 << 17, // 131072
            TbtReserved2                          = 1 << 18, // 262144
            TbtReserved3                          = 1 << 19, // 524288
            /// <summary>
            /// The power flags combine like the others: 1048576 + 2097152 = 3145728 means an
            /// under-wattage charger and a discharging battery are both flagged.
            /// </summary>
            UnderWattageChargerConnected          = 1 << 20, // 1048576
            SystemBatteryDischarging              = 1 << 21, // 2097152
            PowerReserved1                        = 1 << 22, // 4194304
            PowerReserved2                        = 1 << 23  // 8388608
        }

        /// <summary>
        /// A private nested class with no instance members. It only groups the string constants
        /// below under two static classes.
        /// </summary>
        private class Constants
        {
            public static class DockPortName
            {
                /// <summary>
                /// These strings are passed unchanged to every per-port DiagWrapper query and are
                /// also stored as DockPortInfo.Name, so changing the text changes both what is
                /// asked and what is reported.
                /// </summary>
                public const string DisplayPort1 = "Display Port 1";
                public const string DisplayPort2 = "Display Port 2";
                public const string HDMI = "HDMI";
                public const string MultiFunctionDisplayPortUSBC = "MFDP USB-C";
                public const string USBAGen31 = "USB-A Gen 3-1";
                public const string USBAGen32 = "USB-A Gen 3-2";
                public const string USBAGen33 = "USB-A Gen 3-3";
                public const string USBAPort1 = "USB-A Port 1";
                public const string USBAPort2 = "USB-A Port 2";
                public const string USBAPort3 = "USB-A Port 3";
                public const string USBAPort4 = "USB-A Port 4";
                public const string GigabitEthernet = "Gigabit Ethernet";
                public const string Power = "Power";
                public const string AudioOut = "Audio Out";
                public const string ThunderboltPort1 = "TBT Port 1";
                public const string ThunderboltPort2 = "TBT Port 2";
                public const string USBC31Gen2 = "USB-C 3.1 Gen 2";
                public const string USBCPort1 = "USB-C Port 1";
                public const string ComboAudioPort = "Combo Audio Port";
            }

            /// <summary>
            /// Each pattern is applied with Regex.Match to the whole text, so only the first
            /// matching line counts. Hex digits match in upper case only, because no pattern uses
            /// RegexOptions.IgnoreCase, and a lower-case value such as 0x1f makes that field null.
            /// </summary>
            public static class DockRegularExpressionPattern
            {
                /// <summary>
                /// Each line has the form Label:decimal:0xHEX followed by a newline. A value on the
                /// last line with no trailing newline does not match.
                /// </summary>
                public const string TorritixUSBHIDProtocolVersion = @"TorritixUSBHIDProtocolVersion:(\d+):(0x0?[0-9A-F]+)\n";
                /// <summary>
                /// Example: the line "DockType:3:0x03\n" gives group 1 "3" and group 2 "0x03",
                /// which DockDataParser returns as the pair (3, "0x03").
                /// </summary>
                public const string DockType = @"DockType:(\d+):(0x0?[0-9A-F]+)\n";
                public const string PowerSupplyWattage = @"PowerSupplyWattage:(\d+):(0x0?[0-9A-F]+)\n";
                public const string ModuleType = @"ModuleType:(\d+):(0x0?[0-9A-F]+)\n";
                public const string BoardId = @"BoardId:(\d+):(0x0?[0-9A-F]+)\n";
                public const string UpstreamPort0Status = @"UpstreamPort0Status:(\d+):(0x0?[0-9A-F]+)\n";
                public const string UpstreamPort1Status = @"UpstreamPort1Status:(\d+):(0x0?[0-9A-F]+)\n";
                /// <summary>
                /// Group 3 is the dotted four-byte version, and it is the only group that is used.
                /// </summary>
                public const string FirmwarePackageVersion = @"PackageFirmwareVersion[\w\W]+:(\d+):(0x0?[0-9A-F]+):([0-9A-F]{2}.[0-9A-F]{2}.[0-9A-F]{2}.[0-9A-F]{2})\n";
                /// <summary>
                /// The original serial number has its own label and, like the current serial
                /// number, is converted to ulong by its getter.
                /// </summary>
                public const string ModuleSerialNumber = @"ModuleSerialNumber:(\d+):(0x0?[0-9A-F]+)\n";
                public const string OriginalModuleSerialNumber = @"OriginalModuleSerialNumber:(\d+):(0x0?[0-9A-F]+)\n";
                /// <summary>
                /// [\w\s]+ accepts only letters, digits, underscore and whitespace, so a tag
                /// containing punctuation such as '-' finds no match. A missing service tag makes
                /// ParseDockDataStringObtainedByDfuDockApi return null for the whole record.
                /// </summary>
                public const string ServiceTag = @"ServiceTag:([\w\s]+)\n";
                /// <summary>
                /// A name containing punctuation such as a hyphen or a period finds no match and
                /// leaves MarketingName null. That in turn stops GetDockModuleTypeName from
                /// inferring the dock type when the DockType line is also missing.
                /// </summary>
                public const string MarketingName = @"MarketingName:([\w\s]+)\n";
                public const string DockError = @"DockError:(\d+):(0x0?[0-9A-F]+)\n";
                public const string ModuleStatus = @"ModuleStatus:(\d+):(0x0?[0-9A-F]+)\n";
                public const string ModuleError = @"ModuleError:(\d+):(0x0?[0-9A-F]+)\n";
                public const string DockReserved = @"DockReserved:(\d+):(0x0?[0-9A-F]+)\n";
                public const string DockStatus = @"DockStatus:(\d+):(0x0?[0-9A-F]+)\n";
 #pragma warning disable CA2249
                /// <summary>
                /// In these patterns the 0x prefix sits outside the second group, so Item2 holds
                /// only the hex digits. Only Item1 is used.
                /// </summary>
                public const string DockState = @"DockState:(\d+):0x0?([0-9A-F]+)\n";
                public const string DockConfig = @"DockConfig:(\d+):(0x0?[0-9A-F]+)\n";
                /// <summary>
                /// Only upper-case hex pairs separated by colons match, so a lower-case or
                /// dash-separated address leaves LanNicMACAddress null. The label searched for in
                /// the text is MacAddress.
                /// </summary>
                public const string LanNicMACAddress = @"MacAddress:([0-9A-F]{2}:[0-9A-F]{2}:[0-9A-F]{2}:[0-9A-F]{2}:[0-9A-F]{2}:[0-9A-F]{2})\n";
                public const string DockCapabilities = @"DockCapabilities:(\d+):(0x0?[0-9A-F]+)\n";
                public const string DockPolicy = @"DockPolicy:(\d+):0x0?([0-9A-F]+)\n";
                /// <summary>
                /// \d+ has no sign, so a line with a negative temperature finds no match and the
                /// value stays null.
                /// </summary>
                public const string InternalTemperatureCelsius = @"InternalTemperature:(\d+):0x0?([0-9A-F]+)\n";
                public const string FanSpeedRPM = @"FanSpeed:(\d+):0x0?([0-9A-F]+)\n";
                public const string UPFPowerWattage = @"UPFPower:(\d+):0x0?([0-9A-F]+)\n";
 #pragma warning restore CA2249
                /// <summary>
                /// Each component takes two lines: five comma-separated names, then five
                /// space-separated numbers after ":Query", then a Version line.
                /// </summary>
                public const string ComponentInfo = @"Component(\d+) Description:(.+?),(.+?),(.+?),(.+?),(.+?) :Query (.+?) (.+?) (.+?) (.+?) (.+?)\nVersion:(.+?)\n";
            }
        }
        /// <summary>
        /// Holds only static members. Each getter scans the full input text on its own, so the
        /// order of the calls doesn't matter and the text is rescanned once per field. The only
        /// state the getters share is the static _log.
        /// </summary>
        private class DockDataParser
        {
            /// <summary>
            /// Static and settable, so one value serves every DockInfoRetriever in the process.
            /// ParseDockDataStringObtainedByDfuDockApi assigns it before any getter runs, and a
            /// null value only silences the parser's errors.
            /// </summary>
            public static IDtpLog _log { get; set; }

            /// <summary>
            /// Group 1 is converted to T using the invariant culture, and group 2 is returned as
            /// the raw hex text. A missing match, or a value that doesn't fit T, returns (null,
            /// null) instead of throwing.
            /// </summary>
            private static (T?, string) MatchOutputUnsignedIntegerHexPair<T>(string inputString, string pattern) where T : struct
            {
                // Exceptions from matching and from the conversion, such as an OverflowException
                // for a number that is too large, are turned into a logged error and a (null,
                // null) result.
                try
                {
                    // The text before the first ':' names the field in the error log, so every
                    // pattern has to begin with a non-empty label followed by ':'.
                    if (pattern.IndexOf(':') < 0 || string.IsNullOrEmpty(pattern[..pattern.IndexOf(':')]))
                    {
                        // This check runs before matching on every call, so a pattern without a
                        // leading label never reaches Regex.Match.
                        throw new ArgumentException("The input pattern does not contain ':' or is invalid");
                    }

                    var matchValue = Regex.Match(inputString, pattern);
                    if (!matchValue.Success)
                    {
                        return (null, null);
                    }

                    // Example: "PowerSupplyWattage:130:0x82\n" returns (130, "0x82"). Group 1
                    // holds only digits, so the conversion can fail only by overflow: for T =
                    // uint, 4294967296 throws, the general handler below logs it, and the result
                    // is (null, null).
                    return ((T)Convert.ChangeType(matchValue.Groups[1].Value, typeof(T), CultureInfo.InvariantCulture),
                        matchValue.Groups[2].Value);
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    _log?.Error($"{nameof(DockDataParser)}.{nameof(MatchOutputUnsignedIntegerHexPair)}: {nameof(ArgumentOutOfRangeException)}: {ex.Message}");
                }
                catch (Exception ex)
                {
                    _log?.Error($"{nameof(DockDataParser)}.{nameof(MatchOutputUnsignedIntegerHexPair)}: Getting {pattern[..pattern.IndexOf(':')]} encountered exception: {ex.Message}");
                }

                // Reached only after one of the two handlers has logged an exception.
                return (null, null);
            }

            /// <summary>
            /// Returns group 1 as text without any conversion, or null when the pattern finds no
            /// match or an exception has been logged.
            /// </summary>
            private static string? MatchOutputString(string inputString, string pattern)
            {
                try
                {
                    // The same label check as in the pair matcher, so the label can be cut out for
                    // the error message.
                    if (pattern.IndexOf(':') < 0 || string.IsNullOrEmpty(pattern[..pattern.IndexOf(':')]))
                    {
                        throw new ArgumentException("The input pattern does not contain ':' or is invalid");
                    }

                    var matchValue = Regex.Match(inputString, pattern);
                    // The capture is not trimmed, so for patterns that allow whitespace, such as
                    // ServiceTag and MarketingName, any spaces before the newline stay in the
                    // returned value.
                    return matchValue.Success ? matchValue.Groups[1].Value : null;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    _log?.Error($"{nameof(DockDataParser)}.{nameof(MatchOutputString)}: {nameof(ArgumentOutOfRangeException)}: {ex.Message}");
                }
                catch (Exception ex)
                {
                    _log?.Error($"{nameof(DockDataParser)}.{nameof(MatchOutputString)}: Getting {pattern[..pattern.IndexOf(':')]} encountered exception: {ex.Message}");
                }

                return null;
            }

            /// <summary>
            /// Each uint getter delegates to MatchOutputUnsignedIntegerHexPair with a single
            /// pattern, so a value above 4294967295 comes back as (null, null), the same as a
            /// missing line.
            /// </summary>
            public static (uint?, string?) GetTorritixUSBHIDProtocolVersion(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.TorritixUSBHIDProtocolVersion);
            }

            public static (uint?, string?) GetDockType(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.DockType);
            }

            public static (uint?, string?) GetPowerSupplyWattage(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.PowerSupplyWattage);
            }

            public static (uint?, string?) GetModuleType(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.ModuleType);
            }

            public static (uint?, string?) GetBoardId(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.BoardId);
            }

            public static (uint?, string?) GetUpstreamPort0Status(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.UpstreamPort0Status);
            }

            public static (uint?, string?) GetUpstreamPort1Status(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.UpstreamPort1Status);
            }

            /// <summary>
            /// This getter calls Regex directly instead of the shared matcher, so it has no label
            /// check and no handler of its own, and an exception here reaches the caller's catch.
            /// </summary>
            public static string? GetFirmwarePackageVersion(string dockDataString)
            {
                // [\w\W]+ also matches newlines and is greedy, so when several later lines fit the
                // tail of the pattern, the last of them supplies the version.
                var matchFirmwarePackageVersion = Regex.Match(dockDataString, Constants.DockRegularExpressionPattern.FirmwarePackageVersion);
                if (matchFirmwarePackageVersion.Success)
                {
                    return matchFirmwarePackageVersion.Groups[3].Value;
                }

                return null;
            }

            /// <summary>
            /// Serial numbers use ulong, so any decimal up to 18446744073709551615 converts, and a
            /// larger value returns (null, null).
            /// </summary>
            public static (ulong?, string?) GetModuleSerialNumber(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<ulong>(dockDataString, Constants.DockRegularExpressionPattern.ModuleSerialNumber);
            }

            public static (ulong?, string?) GetOriginalModuleSerialNumber(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<ulong>(dockDataString, Constants.DockRegularExpressionPattern.OriginalModuleSerialNumber);
            }

            /// <summary>
            /// Returns the raw capture. The caller rejects a result that is null or holds only
            /// whitespace.
            /// </summary>
            public static string? GetServiceTag(string dockDataString)
            {
                return MatchOutputString(dockDataString, Constants.DockRegularExpressionPattern.ServiceTag);
            }

            public static string? GetMarketingName(string dockDataString)
            {
                return MatchOutputString(dockDataString, Constants.DockRegularExpressionPattern.MarketingName);
            }

            public static (uint?, string?) GetDockError(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.DockError);
            }

            public static (uint?, string?) GetModuleStatus(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.ModuleStatus);
            }

            public static (uint?, string?) GetModuleError(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.ModuleError);
            }

            public static (uint?, string?) GetDockReserved(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.DockReserved);
            }

            public static (uint?, string?) GetDockStatus(string dockDataString)
            {
                return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.DockStatus);
            }

                public static (uint?, string?) GetDockState(string dockDataString)
                {
                    return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.DockState);
                }

                public static (uint?, string?) GetDockConfig(string dockDataString)
                {
                    return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.DockConfig);
                }

                /// <summary>
                /// Returns the address in the colon-separated, upper-case form the pattern
                /// requires, or null when no line fits.
                /// </summary>
                public static string? GetLanNicMACAddress(string dockDataString)
                {
                    return MatchOutputString(dockDataString, Constants.DockRegularExpressionPattern.LanNicMACAddress);
                }

                public static (uint?, string?) GetDockCapabilities(string dockDataString)
                {
                    return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.DockCapabilities);
                }

                public static (uint?, string?) GetDockPolicy(string dockDataString)
                {
                    return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.DockPolicy);
                }

                public static (uint?, string?) GetInternalTemperatureCelsius(string dockDataString)
                {
                    return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.InternalTemperatureCelsius);
                }

                public static (uint?, string?) GetFanSpeedRPM(string dockDataString)
                {
                    return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.FanSpeedRPM);
                }

                public static (uint?, string?) GetUPFPowerWattage(string dockDataString)
                {
                    return MatchOutputUnsignedIntegerHexPair<uint>(dockDataString, Constants.DockRegularExpressionPattern.UPFPowerWattage);
                }
            }

        /// <summary>
        /// Decodes the port-status bits, with 64 = USB2.0, 4 = USB3.0, 32 = USB4.0, 2 = DP and 1 =
        /// TBT, while 8, 16 and 128 together count as Custom. Example: 6 gives "USB3.0 DP (6)". A
        /// value of -1 adds no names.
        /// </summary>
        private static string PortStatusString(int portStatus)
        {
            string portStatusDescription = string.Empty;
            // Example: -1 skips every bit test and gives "Dock Port Status: (-1)".
            if (portStatus != -1)
            {
                if ((portStatus & 64) > 0)
                {
                    portStatusDescription += "USB2.0 ";
                }

                if ((portStatus & 4) > 0)
                {
                    portStatusDescription += "USB3.0 ";
                }

                if ((portStatus & 32) > 0)
                {
                    portStatusDescription += "USB4.0 ";
                }

                if ((portStatus & 2) > 0)
                {
                    portStatusDescription += "DP ";
                }

                if ((portStatus & 1) > 0)
                {
                    portStatusDescription += "TBT ";
                }

                // Bits above 128 have no name, so a value of 256 produces "Dock Port Status:
                // (256)", which has the same shape as the result for 0.
                if ((portStatus & 8) > 0 || (portStatus & 16) > 0 || (portStatus & 128) > 0)
                {
                    portStatusDescription += "Custom ";
                }
            }

            // Each name carries its own trailing space, which separates it from the number in
            // parentheses without adding a second space.
            return $"Dock Port Status: {portStatusDescription}({portStatus})";
        }

        /// <summary>
        /// All three fields are assigned in one tuple assignment. The log also goes to the base
        /// class, and every member here treats it as optional.
        /// </summary>
        public DockInfoRetriever(IAgent agent, IDtpLog log, CancellationToken cancellationToken = default)
            : base(log)
        {
            (_agent, _log, _cancellationToken) = (agent, log, cancellationToken);
        }
        /// <summary>
        /// Returns null only when the main dock data can't be read or carries no service tag.
        /// Component info and telemetry are optional, and their failures are logged without
        /// discarding the result.
        /// </summary>
        private DockInfo? CollectDockInfoByDfuDockApi()
        {
            // The using declaration disposes the tracing scope on every return path, including the
            // early return of null.
            using var _ = DebugEx.DebugEntryAndExit($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoByDfuDockApi)}");

            DockInfo? result = null;
            // One caller object serves all three requests below, so the main data, the component
            // info and the telemetry come from the same DockApiCaller instance.
            var dockApiCaller = new DockApiCaller(_log);
            try
            {
                // An exception from GetDockData or from the parse leaves result null, and the
                // method then returns null without making the other two requests.
                var dockDataString = dockApiCaller.GetDockData();
                result = ParseDockDataStringObtainedByDfuDockApi(dockDataString);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The stack trace is dropped.
                _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoByDfuDockApi)}: Collecting dock data by DFU DockApi encountered exception: {ex.Message}");
            }

            if (result == null)
            {
                _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoByDfuDockApi)}: Collecting dock data by DFU DockApi failed");
                return null;
            }

            // Component info is requested only after the main record exists, and a failure here
            // leaves ComponentInfoItems as it was.
            try
            {
                var dockComponentInfoString = dockApiCaller.GetDockInfo();
                var dockComponentInfoItems = ParseDockComponentInfoStringObtainedByDfuDockApi(dockComponentInfoString);
                // The parse returns an empty list when no component matches and null when it
                // caught an exception. Both cases are logged only at Debug level because they
                // don't discard the record.
                if (dockComponentInfoItems is null || dockComponentInfoItems.Count == 0)
                {
                    _log?.Debug($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoByDfuDockApi)}: Collecting dock component info by DFU DockApi failed");
                }
                else
                {
                    // The items are appended to the record's existing list rather than replacing
                    // it.
                    result.ComponentInfoItems.AddRange(dockComponentInfoItems);
                }
            }
            catch (Exception ex)
            {
                _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoByDfuDockApi)}: Collecting dock component info by DFU DockApi encountered exception: {ex.Message}");
            }

            try
            {
                // The size passed by ref is not read after the call here.
                ushort size = 0;
                var dockTelemetryJsonString = dockApiCaller.GetDockTelemetryJsonData(ref size);
                // A null or whitespace string, malformed JSON or a value that doesn't fit ulong
                // all lead to null here.
                var dockTelemetryData = ParseDockTelemetryJsonStringObtainedByDfuDockApi(dockTelemetryJsonString);
                if (dockTelemetryData is null)
                {
                    _log?.Debug($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoByDfuDockApi)}: Collecting dock telemetry data by DFU DockApi failed");
                }
                else
                {
                    // Assigned only when parsing succeeded, so a failed telemetry read leaves
                    // TelemetryData as the record already had it.
                    result.TelemetryData = dockTelemetryData;
                }
            }
            catch (Exception ex)
            {
                _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoByDfuDockApi)}: Collecting dock telemetry data by DFU DockApi encountered exception: {ex.Message}");
            }

            // The record may lack component info or telemetry. The return value doesn't show which
            // optional part failed, and only the log records it.
            return result;
        }

        private List<DockInfo> CollectDockInfoObjectsByiDiagDockDiagWrapper()
        {
            using var _ = DebugEx.DebugEntryAndExit($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoObjectsByiDiagDockDiagWrapper)}");

            // Docks are appended as they are finished, so an exception partway through still
            // returns the docks completed before it.
            var result = new List<DockInfo>();

            // All wrapper use goes through one lock, so concurrent callers never drive the
            // diagnostic wrapper at the same time.
            lock (_dockDiagWrapperLock)
            {
                // The wrapper is created inside the lock and disposed when the lock block ends, so
                // each call to this method works with a fresh wrapper.
                using var diagWrapper = new DiagWrapper();
                try
                {
                    // A null configuration is turned into a DtpException so that the handler below
                    // logs it, and the result then stays empty.
                    var connectedDocks = diagWrapper.GetConfiguration() ?? throw new DtpException("GetConfiguration() returned null");
                    // GetConfiguration yields one line per connected dock, each holding three
                    // comma-separated fields. The code uses field 0 as the marketing name and
                    // field 1 as the service tag.
                    foreach (string oneConnectedDockString in connectedDocks.Split("\n", StringSplitOptions.RemoveEmptyEntries))
                    {
                        // StringSplitOptions.None keeps empty fields, so a line such as "Name, ,x"
                        // still has three fields and is rejected for its blank tag. Each field is
                        // trimmed, so "Name, TAG1 ,x" yields the service tag "TAG1".
                        var splitStrings = oneConnectedDockString.Split(',', StringSplitOptions.None).Select(s => s.Trim()).ToArray();
                        // A line that isn't exactly three fields, or that has a blank service tag,
                        // is skipped. Those checks keep the indexing into splitStrings in range.
                        if ((splitStrings.Length != 3) || string.IsNullOrWhiteSpace(splitStrings[1]))
                        {
                            _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoObjectsByiDiagDockDiagWrapper)}: invalid dock configure string: {oneConnectedDockString}");
                            continue;
                        }

                        // The service tag identifies the dock in every later wrapper call for this
                        // line.
                        var serviceTag = splitStrings[1];
                        // Enumerate runs before any other per-dock query, so the later calls are
                        // made only for a dock that enumerated with result 0.
                        var enumerateResult = diagWrapper.Enumerate(serviceTag);
                        // A non-zero Enumerate result skips this dock but keeps processing the
                        // others.
                        if (enumerateResult != 0)
                        {
                            _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoObjectsByiDiagDockDiagWrapper)}: dock {serviceTag} might be disconnected. Error code: {enumerateResult}, dock configure string: {oneConnectedDockString}");
                            continue;
                        }

                        string? marketingName;
                        // The name from the configuration line is used first, and the wrapper is
                        // asked only when that field is blank.
                        if (string.IsNullOrWhiteSpace(splitStrings[0]))
                        {
                            var wrapperMarketingName = diagWrapper.GetMarketingName(serviceTag);
                            // A blank answer from the wrapper is stored as null, never as an empty
                            // string.
                            marketingName = wrapperMarketingName != null && !string.IsNullOrWhiteSpace(wrapperMarketingName) ? wrapperMarketingName : null;
                        }
                        else
                        {
                            marketingName = splitStrings[0];
                        }

                        var wrapperFirmwareVersion = diagWrapper.GetFirmwareVersion(serviceTag);
                        // The same value later fills both FirmwareVersion and
                        // FirmwarePackageVersion, just as the DockApi path fills both from its
                        // single package version.
                        var firmwareVersion = wrapperFirmwareVersion != null && !string.IsNullOrWhiteSpace(wrapperFirmwareVersion) ? wrapperFirmwareVersion : null;

                        // The lookup takes no service tag, so every dock processed in this loop
                        // receives the path of the first matching HID interface, or an empty
                        // string.
                        var devicePath = GetDockDeviceInterfacePath().ToUpper(CultureInfo.InvariantCulture);

                        // Cast to uint so the value can be used as a key in the uint-keyed
                        // module-name tables.
                        var dockModuleType = (uint)diagWrapper.GetModuleType(serviceTag);

                        var portStatus = diagWrapper.GetPortStatus(serviceTag);

                        var portInfoItems = new List<DockPortInfo>();
                        // _dockPortNames holds 19 names, so each dock gets 19 DockPortInfo entries
                        // whether or not a port exists, and IsPresent tells them apart. Each entry
                        // takes six wrapper calls, which makes 114 calls per dock.
                        foreach (var portNameString in _dockPortNames)
                        {
                            var portInfo = new DockPortInfo
                            {
                                Name = portNameString,
                                IsPresent = diagWrapper.IsPortPresent(serviceTag, portNameString),
                                IsEnumerationFailed = diagWrapper.IsPortEnumerationFailed(serviceTag, portNameString),
                                IsDeviceConnected = diagWrapper.IsPortDeviceConnected(serviceTag, portNameString),
                                ConnectedDeviceName = diagWrapper.GetPortConnectedDeviceName(serviceTag, portNameString),
                                IsWarning = diagWrapper.IsPortWarning(serviceTag, portNameString),
                                WarningType = diagWrapper.GetPortWarningType(serviceTag, portNameString),
                            };

                            portInfoItems.Add(portInfo);
                        }

                        // Description and the Capability entry below use the same literal "Dock"
                        // as the DockApi path, so records from either source look alike in those
                        // fields.
                        var dockInfo = new DockInfo
                        {
                            Description = "Dock",
                            ServiceTag = serviceTag,
                            MarketingName = marketingName,
                            FirmwareVersion = firmwareVersion,
                            FirmwarePackageVersion = firmwareVersion,
                            DevicePath = devicePath,
                        };
                        dockInfo.Capability.Add("Dock");

                        // DockModuleType and ModuleType hold the same number, as they also do in
                        // the DockApi path.
                        dockInfo.DockModuleType = dockModuleType;

                        dockInfo.ModuleType = dockModuleType;
                        // The wrapper gives no dock type, so default (null) is passed and the type
                        // name is inferred from the marketing name.
                        dockInfo.ModuleTypeName = GetDockModuleTypeName(dockInfo.ModuleType, default, marketingName);

                        // Each firmware string below follows the same rule: a null or whitespace
                        // answer is stored as null.
                        var embeddedControllerFirmwareVersion = diagWrapper.GetEcFirmwareVersion(serviceTag);
                        dockInfo.EmbeddedControllerFirmwareVersion = embeddedControllerFirmwareVersion != null && !string.IsNullOrWhiteSpace(embeddedControllerFirmwareVersion) ? embeddedControllerFirmwareVersion : null;

                        var multiStreamTransportFirmwareVersion = diagWrapper.GetMstFirmwareVersion(serviceTag);
                        // The test is written the other way round here, but a blank value still
                        // becomes null and any other value is kept.
                        dockInfo.MultiStreamTransportFirmwareVersion = multiStreamTransportFirmwareVersion == null || string.IsNullOrWhiteSpace(multiStreamTransportFirmwareVersion) ? null : multiStreamTransportFirmwareVersion;

                        var usbGen1FirmwareVersion = diagWrapper.GetUsbGen1FirmwareVersion(serviceTag);
                        dockInfo.UsbGen1FirmwareVersion = usbGen1FirmwareVersion != null && !string.IsNullOrWhiteSpace(usbGen1FirmwareVersion) ? usbGen1FirmwareVersion : null;

                        var tbtFirmwareVersion = diagWrapper.GetTbtFirmwareVersion(serviceTag);
                        dockInfo.ThunderboltFirmwareVersion = tbtFirmwareVersion != null && !string.IsNullOrWhiteSpace(tbtFirmwareVersion) ? tbtFirmwareVersion : null;

                        dockInfo.PortStatus = portStatus;
                        // Both the raw value and its decoded text are kept, and
                        // CollectDockInfoEvents copies both when it merges port data.
                        dockInfo.PortStatusString = PortStatusString(portStatus);

                        dockInfo.PortInfoItems.AddRange(portInfoItems);

                        result.Add(dockInfo);
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged here, not the stack trace.
                    _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoObjectsByiDiagDockDiagWrapper)}: Collecting {nameof(DockInfo)} objects by iDiag DockDiagnosticWrapper got unexpected exception: {ex.Message}");
                }
                finally
                {
                    // Cleanup runs before the using block disposes the wrapper, including after an
                    // exception. That exception stops processing of any remaining docks, but the
                    // docks already collected are still returned.
                    diagWrapper?.Cleanup();
                }
            }

            return result;
        }
        /// <summary>
        /// Only the service tag is required. Any other field missing from the text is left null
        /// instead of failing the parse.
        /// </summary>
        private DockInfo? ParseDockDataStringObtainedByDfuDockApi(string dockDataString)
        {
            using var _ = DebugEx.DebugEntryAndExit($"{nameof(DockInfoRetriever)}.{nameof(ParseDockDataStringObtainedByDfuDockApi)}");

            try
            {
                // The parser logs through a static property, so this assignment is shared by every
                // instance and the last caller's log wins.
                DockDataParser._log = _log;

                var serviceTag = DockDataParser.GetServiceTag(dockDataString);
                // Both a null tag and a whitespace-only tag end the parse, because the service tag
                // is the key later used to pair this record with a wrapper record.
                if (serviceTag == null || string.IsNullOrWhiteSpace(serviceTag))
                {
                    _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(ParseDockDataStringObtainedByDfuDockApi)}: can't get service tag from DFU DockApi dock data string");
                    return null;
                }

                // Each getter returns a (decimal value, hex text) pair, and only the decimal value
                // (Item1) is stored.
                var dockType = DockDataParser.GetDockType(dockDataString).Item1;

                // MarketingName may be null here. It is used to infer a dock type only when the
                // DockType line is also missing.
                var marketingName = DockDataParser.GetMarketingName(dockDataString);

                // Null when the package-version line is missing. Both FirmwareVersion and
                // FirmwarePackageVersion then stay null.
                var firmwarePackageVersion = DockDataParser.GetFirmwarePackageVersion(dockDataString);

                // The path comes from SetupAPI, not from the dock text, so it is the empty string
                // when no matching HID interface is present.
                var devicePath = GetDockDeviceInterfacePath().ToUpper(CultureInfo.InvariantCulture);

                var moduleType = DockDataParser.GetModuleType(dockDataString).Item1;

                var dockInfo = new DockInfo
                {
                    Description = "Dock",
                    ServiceTag = serviceTag,
                    MarketingName = marketingName,
                    FirmwareVersion = firmwarePackageVersion,
                    FirmwarePackageVersion = firmwarePackageVersion,
                    DevicePath = devicePath,
                };
                dockInfo.Capability.Add("Dock");

                dockInfo.ModuleType = moduleType;
                dockInfo.DockModuleType = moduleType;
                // The dock type read from the text is passed in, so the name-based inference runs
                // only when the DockType line is missing.
                dockInfo.ModuleTypeName = GetDockModuleTypeName(moduleType, dockType, marketingName);

                // Each getter rescans the whole text, and a line that is missing or doesn't fit
                // its pattern leaves only that one property null. Example: text without a FanSpeed
                // line still parses, with FanSpeedRPM left null.
                dockInfo.TorritixUsbHidProtocolVersion = DockDataParser.GetTorritixUSBHIDProtocolVersion(dockDataString).Item1;
                dockInfo.DockType = dockType;
                dockInfo.PowerSupplyWattage = DockDataParser.GetPowerSupplyWattage(dockDataString).Item1;
                dockInfo.BoardId = DockDataParser.GetBoardId(dockDataString).Item1;
                dockInfo.UpstreamPort0Status = DockDataParser.GetUpstreamPort0Status(dockDataString).Item1;
                dockInfo.UpstreamPort1Status = DockDataParser.GetUpstreamPort1Status(dockDataString).Item1;
                dockInfo.ModuleSerialNumber = DockDataParser.GetModuleSerialNumber(dockDataString).Item1;
                dockInfo.OriginalModuleSerialNumber = DockDataParser.GetOriginalModuleSerialNumber(dockDataString).Item1;
                dockInfo.DockError = DockDataParser.GetDockError(dockDataString).Item1;
                dockInfo.ModuleStatus = DockDataParser.GetModuleStatus(dockDataString).Item1;
                dockInfo.ModuleError = DockDataParser.GetModuleError(dockDataString).Item1;
                dockInfo.DockReserved = DockDataParser.GetDockReserved(dockDataString).Item1;
                dockInfo.DockStatus = DockDataParser.GetDockStatus(dockDataString).Item1;
                dockInfo.DockState = DockDataParser.GetDockState(dockDataString).Item1;
                dockInfo.DockConfig = DockDataParser.GetDockConfig(dockDataString).Item1;
                // The MAC address is kept as text, unlike the numeric fields around it.
                dockInfo.LanNicMACAddress = DockDataParser.GetLanNicMACAddress(dockDataString);
                dockInfo.DockCapabilities = DockDataParser.GetDockCapabilities(dockDataString).Item1;
                dockInfo.DockPolicy = DockDataParser.GetDockPolicy(dockDataString).Item1;
                dockInfo.InternalTemperatureCelsius = DockDataParser.GetInternalTemperatureCelsius(dockDataString).Item1;
                dockInfo.FanSpeedRPM = DockDataParser.GetFanSpeedRPM(dockDataString).Item1;
                dockInfo.UPFPowerWattage = DockDataParser.GetUPFPowerWattage(dockDataString).Item1;

                return dockInfo;
            }
            catch (Exception ex)
            {
                // An exception at any step, for example from the device-path lookup or from the
                // firmware-version regex, discards the whole record.
                _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(ParseDockDataStringObtainedByDfuDockApi)}: Parsing dock data string obtained by DFU DockApi encountered exception: {ex.Message}");
            }

            return null;
        }
        /// <summary>
        /// A component whose numeric fields fail to parse is skipped and logged by its 1-based
        /// match index, so one bad component doesn't drop the rest. Returns an empty list when
        /// nothing matches.
        /// </summary>
        private List<DockComponentInfo>? ParseDockComponentInfoStringObtainedByDfuDockApi(string dockComponentInfoString)
        {
            using var _ = DebugEx.DebugEntryAndExit($"{nameof(DockInfoRetriever)}.{nameof(ParseDockComponentInfoStringObtainedByDfuDockApi)}");

            try
            {
                var result = new List<DockComponentInfo>();

                // Example: "Component3 Description:A,B,C,D,E :Query 1 2 3 4 5\nVersion:1.0\n"
                // gives index 3, type and device type name "A", sub-type name "B", argument string
                // "C", instance name "D", location name "E", the numbers 1 to 5 in that order and
                // version "1.0". '.' doesn't cross a newline, so each description and each version
                // has to sit on one line.
                var matchCollection = Regex.Matches(dockComponentInfoString, Constants.DockRegularExpressionPattern.ComponentInfo);
                // The counter goes up before the null check, so the index in the log matches the
                // match's position even when a match is skipped.
                var i = 0;
                foreach (Match? matchValue in matchCollection)
                {
                    i++;
                    if (matchValue is null) continue;
                    // uint.Parse throws on a value that overflows or is not an integer, for
                    // example "-1" or "x". The handler below logs it, and the loop moves on to the
                    // next component.
                    try
                    {
                        // The regex captures the five description names in groups 2 to 6 and the
                        // five numeric query values in groups 7 to 11, in the same order. Group 2
                        // supplies both the component type name and the device type name.
                        var oneComponentInfo = new DockComponentInfo()
                        {
                            ComponentIndex = uint.Parse(matchValue.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture),
                            ComponentTypeName = matchValue.Groups[2].Value,
                            DeviceType = uint.Parse(matchValue.Groups[7].Value, NumberStyles.Integer, CultureInfo.InvariantCulture),
                            DeviceTypeName = matchValue.Groups[2].Value,
                            DeviceSubType = uint.Parse(matchValue.Groups[8].Value, NumberStyles.Integer, CultureInfo.InvariantCulture),
                            DeviceSubTypeName = matchValue.Groups[3].Value,
                            Argument0 = uint.Parse(matchValue.Groups[9].Value, NumberStyles.Integer, CultureInfo.InvariantCulture),
                            Argument0String = matchValue.Groups[4].Value,
                            Instance = uint.Parse(matchValue.Groups[10].Value, NumberStyles.Integer, CultureInfo.InvariantCulture),
                            InstanceName = matchValue.Groups[5].Value,
                            Location = uint.Parse(matchValue.Groups[11].Value, NumberStyles.Integer, CultureInfo.InvariantCulture),
                            LocationName = matchValue.Groups[6].Value,
                            Version = matchValue.Groups[12].Value
                        };

                        result.Add(oneComponentInfo);
                    }
                    catch (Exception ex)
                    {
                        _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(ParseDockComponentInfoStringObtainedByDfuDockApi)}: Parsing dock component {i} info string obtained by DFU DockApi encountered exception: {ex.Message}");
                    }
                }

                // An input with no component blocks gives an empty list here, and the caller logs
                // that the same way as a failure.
                return result;
            }
            catch (Exception ex)
            {
                // Reached for exceptions outside a single component, such as a null input to
                // Regex.Matches, and the caller then gets null.
                _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(ParseDockComponentInfoStringObtainedByDfuDockApi)}: Parsing dock component info string obtained by DFU DockApi encountered exception: {ex.Message}");
            }

            return null;
        }
        /// <summary>
        /// Keys inside each telemetry event object. CreateDockSession reads the start, end and
        /// value keys, and CreateDockCounterData reads those plus the instance key.
        /// </summary>
        private const string DockTelemetryEventField_StartTimestamp = "start_ts";
        private const string DockTelemetryEventField_EndTimestamp = "end_ts";
        private const string DockTelemetryEventField_Instance = "inst";
        private const string DockTelemetryEventField_Value = "val";

        private DockTelemetryData? ParseDockTelemetryJsonStringObtainedByDfuDockApi(string dockTelemetryJsonString)
        {
            using var _ = DebugEx.DebugEntryAndExit($"{nameof(DockInfoRetriever)}.{nameof(ParseDockTelemetryJsonStringObtainedByDfuDockApi)}");

            try
            {
                // A null, empty or whitespace string is rejected before deserializing, so it never
                // reaches the JSON library.
                if (string.IsNullOrWhiteSpace(dockTelemetryJsonString))
                {
                    _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(ParseDockTelemetryJsonStringObtainedByDfuDockApi)}: dock telemetry json string obtained by DFU DockApi is null or empty or whitespace");
                    return null;
                }

                // The expected shape is event name -> {field -> unsigned value}. A value that
                // doesn't fit ulong, such as a negative number, throws here, and the whole
                // telemetry result becomes null.
                var jsonData = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, ulong>>>(dockTelemetryJsonString);
                // The JSON literal null deserializes to a null dictionary, and that case is logged
                // separately from a parse exception.
                if (jsonData == null)
                {
                    _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(ParseDockTelemetryJsonStringObtainedByDfuDockApi)}: De-serializing dock telemetry json string obtained by DFU DockApi got null json data");
                    return null;
                }

                // Looks up one event by name and returns its field dictionary, or logs and returns
                // null when the event is absent.
                Dictionary<string, ulong>? TryGetValueFromJsonData(Dictionary<string, Dictionary<string, ulong>> jsonData, string key)
                {
                    if (string.IsNullOrWhiteSpace(key))
                    {
                        _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(ParseDockTelemetryJsonStringObtainedByDfuDockApi)}.{nameof(TryGetValueFromJsonData)}: key is null or empty or whitespace");
                        return null;
                    }

                    try
                    {
                        // The dictionary built by the deserializer uses the default comparer, so
                        // both the key's case and the bracketed index must match the JSON exactly.
                        if (jsonData.TryGetValue(key, out var result))
                        {
                            return result;
                        }
                        _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(ParseDockTelemetryJsonStringObtainedByDfuDockApi)}.{nameof(TryGetValueFromJsonData)}: can't get {key}'s value");
                    }
                    catch (Exception ex)
                    {
                        _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(ParseDockTelemetryJsonStringObtainedByDfuDockApi)}.{nameof(TryGetValueFromJsonData)}: getting {key}'s value got unexpected exception: {ex.Message}");
                    }

                    return null;
                }

                // Keys whose result is discarded are still looked up, so a missing key is logged
                // even though nothing is stored.
                TryGetValueFromJsonData(jsonData, "TE_LAST_POWER_ON");

                // Each result is either a field dictionary or null. Nothing is converted until the
                // object initializer below, so a missing event ends up as a null property rather
                // than an exception.
                var powerOnTimeActive = TryGetValueFromJsonData(jsonData, "TE_POH_ACTIVE");
                var powerOnTimeTotal = TryGetValueFromJsonData(jsonData, "TE_POH_TOTAL");

                var fanOnTimeAtThermalZone0Active = TryGetValueFromJsonData(jsonData, "TE_FOH_ACTIVE[0]");
                var fanOnTimeAtThermalZone1Active = TryGetValueFromJsonData(jsonData, "TE_FOH_ACTIVE[1]");
                var fanOnTimeAtThermalZone2Active = TryGetValueFromJsonData(jsonData, "TE_FOH_ACTIVE[2]");
                var fanOnTimeAtThermalZone3Active = TryGetValueFromJsonData(jsonData, "TE_FOH_ACTIVE[3]");
                var fanOnTimeAtThermalZone4Active = TryGetValueFromJsonData(jsonData, "TE_FOH_ACTIVE[4]");
                TryGetValueFromJsonData(jsonData, "TE_FOH_ACTIVE[5]");

                var fanOnTimeAtThermalZone0Total = TryGetValueFromJsonData(jsonData, "TE_FOH_TOTAL[0]");
                var fanOnTimeAtThermalZone1Total = TryGetValueFromJsonData(jsonData, "TE_FOH_TOTAL[1]");
                var fanOnTimeAtThermalZone2Total = TryGetValueFromJsonData(jsonData, "TE_FOH_TOTAL[2]");
                var fanOnTimeAtThermalZone3Total = TryGetValueFromJsonData(jsonData, "TE_FOH_TOTAL[3]");
                var fanOnTimeAtThermalZone4Total = TryGetValueFromJsonData(jsonData, "TE_FOH_TOTAL[4]");
                TryGetValueFromJsonData(jsonData, "TE_FOH_TOTAL[5]");

                var powerOnTimeAtThermalZone0Active = TryGetValueFromJsonData(jsonData, "TE_TH_ACTIVE_ZONE[0]");
                var powerOnTimeAtThermalZone1Active = TryGetValueFromJsonData(jsonData, "TE_TH_ACTIVE_ZONE[1]");
                var powerOnTimeAtThermalZone2Active = TryGetValueFromJsonData(jsonData, "TE_TH_ACTIVE_ZONE[2]");
                var powerOnTimeAtThermalZone3Active = TryGetValueFromJsonData(jsonData, "TE_TH_ACTIVE_ZONE[3]");
                var powerOnTimeAtThermalZone4Active = TryGetValueFromJsonData(jsonData, "TE_TH_ACTIVE_ZONE[4]");
                TryGetValueFromJsonData(jsonData, "TE_TH_ACTIVE_ZONE[5]");

                var powerOnTimeAtThermalZone0Total = TryGetValueFromJsonData(jsonData, "TE_TH_TOTAL_ZONE[0]");
                var powerOnTimeAtThermalZone1Total = TryGetValueFromJsonData(jsonData, "TE_TH_TOTAL_ZONE[1]");
                var powerOnTimeAtThermalZone2Total = TryGetValueFromJsonData(jsonData, "TE_TH_TOTAL_ZONE[2]");
                var powerOnTimeAtThermalZone3Total = TryGetValueFromJsonData(jsonData, "TE_TH_TOTAL_ZONE[3]");
                var powerOnTimeAtThermalZone4Total = TryGetValueFromJsonData(jsonData, "TE_TH_TOTAL_ZONE[4]");
                TryGetValueFromJsonData(jsonData, "TE_TH_TOTAL_ZONE[5]");

                TryGetValueFromJsonData(jsonData, "TE_UFP_CONNECTION_COUNT");

                // Only the port-status event without an index feeds the output, and only its value
                // field.
                var ufpPortStatus = TryGetValueFromJsonData(jsonData, "TE_UFP_PORT_STATUS");
                TryGetValueFromJsonData(jsonData, "TE_UFP_PORT_STATUS[0]");
                TryGetValueFromJsonData(jsonData, "TE_UFP_PORT_STATUS[1]");
                TryGetValueFromJsonData(jsonData, "TE_UFP_PORT_STATUS[2]");
                TryGetValueFromJsonData(jsonData, "TE_UFP_PORT_STATUS[3]");
                TryGetValueFromJsonData(jsonData, "TE_UFP_PORT_STATUS[4]");

                // Index 0 is the oldest connection and index 4 the newest, matching the property
                // names they feed.
                var highestFanSpeedRpmForOldestConnection = TryGetValueFromJsonData(jsonData, "TE_HIGH_FAN_SPEED[0]");
                var highestFanSpeedRpmForHistoryConnection1 = TryGetValueFromJsonData(jsonData, "TE_HIGH_FAN_SPEED[1]");
                var highestFanSpeedRpmForHistoryConnection2 = TryGetValueFromJsonData(jsonData, "TE_HIGH_FAN_SPEED[2]");
                var highestFanSpeedRpmForHistoryConnection3 = TryGetValueFromJsonData(jsonData, "TE_HIGH_FAN_SPEED[3]");
                var highestFanSpeedRpmForNewestConnection = TryGetValueFromJsonData(jsonData, "TE_HIGH_FAN_SPEED[4]");

                var highestTemperatureCelsiusForOldestConnection = TryGetValueFromJsonData(jsonData, "TE_HIGH_TEMP[0]");
                var highestTemperatureCelsiusForHistoryConnection1 = TryGetValueFromJsonData(jsonData, "TE_HIGH_TEMP[1]");
                var highestTemperatureCelsiusForHistoryConnection2 = TryGetValueFromJsonData(jsonData, "TE_HIGH_TEMP[2]");
                var highestTemperatureCelsiusForHistoryConnection3 = TryGetValueFromJsonData(jsonData, "TE_HIGH_TEMP[3]");
                var highestTemperatureCelsiusForNewestConnection = TryGetValueFromJsonData(jsonData, "TE_HIGH_TEMP[4]");

                // The highest-power readings keep only the value field, because
                // GetValueFromDockTelemetryEvent drops their timestamps and instance.
                var highestPowerWattage1 = TryGetValueFromJsonData(jsonData, "TE_HIGH_POWER[0]");
                var highestPowerWattage2 = TryGetValueFromJsonData(jsonData, "TE_HIGH_POWER[1]");
                var highestPowerWattage3 = TryGetValueFromJsonData(jsonData, "TE_HIGH_POWER[2]");
                var highestPowerWattage4 = TryGetValueFromJsonData(jsonData, "TE_HIGH_POWER[3]");
                var highestPowerWattage5 = TryGetValueFromJsonData(jsonData, "TE_HIGH_POWER[4]");

                var pdPortCriticalErrorForOldestEvent = TryGetValueFromJsonData(jsonData, "TE_CRITICAL_ERROR[0]");
                var pdPortCriticalErrorForHistoryEvent1 = TryGetValueFromJsonData(jsonData, "TE_CRITICAL_ERROR[1]");
                var pdPortCriticalErrorForHistoryEvent2 = TryGetValueFromJsonData(jsonData, "TE_CRITICAL_ERROR[2]");
                var pdPortCriticalErrorForHistoryEvent3 = TryGetValueFromJsonData(jsonData, "TE_CRITICAL_ERROR[3]");
                var pdPortCriticalErrorForNewestEvent = TryGetValueFromJsonData(jsonData, "TE_CRITICAL_ERROR[4]");

                // The firmware-update and wipe events keep their timestamps, instance and value as
                // DockCounterData.
                var firmwareUpdateStatus = TryGetValueFromJsonData(jsonData, "TE_FW_UPDATE");

                var dockDataWipeEvent = TryGetValueFromJsonData(jsonData, "TE_DOCK_WIPE");

                // Example: {"TE_POH_TOTAL":{"start_ts":0,"end_ts":0,"val":36000}} gives a
                // PowerOnTimeTotal with null start and end times, EffectiveHours 10 and
                // EffectiveSeconds 36000. The results for index [5] are looked up above but are
                // not assigned here.
                return new DockTelemetryData
                {
                    PowerOnTimeActive = CreateDockSession(powerOnTimeActive),
                    PowerOnTimeTotal = CreateDockSession(powerOnTimeTotal),

                    FanOnTimeAtThermalZone0Active = CreateDockSession(fanOnTimeAtThermalZone0Active),
                    FanOnTimeAtThermalZone1Active = CreateDockSession(fanOnTimeAtThermalZone1Active),
                    FanOnTimeAtThermalZone2Active = CreateDockSession(fanOnTimeAtThermalZone2Active),
                    FanOnTimeAtThermalZone3Active = CreateDockSession(fanOnTimeAtThermalZone3Active),
                    FanOnTimeAtThermalZone4Active = CreateDockSession(fanOnTimeAtThermalZone4Active),

                    FanOnTimeAtThermalZone0Total = CreateDockSession(fanOnTimeAtThermalZone0Total),
                    FanOnTimeAtThermalZone1Total = CreateDockSession(fanOnTimeAtThermalZone1Total),
                    FanOnTimeAtThermalZone2Total = CreateDockSession(fanOnTimeAtThermalZone2Total),
                    FanOnTimeAtThermalZone3Total = CreateDockSession(fanOnTimeAtThermalZone3Total),
                    FanOnTimeAtThermalZone4Total = CreateDockSession(fanOnTimeAtThermalZone4Total),

                    PowerOnTimeAtThermalZone0Active = CreateDockSession(powerOnTimeAtThermalZone0Active),
                    PowerOnTimeAtThermalZone1Active = CreateDockSession(powerOnTimeAtThermalZone1Active),
                    PowerOnTimeAtThermalZone2Active = CreateDockSession(powerOnTimeAtThermalZone2Active),
                    PowerOnTimeAtThermalZone3Active = CreateDockSession(powerOnTimeAtThermalZone3Active),
                    PowerOnTimeAtThermalZone4Active = CreateDockSession(powerOnTimeAtThermalZone4Active),

                    PowerOnTimeAtThermalZone0Total = CreateDockSession(powerOnTimeAtThermalZone0Total),
                    PowerOnTimeAtThermalZone1Total = CreateDockSession(powerOnTimeAtThermalZone1Total),
                    PowerOnTimeAtThermalZone2Total = CreateDockSession(powerOnTimeAtThermalZone2Total),
                    PowerOnTimeAtThermalZone3Total = CreateDockSession(powerOnTimeAtThermalZone3Total),
                    PowerOnTimeAtThermalZone4Total = CreateDockSession(powerOnTimeAtThermalZone4Total),

                    UFPPortStatus = CreateDockCounterData(ufpPortStatus)?.Value,

                    HighestFanSpeedRPMForOldestConnection = CreateDockCounterData(highestFanSpeedRpmForOldestConnection),
                    HighestFanSpeedRPMForHistoryConnection1 = CreateDockCounterData(highestFanSpeedRpmForHistoryConnection1),
                    HighestFanSpeedRPMForHistoryConnection2 = CreateDockCounterData(highestFanSpeedRpmForHistoryConnection2),
                    HighestFanSpeedRPMForHistoryConnection3 = CreateDockCounterData(highestFanSpeedRpmForHistoryConnection3),
                    HighestFanSpeedRPMForNewestConnection = CreateDockCounterData(highestFanSpeedRpmForNewestConnection),

                    HighestTemperatureCelsiusForOldestConnection = CreateDockCounterData(highestTemperatureCelsiusForOldestConnection),
                    HighestTemperatureCelsiusForHistoryConnection1 = CreateDockCounterData(highestTemperatureCelsiusForHistoryConnection1),
                    HighestTemperatureCelsiusForHistoryConnection2 = CreateDockCounterData(highestTemperatureCelsiusForHistoryConnection2),
                    HighestTemperatureCelsiusForHistoryConnection3 = CreateDockCounterData(highestTemperatureCelsiusForHistoryConnection3),
                    HighestTemperatureCelsiusForNewestConnection = CreateDockCounterData(highestTemperatureCelsiusForNewestConnection),

                    HighestPowerWattage1 = GetValueFromDockTelemetryEvent(highestPowerWattage1),
                    HighestPowerWattage2 = GetValueFromDockTelemetryEvent(highestPowerWattage2),
                    HighestPowerWattage3 = GetValueFromDockTelemetryEvent(highestPowerWattage3),
                    HighestPowerWattage4 = GetValueFromDockTelemetryEvent(highestPowerWattage4),
                    HighestPowerWattage5 = GetValueFromDockTelemetryEvent(highestPowerWattage5),

                    PDPortCriticalErrorForOldestEvent = CreateDockCounterData(pdPortCriticalErrorForOldestEvent),
                    PDPortCriticalErrorForHistoryEvent1 = CreateDockCounterData(pdPortCriticalErrorForHistoryEvent1),
                    PDPortCriticalErrorForHistoryEvent2 = CreateDockCounterData(pdPortCriticalErrorForHistoryEvent2),
                    PDPortCriticalErrorForHistoryEvent3 = CreateDockCounterData(pdPortCriticalErrorForHistoryEvent3),
                    PDPortCriticalErrorForNewestEvent = CreateDockCounterData(pdPortCriticalErrorForNewestEvent),

                    FirmwareUpdateStatus = CreateDockCounterData(firmwareUpdateStatus),

                    DockDataWipeEvent = CreateDockCounterData(dockDataWipeEvent)
                };
            }
            catch (Exception ex)
            {
                // Malformed JSON and values that don't fit ulong end up here, and the caller then
                // keeps its record without telemetry.
                _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(ParseDockTelemetryJsonStringObtainedByDfuDockApi)}: Parsing dock telemetry json data obtained by DFU DockApi encountered exception: {ex.Message}");
            }

            return null;
        }
        /// <summary>
        /// Collects dock data through both interfaces and merges them into at most one event. With
        /// several docks present, only one is reported.
        /// </summary>
        public List<IDockRetriever.DockInfoRaisedEventArgs>? CollectDockInfoEvents()
        {
            using var _ = DebugEx.DebugEntryAndExit($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoEvents)}");

            // Built as an array and turned into a list at the end, so it holds at most one event.
            IDockRetriever.DockInfoRaisedEventArgs[]? result = null;

            // Both sources are always queried, even when the first one succeeds, because the
            // wrapper supplies the per-port data that the DFU parse never fills.
            var dockInfoByDfuDockApi = CollectDockInfoByDfuDockApi();
            // The wrapper runs even when the DockApi has already returned a record, because the
            // merge below needs its port data.
            var dockInfoObjectsByiDiagDockDiagWrapper = CollectDockInfoObjectsByiDiagDockDiagWrapper();
            if (dockInfoByDfuDockApi == null)
            {
            #pragma warning disable CA1307
                _log?.Debug($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoEvents)}: no {nameof(DockInfo)} collected by DFU DockApi");
            #pragma warning restore CA1307

                // Null is returned only when both sources found nothing. If the DFU result alone
                // is missing, the wrapper list is known to be non-empty before [0] is read.
                if (dockInfoObjectsByiDiagDockDiagWrapper.Count == 0)
                {
                #pragma warning disable CA1307
                    _log?.Debug($"{nameof(DockInfoRetriever)}.{nameof(CollectDockInfoEvents)}: no {nameof(DockInfo)} item(s) collected by iDiag DockDiagnosticWrapper");
                #pragma warning restore CA1307

                    // When both collectors come up empty, the method returns null rather than an
                    // empty list.
                    return null;
                }
            }

            // The DFU DockApi result is preferred. Without it, the first dock from the diagnostic
            // wrapper is used, and it then matches itself by service tag in the merge below.
            var dockInfo = dockInfoByDfuDockApi ?? dockInfoObjectsByiDiagDockDiagWrapper[0];
            // Only port data is filled in from the other source, and only where the chosen record
            // has none. The two sources are paired by exact ordinal service tag.
            var dockInfoFromAnotherMechanism = dockInfoObjectsByiDiagDockDiagWrapper.FirstOrDefault(
                    dockInfoObject => string.CompareOrdinal(dockInfo.ServiceTag, dockInfoObject.ServiceTag) == 0);
            // When no service tag matches, the record is reported without wrapper port data. When
            // dockInfo is the wrapper's first record, it finds itself here.
            if (dockInfoFromAnotherMechanism != null)
            {
                // Every wrapper record carries 19 port entries, so when dockInfo is that same
                // record this branch is skipped and the list is never added to itself.
                if (dockInfo.PortInfoItems.Count == 0)
                {
                    dockInfo.PortInfoItems.AddRange(dockInfoFromAnotherMechanism.PortInfoItems);
                }

                // The DockApi parse sets neither PortStatus nor PortStatusString, so for its
                // records these two checks decide whether the wrapper values are copied.
                if (dockInfo.PortStatus == null)
                {
                    dockInfo.PortStatus = dockInfoFromAnotherMechanism.PortStatus;
                }

                if (dockInfo.PortStatusString == null)
                {
                    dockInfo.PortStatusString = dockInfoFromAnotherMechanism.PortStatusString;
                }
            }

            // The item id is derived from the marketing name, which can be null, and the event is
            // stamped with the current UTC time.
            result = new IDockRetriever.DockInfoRaisedEventArgs[]
                {new(DockRetriever.ToDockInfoItemId(dockInfo.MarketingName), dockInfo, DateTimeOffset.UtcNow)};

            // The returned list holds exactly one event.
            return result.ToList();
        }
        /// <summary>
        /// Returns the device interface path of the first present HID interface whose path contains
        /// the dock hardware id in its '#' form. Returns an empty string if no such interface
        /// exists or the device set can't be opened.
        /// </summary>
        public string GetDockDeviceInterfacePath()
        {
            // SetupAPI takes the GUID by ref, and a readonly field can't be passed by ref outside
            // a constructor, so a local copy serves both calls.
            var hidDeviceInterfaceClassGuid = _hidDeviceInterfaceClassGuid;
            // DIGCF_PRESENT limits the set to devices that are currently present, and
            // DIGCF_DEVICEINTERFACE makes the GUID name an interface class.
            IntPtr deviceInfoHandle = Setupapi.SetupDiGetClassDevs(ref hidDeviceInterfaceClassGuid, null, IntPtr.Zero, Setupapi.DIGCF_DEVICEINTERFACE | Setupapi.DIGCF_PRESENT);
            // A failed SetupDiGetClassDevs returns INVALID_HANDLE_VALUE (-1). An empty path is
            // returned in that case, and the callers upper-case it to an empty path as well.
            if ((deviceInfoHandle.ToInt64() == InvalidHandleInt64) && (deviceInfoHandle.ToInt32() == InvalidHandleInt32))
            {
                return string.Empty;
            }

            // Both structures carry their own byte size in Size, set from Marshal.SizeOf, as
            // SetupAPI expects before it fills them in.
            var deviceInfoData = new Setupapi.SpDevInfoData()
            {
                Size = (uint)Marshal.SizeOf(typeof(Setupapi.SpDevInfoData))
            };

            var deviceInterfaceData = new Setupapi.SpDeviceInterfaceData()
            {
                Size = (uint)Marshal.SizeOf(typeof(Setupapi.SpDeviceInterfaceData))
            };

            string devicePath = string.Empty;
            // The loop stops at the first interface whose path contains the dock's hardware id, or
            // when enumeration runs out. If none match, the result stays empty.
            for (uint memberIndex = 0; devicePath.Length == 0; memberIndex++)
            {
                // A false return ends the scan, both when the index runs past the last interface
                // and on any other failure.
                if (!Setupapi.SetupDiEnumDeviceInterfaces(deviceInfoHandle, IntPtr.Zero, ref hidDeviceInterfaceClassGuid, memberIndex, ref deviceInterfaceData))
                {
                    break;
                }

                var detailDataBuffer = IntPtr.Zero;
                uint requiredSize = 0;
                // This first call passes no buffer, so it only reports requiredSize. Its return
                // value is replaced before anyone reads it.
                bool success = Setupapi.SetupDiGetDeviceInterfaceDetail(deviceInfoHandle, ref deviceInterfaceData, detailDataBuffer, 0, ref requiredSize, ref deviceInfoData);
                // A zero requiredSize skips the detail read for this interface, and the loop moves
                // on to the next index.
                if (requiredSize > 0)
                {
                    // The size written into the detail structure's header is not the buffer
                    // length. It is the fixed header size the API expects: on 64-bit it is 2 + 6 =
                    // 8, the DWORD padded to pointer alignment, and on 32-bit it is 2 + 4 = 6. A
                    // wrong value makes the second SetupDiGetDeviceInterfaceDetail call fail.
                    int structureSize = Marshal.SystemDefaultCharSize;
                    if (IntPtr.Size == 8)
                    {
                        structureSize += 6;
                    }
                    else
                    {
                        structureSize += 4;
                    }

                    // The buffer is requiredSize plus the header size, and it is freed at the end
                    // of every pass.
                    detailDataBuffer = Marshal.AllocHGlobal((int)requiredSize + structureSize);
                    // Only the leading size field is written before the call, and the API fills in
                    // the rest of the buffer.
                    Marshal.WriteInt32(detailDataBuffer, structureSize);

                    // On failure this interface is skipped and the loop continues with the next
                    // index.
                    success = Setupapi.SetupDiGetDeviceInterfaceDetail(deviceInfoHandle, ref deviceInterfaceData, detailDataBuffer, requiredSize, ref requiredSize, ref deviceInfoData);
                    if (success)
                    {
                        // The device path starts OffsetDevicePath (4) bytes into the buffer, right
                        // after the leading 32-bit size field, and is read as a UTF-16 string
                        // ending at its first null.
                        string devicePathString = Marshal.PtrToStringUni(new IntPtr(detailDataBuffer.ToInt64() + OffsetDevicePath));
                        // The comparison is ordinal and ignores case. The first match ends the
                        // loop through its condition once the buffer has been freed.
                        if (devicePathString.Contains(TorritixDockHardwareIdPoundSign, StringComparison.OrdinalIgnoreCase))
                        {
                            devicePath = devicePathString;
                        }
                    }
                }

                // This runs on every pass, including when requiredSize is zero and the buffer is
                // still IntPtr.Zero. FreeHGlobal does nothing for a zero pointer.
                Marshal.FreeHGlobal(detailDataBuffer);
            }

            // The device-info set is released once, after the loop, whether or not a path was
            // found.
            Setupapi.SetupDiDestroyDeviceInfoList(deviceInfoHandle);

            // Both callers upper-case the result with the invariant culture before storing it.
            return devicePath;
        }

        /// <summary>
        /// Missing fields read as 0. A zero timestamp becomes a null time instead of the Unix
        /// epoch. Example: a value of 7200 seconds gives EffectiveHours 2.0.
        /// </summary>
        private DockSession? CreateDockSession(Dictionary<string, ulong>? dockTelemetryEvent)
        {
            // A missing event gives a null session, not a session of zeros.
            if (dockTelemetryEvent == null)
            {
                return null;
            }

            try
            {
                // TryGetValue leaves the out variable at 0 when a field is absent, which is why an
                // absent field and a zero field are treated alike.
                dockTelemetryEvent.TryGetValue(DockTelemetryEventField_StartTimestamp, out var startTimestamp);
                dockTelemetryEvent.TryGetValue(DockTelemetryEventField_EndTimestamp, out var endTimestamp);
                dockTelemetryEvent.TryGetValue(DockTelemetryEventField_Value, out var dockTelemetryEventValue);

                var dockSession = new DockSession()
                {
                    StartTime = startTimestamp != 0 ? Timestamp.FromDateTime(DateTimeOffset.FromUnixTimeSeconds((long)startTimestamp).UtcDateTime) : null,
                    EndTime = endTimestamp != 0 ? Timestamp.FromDateTime(DateTimeOffset.FromUnixTimeSeconds((long)endTimestamp).UtcDateTime) : null,
                    EffectiveHours = dockTelemetryEventValue / (float)3600.0,
                    EffectiveSeconds = dockTelemetryEventValue
                };

                return dockSession;
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the caller stores a null session for this event.
                _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(CreateDockSession)}: invalid parsing {nameof(DockSession)}. Exception: {ex.Message}");
            }

            return null;
        }

        /// <summary>
        /// Same rules as CreateDockSession, plus the instance field. A missing instance or value
        /// reads as 0.
        /// </summary>
        private DockCounterData? CreateDockCounterData(Dictionary<string, ulong>? dockTelemetryEvent)
        {
            // A missing event gives a null counter, not a counter of zeros.
            if (dockTelemetryEvent == null)
            {
                return null;
            }

            try
            {
                dockTelemetryEvent.TryGetValue(DockTelemetryEventField_StartTimestamp, out var startTimestamp);
                dockTelemetryEvent.TryGetValue(DockTelemetryEventField_EndTimestamp, out var endTimestamp);
                // The instance field is read only here, not in CreateDockSession, and an absent
                // instance is stored as 0.
                dockTelemetryEvent.TryGetValue(DockTelemetryEventField_Instance, out var instance);
                dockTelemetryEvent.TryGetValue(DockTelemetryEventField_Value, out var dockTelemetryEventValue);

                var dockSession = new DockCounterData()
                {
                    StartTime = startTimestamp != 0 ? Timestamp.FromDateTime(DateTimeOffset.FromUnixTimeSeconds((long)startTimestamp).UtcDateTime) : null,
                    EndTime = endTimestamp != 0 ? Timestamp.FromDateTime(DateTimeOffset.FromUnixTimeSeconds((long)endTimestamp).UtcDateTime) : null,
                    Instance = instance,
                    Value = dockTelemetryEventValue
                };

                return dockSession;
            }
            catch (Exception ex)
            {
                // On failure the counter is null, and the telemetry object built by the caller
                // still holds the other events.
                _log?.Error($"{nameof(DockInfoRetriever)}.{nameof(CreateDockCounterData)}: invalid parsing {nameof(DockCounterData)}. Exception: {ex.Message}");
            }

            return null;
        }

        /// <summary>
        /// Returns null when the event or its value field is missing. This is how a missing reading
        /// stays apart from a real 0.
        /// </summary>
        private ulong? GetValueFromDockTelemetryEvent(Dictionary<string, ulong>? dockTelemetryEvent)
        {
            if (dockTelemetryEvent == null)
            {
                return null;
            }
            if (dockTelemetryEvent.Keys?.Contains(DockTelemetryEventField_Value) == false)
            {
                return null;
            }

            // Example: {"val":0} returns 0, while {"start_ts":5} returns null.
            if (!dockTelemetryEvent.TryGetValue(DockTelemetryEventField_Value, out var value))
            {
                return null;
            }
            return value;
        }
        /// <summary>
        /// When the dock type is unknown it is inferred from the marketing-name prefix, compared
        /// case-sensitively. Module ids are looked up in the Salomon table, and Atomic and K2 docks
        /// share the K2 table. Any other type, or an unknown id, yields null.
        /// </summary>
        private string? GetDockModuleTypeName(uint? dockModuleType, uint? dockType, string? marketingName)
        {
            // Without a module id there is nothing to look up, so the dock type is not inferred
            // either.
            if (dockModuleType == null)
            {
                _log?.Debug($"{nameof(DockInfoRetriever)}.{nameof(GetDockModuleTypeName)}: input param 'dockModuleType' is null");
                return null;
            }

            // A dock type that is passed in, as the DockApi path does when its DockType line is
            // present, skips the name check entirely.
            if ((dockType == null) && !string.IsNullOrWhiteSpace(marketingName))
            {
                _log?.Debug($"{nameof(DockInfoRetriever)}.{nameof(GetDockModuleTypeName)}: input param 'dockType' is null, assign value of 'dockType' based on dock marketing name");
                // The prefixes are tried in order, and the first match sets the type. A name that
                // fits none of them leaves dockType null.
                if (marketingName.StartsWith("WD19", StringComparison.Ordinal)
                    || marketingName.StartsWith("WD22", StringComparison.Ordinal))
                {
                    dockType = (uint)DockType.DOCK_TYPE_SALOMON;
                }
                else if (marketingName.StartsWith("HD22", StringComparison.Ordinal))
                {
                    dockType = (uint)DockType.DOCK_TYPE_ATOMIC;
                }
                else if (marketingName.StartsWith("UD22", StringComparison.Ordinal))
                {
                    dockType = (uint)DockType.DOCK_TYPE_FISHER;
                }
                else if (marketingName.StartsWith("WD25", StringComparison.Ordinal)
                         || marketingName.StartsWith("SD25", StringComparison.Ordinal))
                {
                    dockType = (uint)DockType.DOCK_TYPE_K2;
                }
            }

            // A Fisher dock, or a name with no known prefix, falls through to null.
            switch ((DockType?)dockType)
            {
                // Example: a DOCK_TYPE_SALOMON dock with a module id listed in
                // _dockModuleTypeNames returns that id's enum member name, and an unlisted id
                // returns null.
                case DockType.DOCK_TYPE_SALOMON:
                {
                    return _dockModuleTypeNames.TryGetValue(dockModuleType.Value, out string? result) ? result : null;
                }
                case DockType.DOCK_TYPE_ATOMIC:
                case DockType.DOCK_TYPE_K2:
                {
                    // The two dock types share one table, so a given id gets the same K2ModuleType
                    // member name for either type.
                    return _k2DockModuleTypeNames.TryGetValue(dockModuleType.Value, out string? result) ? result : null;
                }
            }

            // Any other dock type value also ends here, including a number that matches none of
            // the cases after the cast to DockType.
            return null;
        }
    }
}
