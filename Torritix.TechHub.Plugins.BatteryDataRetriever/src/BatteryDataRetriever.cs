/*
 * Collects battery information from the platform services into three kinds of records: static
 * facts, live readings and analytics bytes. The three list-returning public methods enumerate
 * batteries through the shared _cps dependency and build one record per battery. A battery whose
 * record fails is skipped, and the method returns null when enumeration yields null or throws.
 * Single readings go through TryGet, so a failing reading only leaves that field unset. Static
 * fields that SMBIOS may also report go through Invoke, which asks SMBIOS first and falls back to
 * the battery object. Static and dynamic records share an item id built from the battery's
 * location, or from its instance id when the location is Unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Datatypes.BatteryDynamicData.Types;
using Torritix.TechHub.Datatypes.BatteryStaticData.Types;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Fulfilling the collection side of battery information
    /// </summary>
    public class BatteryDataRetriever : IBatteryDataRetriever
    {
        /// <summary>
        /// Logger instance
        /// </summary>
        private readonly IDtpLog _log;

        /// <summary>
        /// platform service dependency
        /// </summary>
        private readonly ICommonPlatformServices _cps;

        /// <summary>
        /// Mapping from Battery Location to TASBattery location type
        /// </summary>
        private readonly IReadOnlyDictionary<BatteryLocation, Torritix.TechHub.Datatypes.BatteryStaticData.Types.BatteryLocation> _batteryGetLocation = new Dictionary<BatteryLocation, Datatypes.BatteryStaticData.Types.BatteryLocation>
        {
            { BatteryLocation.Primary, Datatypes.BatteryStaticData.Types.BatteryLocation.Primary },
            { BatteryLocation.Secondary, Datatypes.BatteryStaticData.Types.BatteryLocation.Secondary },
            { BatteryLocation.Tertiary, Datatypes.BatteryStaticData.Types.BatteryLocation.Tertiary },
            { BatteryLocation.Quaternary, Datatypes.BatteryStaticData.Types.BatteryLocation.Quaternary },
            { BatteryLocation.UltraBase1, Datatypes.BatteryStaticData.Types.BatteryLocation.Ultrabase1 },
            { BatteryLocation.UltraBase2, Datatypes.BatteryStaticData.Types.BatteryLocation.Ultrabase2 },
            { BatteryLocation.UltraBase3, Datatypes.BatteryStaticData.Types.BatteryLocation.Ultrabase3 },
            { BatteryLocation.UltraBase4, Datatypes.BatteryStaticData.Types.BatteryLocation.Ultrabase4 },
        };

        /// <summary>
        /// Mapping from Battery status to TASBattery::TAS_BATTERY_STATUS status
        /// </summary>
        private readonly IReadOnlyDictionary<string, Torritix.TechHub.Datatypes.BatteryDynamicData.Types.BatteryStatus> _batteryStatus = new Dictionary<string, Torritix.TechHub.Datatypes.BatteryDynamicData.Types.BatteryStatus>
        {
            { "OK", BatteryStatus.Ok },
            { "Error", BatteryStatus.Error },
            { "Degraded", BatteryStatus.Degraded },
            { "Unknown", BatteryStatus.Unknown },
            { "Predict Failure", BatteryStatus.PredictFailure },

            { "Starting", BatteryStatus.Starting },
            { "Stopping", BatteryStatus.Stopping },
            { "Service", BatteryStatus.Service },
            { "Stressed", BatteryStatus.Stressed },

            { "NonRecover", BatteryStatus.NonRecover },
            { "No Contact", BatteryStatus.NoContact },
            { "Lost Comm", BatteryStatus.LostComm },
        };

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="log"> logger instance</param>
        /// <param name="cps">platform services</param>
        public BatteryDataRetriever(IDtpLog log, ICommonPlatformServices cps)
        {
            // Both dependencies are stored as given: every public list method calls
            // _cps.EnumerateBatteries, and failures are reported through _log.
            _cps = cps;
            _log = log;
        }

        /// <summary>
        /// Get BatteryItemId from IBattery instance
        /// </summary>
        /// <param name="b">IBattery instance</param>
        /// <returns>Battery Item Id</returns>
        private ItemId GetBatteryItemId(IBattery b) => new ItemId(b.BatteryLocation != BatteryLocation.Unknown ? $"Battery_{b.BatteryLocation}" : $"Battery_{b.BatteryInstanceId}");

        /// <summary>
        /// Invoke method to retrieve battery-related information.
        /// </summary>
        /// <typeparam name="T">type of the invokeable method</typeparam>
        /// <param name="primary">primary function to retrieve information</param>
        /// <param name="alternative">alternative function to retrieve information</param>
        /// <returns>type T gotten from the invokeable function</returns>
        private T? Invoke<T>(Func<T?> primary, Func<T?> alternative)
        {
            // The primary result is returned only when it is non-null and T is one of the four
            // accepted types. A null, a whitespace-only string or any other T falls through to the
            // alternative, whose result is returned as is, even when null or blank.
            try
            {
                var result = primary();

                // A null here covers both a missing value and a null SmBiosInstance, because
                // callers reach SMBIOS through ?. so either case moves on to the alternative.
                if (result != null)
                {
                    var type = typeof(T);
                    // Whitespace-only text such as "  " counts as missing, so the battery's own
                    // value gets a chance.
                    if (type.Equals(typeof(string)) && !string.IsNullOrWhiteSpace(result.ToString()))
                    {
                        return result;
                    }

                    if (type.Equals(typeof(uint?)))
                    {
                        return result;
                    }

                    if (type.Equals(typeof(bool?)))
                    {
                        return result;
                    }

                    if (type.Equals(typeof(DateTime?)))
                    {
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the primary is logged only at debug level and the alternative
                // is then tried, so a throwing primary behaves like a missing value; the chemistry
                // getter relies on this.
                _log.Debug($"Invoke for primary approach failed: {ex.Message}");
            }

            try
            {
                // The alternative is not validated: a null or blank result is passed straight back
                // to the caller.
                return alternative();
            }
            catch (Exception ex)
            {
                _log.Debug($"Invoke for alternative approach failed: {ex.Message}");
            }

            // Reached only when the alternative throws; every caller here uses a nullable value
            // type or string, so this is null.
            return default;
        }

        /// <summary>
        /// Calls the given getter and sets value; logs it on failure
        /// </summary>
        /// <param name="getter">getter function</param>
        /// <param name="name">value name</param>
        private void TryGet(Action getter, string name)
        {
            try
            {
                // Any exception is swallowed and logged under the given name, so the caller
                // continues with the next field. The target keeps the value it had before, for
                // example null for serialNumber or the initial value of batteryStatus.
                getter();
            }
            catch (Exception ex)
            {
                // The error line carries only the value name; the exception message goes to the
                // debug level.
                _log.Error($"failed to retrieve value for '{name}'").Debug(ex.Message);
            }
        }

        /// <summary>
        /// Create BatteryStaticDataEx instance
        /// </summary>
        /// <param name="battery">IBattery instance</param>
        /// <returns> BatteryStaticDataEx instance</returns>
        private BatteryStaticDataEx CreateBatteryStaticDataEx(IBattery battery)
        {
            try
            {
                int? serialNumber = null;
                TryGet(getter: () =>
                {
                    // The serial number is read first because sn, derived from it below, is the
                    // key for every SMBIOS lookup that follows.
                    serialNumber = battery.GetSerialNumber();
                }, "GetSerialNumber");

                var batteryLocation = battery.BatteryLocation;
                // Location falls back to the Unknown enum for any value missing from
                // _batteryGetLocation, such as BatteryLocation.Unknown, while LocationInText keeps
                // the raw enum name.
                var info = new BatteryStaticData
                {
                    LocationInText = batteryLocation.ToString(),
                    Location = _batteryGetLocation.TryGetValue(batteryLocation, out var location) ? location : Datatypes.BatteryStaticData.Types.BatteryLocation.Unknown,
                    Capability = { "Battery" },
                    SerialNumber = serialNumber,
                    Description = "Battery",
                };

                // Each capacity reading is wrapped separately, so a failing milliwatt-hour query,
                // for example, still leaves the milliamp-hour value set.
                TryGet(getter: () =>
                {
                    info.FullChargeCapacityInmAh = battery.GetFullChargeCapacity();
                }, "GetFullChargeCapacity with Mah");

                TryGet(getter: () =>
                {
                    info.FullChargeCapacityInmWh = battery.GetFullChargeCapacity(CapacityUnits.MilliWattHour);
                }, "GetFullChargeCapacity with Mwh");

                TryGet(getter: () =>
                {
                    info.DesignCapacityInmAh = battery.GetDesignCapacity();
                }, "GetDesignCapacity with Mah");

                TryGet(getter: () =>
                {
                    info.DesignCapacityInmWh = battery.GetDesignCapacity(CapacityUnits.MilliWattHour);
                }, "GetDesignCapacity with Mwh");

                TryGet(getter: () =>
                {
                    info.DesignVoltageInmV = battery.GetDesignVoltage();
                }, "GetDesignVoltage");

                TryGet(getter: () =>
                {
                    info.BattmanCapability = battery.GetBattman3Capability();
                }, "GetBattman3Capability");

                TryGet(getter: () =>
                {
                    info.SpecificationInfo = battery.GetSpecificationInfo();
                }, "GetSpecificationInfo");

                TryGet(getter: () =>
                {
                    info.Revision = battery.GetRevision();
                }, "GetRevision");

                TryGet(getter: () =>
                {
                    info.Version = battery.GetVersion();
                }, "GetVersion");

                // A serial number that could not be read becomes 0, and that 0 is what the trace
                // line and all the SMBIOS queries below receive.
                int sn = serialNumber ?? default;

                _log.Trace($"{nameof(CreateBatteryStaticDataEx)}: Battery serial number is {sn}");

                Func<DateTime?> getSmBiosManufactureDate = () =>
                {
                    return _cps.SmBiosInstance?.GetBatteryManufactureDate(sn);
                };

                Func<DateTime?> getBatteryManufactureDate = () =>
                {
                    return battery.GetManufactureDate();
                };

                // The SMBIOS date is tried first and the battery date second; Invoke accepts any
                // non-null DateTime? from SMBIOS without further checks.
                var manufactureDate = Invoke(getSmBiosManufactureDate, getBatteryManufactureDate);

                if (manufactureDate == null)
                {
                    _log.Debug($"{nameof(CreateBatteryStaticDataEx)}: We can not get valid manufacture date neither from smbios nor IBattery. Leave it null and continue");
                }
                else
                {
                    // Timestamp.FromDateTime accepts only UTC-kind values. ToLocalTime treats an
                    // Unspecified value as UTC, so this round trip keeps UTC and Unspecified
                    // instants as UTC clock times, converts Local ones, and always yields a UTC
                    // kind.
                    info.ManufactureDate = Timestamp.FromDateTime(manufactureDate.Value.ToLocalTime().ToUniversalTime());
                }

                Func<string?> getSmBiosManufacturer = () => _cps.SmBiosInstance?.GetBatteryManufacturer(sn);
                Func<string?> getBatteryManufacturer = () => battery.GetManufacturerName();
                // Manufacturer, Name, Eppid and the numeric fields below all follow this pattern.
                // A blank or null SMBIOS answer, a null SmBiosInstance or an SMBIOS exception lets
                // the battery's own getter decide, and its answer is stored even when null.
                info.Manufacturer = Invoke(getSmBiosManufacturer, getBatteryManufacturer);

                Func<string?> getSmBiosDeviceName = () => _cps.SmBiosInstance?.GetBatteryDeviceName(sn);
                Func<string> getBatteryDeviceName = () => battery.GetDeviceName();
                info.Name = Invoke(getSmBiosDeviceName, getBatteryDeviceName);

                Func<string?> getSmBiosChemistry = () =>
                {
                    var result = _cps.SmBiosInstance?.GetBatteryChemistry(sn);
                    // A blank answer or "Unknown" in any casing is turned into an exception, so
                    // Invoke falls back to the battery's chemistry instead of accepting the
                    // placeholder.
                    if (string.IsNullOrWhiteSpace(result) || string.Equals(result, "Unknown", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new DtpException("Get battery chemistry failed from smbios with value " + (string.IsNullOrWhiteSpace(result) ? "null" : result));
                    }

                    return result;
                };

                Func<string?> getBatteryChemistry = () => battery.GetDeviceChemistry();
                // If the battery getter also yields null or throws, the stored chemistry becomes
                // the literal "Unknown"; a blank string from the battery getter is stored as is.
                info.Chemistry = Invoke(getSmBiosChemistry, getBatteryChemistry) ?? "Unknown";

                Func<string?> getSmBiosEppid = () => _cps.SmBiosInstance?.GetBatteryEppid(sn);
                Func<string?> getBatteryEppid = () => battery.GetEppid();
                info.Eppid = Invoke(getSmBiosEppid, getBatteryEppid);

                Func<uint?> getSmBiosMaximumErrorPercent = () => _cps.SmBiosInstance?.GetBatteryMaximumErrorPercentInBatteryData(sn);
                Func<uint?> getBatteryMaximumErrorPercent = () => battery.GetMaximumErrorPercentageInBatteryData();
                // For uint? and bool? values any non-null SMBIOS answer wins, including 0 or
                // false, and the battery getter is not consulted.
                info.MaximumErrorPercentageInBatteryData = Invoke(getSmBiosMaximumErrorPercent, getBatteryMaximumErrorPercent);

                Func<uint?> getSmBiosCapacityMultiplier = () => _cps.SmBiosInstance?.GetBatteryDesignCapacityMultiplier(sn);
                Func<uint?> getBatteryCapacityMultiplier = () => battery.GetDesignCapacityMultiplier();
                info.DesignCapacityMultiplier = Invoke(getSmBiosCapacityMultiplier, getBatteryCapacityMultiplier);

                Func<bool?> getSmBiosIsPortableBatteryActive = () => _cps.SmBiosInstance?.IsPortableBatteryActive(sn);
                Func<bool?> getBatteryIsPortableBatteryActive = () => battery.IsPortableBatteryActive();
                info.IsPortableBatteryActive = Invoke(getSmBiosIsPortableBatteryActive, getBatteryIsPortableBatteryActive);

                // The item id and collection time are set only after every field has been
                // attempted, so CollectionTime reflects the end of the readings.
                return new BatteryStaticDataEx
                {
                    ItemId = GetBatteryItemId(battery),
                    CollectionTime = DateTimeOffset.UtcNow,
                    Info = info,
                };
            }
            catch (Exception ex)
            {
                // Returning null makes GetBatteryStaticInformation skip this battery. This is
                // reached only by exceptions outside the TryGet and Invoke wrappers, such as from
                // building the record or the item id.
                _log.Error("Failure during the collection of Battery information.").Debug(ex, $"{nameof(CreateBatteryStaticDataEx)}: An exception occurred while collecting Info");
                return null;
            }
        }

        /// <summary>
        /// Get battery static information
        /// </summary>
        /// <returns>Collection of battery static information</returns>
        public List<BatteryStaticDataEx> GetBatteryStaticInformation()
        {
            try
            {
                var result = new List<BatteryStaticDataEx>();

                var batteries = _cps.EnumerateBatteries(SupportedDataRetrievalInterface.CpsSmartAccessOrWmi);
                // A null enumeration is passed on as null, whereas an enumeration with no
                // batteries gives an empty list.
                if (batteries == null)
                {
                    return null;
                }

                foreach (var battery in batteries)
                {
                    var info = CreateBatteryStaticDataEx(battery);

                    // A battery whose record could not be built is left out, so the list may hold
                    // fewer entries than there are batteries.
                    if (info == null)
                    {
                        _log.Error("Failure during the collection of Battery information.").Debug($"{nameof(GetBatteryStaticInformation)}: Fail to get battery data, skip to next.");
                        continue;
                    }

                    result.Add(info);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any exception during enumeration or iteration discards the partial list and
                // returns null.
                _log.Error("Failure during the collection of Battery information.").Debug(ex, $"{nameof(GetBatteryStaticInformation)}: An exception occurred.");
                return null;
            }
        }

        /// <summary>
        /// Create BatteryDynamicDataEx instance
        /// </summary>
        /// <param name="battery">IBattery instance</param>
        /// <returns> BatteryDynamicDataEx instance</returns>
        private BatteryDynamicDataEx CreateBatteryDynamicDataEx(IBattery battery)
        {
            try
            {
                // A failed GetStatus leaves this initial value, which matches none of the
                // _batteryStatus keys, so Status becomes Unspecified.
                var batteryStatus = string.Empty;
                TryGet(getter: () =>
                {
                    batteryStatus = battery.GetStatus();
                }, "GetStatus");

                var batteryLocation = battery.BatteryLocation;
                // ChargeStatus comes from the system-wide power status, not from this battery, so
                // every battery in one pass gets the same value. The status text must match a
                // _batteryStatus key exactly, including case and spaces as in "Predict Failure",
                // or it maps to Unspecified.
                var info = new BatteryDynamicData
                {
                    ChargeStatus = PowerStatusHelper.GetCurrentPowerStatus(),
                    Status = _batteryStatus.TryGetValue(batteryStatus, out var status) ? status : Datatypes.BatteryDynamicData.Types.BatteryStatus.Unspecified,
                };

                TryGet(getter: () =>
                {
                    // The raw reading is divided by 10 before storing; for example, 2980 becomes
                    // 298.
                    info.TemperatureInKelvin = battery.GetTemperature() / 10;
                }, "GetTemperature");

                TryGet(getter: () =>
                {
                    info.ManufacturerAccessCode = battery.GetManufacturerAccess();
                }, "GetManufacturerAccess");

                TryGet(getter: () =>
                {
                    info.VoltageInmV = battery.GetVoltage();
                }, "GetVoltage");

                // WMI battery driver returns negative value under IsCharging scenario
                TryGet(getter: () =>
                {
                    // The absolute value drops the sign, so -1500 and 1500 are both stored as
                    // 1500; the direction of flow is carried by ChargeStatus instead.
                    info.CurrentInmA = Math.Abs(battery.GetCurrent());
                }, "GetCurrent");

                TryGet(getter: () =>
                {
                    info.CurrentChargePercentage = battery.GetRelativeStateOfCharge();
                }, "GetRelativeStateOfCharge");

                TryGet(getter: () =>
                {
                    info.CycleCount = battery.GetCycleCount();
                }, "GetCycleCount");

                TryGet(getter: () =>
                {
                    info.RemainingCapacityInmAh = battery.GetRemainingCapacity();
                }, "GetRemainingCapacity with Mah");

                TryGet(getter: () =>
                {
                    info.RemainingCapacityInmWh = battery.GetRemainingCapacity(CapacityUnits.MilliWattHour);
                }, "GetRemainingCapacity with Mwh");

                TryGet(getter: () =>
                {
                    info.FullChargeCapacityInmAh = battery.GetFullChargeCapacity();
                }, "GetFullChargeCapacity with Mah");

                TryGet(getter: () =>
                {
                    info.FullChargeCapacityInmWh = battery.GetFullChargeCapacity(CapacityUnits.MilliWattHour);
                }, "GetFullChargeCapacity with Mwh");

                // This uses ManufacturerAccessCode from the TryGet above. The Qc2 arm needs every
                // bit of 1800 set, the Pd30 arm only the bit of value 8, and the arms are tried in
                // order. So 1800 or 1808 give Qc2, and 8 or 1032 give Pd30, because 1032 & 1800 is
                // 1032. A code of 0 or 16 gives Others, and a null code gives Unknown.
                info.ChargingMode = info.ManufacturerAccessCode switch
                {
                    // QC-2: CPS SDK defines in CPS TAS Battery class as below
                    // BATT_ADAPTER_MODE = 1800      // Adapter mode [QC2 fields]
                    // BATT_PD_MODE      = 8         // Power delivery [PD30]
                    // BATT_PHASE_MASK   = BATT_ADAPTER_MODE | BATT_PD_MODE  // Battery phase [Mask]
                    null => ChargingModes.BatteryModeUnknown,
                    not null when (info.ManufacturerAccessCode & (uint)1800) == (uint)1800 => ChargingModes.BatteryModeQc2,
                    not null when (info.ManufacturerAccessCode & (uint)8) == (uint)8 => ChargingModes.BatteryModePd30,
                    _ => ChargingModes.BatteryModeOthers
                };

                // The charge and discharge rates are read before the time estimates because
                // GetTimeToFull takes them from info.
                TryGet(getter: () =>
                {
                    info.ChargeRateInmW = battery.GetChargeRateInmW();
                }, "GetChargeRateInmW");

                TryGet(getter: () =>
                {
                    info.DischargeRateInmW = battery.GetDischargeRateInmW();
                }, "GetDischargeRateInmW");

                // Only one estimate is attempted, chosen by the system power status; in any other
                // state both TimeToEmpty and TimeToFull stay unset.
                if (info.ChargeStatus == PowerStatus.DisCharging)
                {
                    TryGet(getter: () =>
                    {
                        info.TimeToEmpty = GetTimeToEmpty();
                    }, "GetTimeToEmpty");
                }
                else if (info.ChargeStatus == PowerStatus.Charging)
                {
                    TryGet(getter: () =>
                    {
                        info.TimeToFull = GetTimeToFull(info);
                    }, "GetTimeToFull");
                }

                return new BatteryDynamicDataEx
                {
                    ItemId = GetBatteryItemId(battery),
                    CollectionTime = DateTimeOffset.UtcNow,
                    Info = info,
                };
            }
            catch (Exception ex)
            {
                // Returning null makes GetBatteryDynamicInformation skip this battery; failures
                // inside the TryGet wrappers never reach here.
                _log.Error("Failure during the collection of Battery information.").Debug(ex, $"{nameof(CreateBatteryDynamicDataEx)}: An exception occurred while collecting Info");
                return null;
            }
        }

        /// <summary>
        /// Derive battery life from system power status
        /// </summary>
        /// <returns>BatteryLifeTime with current SystemPowerStatus</returns>
        private static Duration GetTimeToEmpty()
        {
            var batteryLifeTime = PowerStatusHelper.GetBatteryLifeTime();

            // Ref: https://learn.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-getsystempowerstatus
            // There is no system battery
            if (batteryLifeTime == -1)
            {
                // Null leaves TimeToEmpty unset in the caller.
                return null;
            }

            // The value is in seconds, so a battery life of 5400 becomes a Duration of 1 hour 30
            // minutes.
            return Duration.FromTimeSpan(TimeSpan.FromSeconds(batteryLifeTime));
        }

        /// <summary>
        /// Derive battery time from dynamic data for battery charging
        /// </summary>
        /// <param name="info">battery dynamic data</param>
        /// <returns>estimated time in second time for fully charged.</returns>
        private static Duration GetTimeToFull(BatteryDynamicData info)
        {
            // There are three outcomes: a zero duration when both rates are 0, an estimate when
            // the charge rate is positive, and null otherwise, for example a charge rate of 0 with
            // a discharge rate of 3000.
            if (info.ChargeRateInmW == 0 && info.DischargeRateInmW == 0)
            {
                // Not yet have chance to get valid battery rate, simple set the value as 0.
                return Duration.FromTimeSpan(TimeSpan.Zero);
            }
            else if (info.ChargeRateInmW > 0)
            {
                var powerToFull = info.FullChargeCapacityInmWh - info.RemainingCapacityInmWh;
                // The mW rate is turned into mWh per second by dividing by 3600, and the missing
                // energy is divided by that. A full capacity of 50000 mWh, a remaining 40000 mWh
                // and a rate of 20000 mW give 10000 / 5.556 = 1800 seconds.
                var estimatedTimeToFull = (double?)powerToFull / (info.ChargeRateInmW * 1.0 / 60 / 60);

                // Rounds up to whole seconds, so 1800.2 becomes 1801.
                return Duration.FromTimeSpan(TimeSpan.FromSeconds(Math.Ceiling(estimatedTimeToFull.Value)));
            }

            // Cannot estimate TimeToFull in battery discharging
            return null;
        }

        /// <summary>
        /// Get battery dynamic information
        /// </summary>
        /// <returns>Collection of battery dynamic information</returns>
        public List<BatteryDynamicDataEx> GetBatteryDynamicInformation()
        {
            try
            {
                var result = new List<BatteryDynamicDataEx>();

                var batteries = _cps.EnumerateBatteries(SupportedDataRetrievalInterface.CpsSmartAccessOrWmi);
                if (batteries == null)
                {
                    // As in the static path, a null enumeration gives null, while no batteries
                    // give an empty list.
                    return null;
                }

                foreach (var battery in batteries)
                {
                    var info = CreateBatteryDynamicDataEx(battery);

                    if (info == null)
                    {
                        _log.Error("Failure during the collection of Battery information.").Debug($"{nameof(GetBatteryDynamicInformation)}: Fail to get battery data at location, skip to next.");
                        continue;
                    }

                    result.Add(info);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any exception outside the per-battery builder discards the partial list and
                // returns null.
                _log.Error("Failure during the collection of Battery information.").Debug(ex, $"{nameof(GetBatteryDynamicInformation)}: An exception occurred.");
                return null;
            }
        }

        /// <summary>
        /// Get advanced battery analytics information from the raw analytics data.
        /// </summary>
        /// <param name="inRawData">battery analytics raw data</param>
        /// <returns>advanced battery analytics information</returns>
        public byte[] GetBatteryAnalyticsFromRawData(byte[] inRawData)
        {
            // Input is read in 32-byte packets that carry up to 29 content bytes each; copying
            // starts at offset 23 + 10 and steps by whole packets.
            const int BatteryAnalyticsPacketLength = 32;
            const int BatteryAnalyticsContentLength = 29;
            const int BatteryAnalyticsSizeCalOffset = 23;

            // Null input, or input shorter than one 32-byte packet, is rejected before any byte is
            // read.
            if (inRawData == null || inRawData.Length < BatteryAnalyticsPacketLength)
            {
                _log.Error("Failure during the collection of Battery information.").Debug($"{nameof(GetBatteryAnalyticsFromRawData)}: The battery analytics data is too small or empty.");
                return null;
            }

            // The table size is a little-endian 16-bit value from bytes 1 and 2; for example,
            // bytes 0x3C and 0x00 give 60.
            var tableSize = inRawData[2] << 8 | inRawData[1];
            // The size check counts whole packets: 60 content bytes need ceil(60 / 29) = 3
            // packets, so at least 96 input bytes.
            var expectedBytes = Math.Ceiling((float)tableSize / BatteryAnalyticsContentLength) * BatteryAnalyticsPacketLength;
            if (expectedBytes > inRawData.Length)
            {
                _log.Error("Failure during the collection of Battery information.").Debug($"{nameof(GetBatteryAnalyticsFromRawData)}: The size of battery analytics data({inRawData.Length}) is less than expected({expectedBytes}).");
                return null;
            }

            // The battery analytics information is stored in a fixed-size packet of 32 bytes.
            // [1..2] : Table Size

            // We need to restore the original format of the source data in the BIOS.
            var content = new List<byte>();
            var pos = BatteryAnalyticsSizeCalOffset + 10;

            // Each pass appends up to 29 bytes and moves to the next packet. A size of 60 copies
            // 29 bytes at offset 33, 29 at 65 and 2 at 97, so the output length equals the table
            // size.
            while (tableSize > 0)
            {
                content.AddRange(inRawData.AsSpan(pos, Math.Min(BatteryAnalyticsContentLength, tableSize)).ToArray());

                tableSize -= BatteryAnalyticsContentLength;
                pos += BatteryAnalyticsPacketLength;
            }

            // A table size of 0 gives an empty array, which GetBatteryAnalytics stores as a null
            // Analytics field.
            return content.ToArray();
        }

        /// <summary>
        /// Get battery analytics information
        /// </summary>
        /// <returns>battery analytics</returns>
        public List<BatteryAnalyticsDataEx> GetBatteryAnalytics()
        {
            try
            {
                var result = new List<BatteryAnalyticsDataEx>();
                var batteries = _cps.EnumerateBatteries(SupportedDataRetrievalInterface.CpsSmartAccessOrWmi);
                if (batteries == null)
                {
                    return null;
                }

                foreach (var battery in batteries)
                {
                    // The try sits inside the loop, so an exception for one battery, for example
                    // from reading or parsing its raw data, only drops that battery.
                    try
                    {
                        var location = battery.BatteryLocation;

                        var rawData = battery.GetBatteryRawAnalytics();
                        // A null parse result still produces a record: Analytics is then null
                        // while RawAnalytics keeps the unparsed bytes.
                        var data = GetBatteryAnalyticsFromRawData(rawData);

                        // Unlike GetBatteryItemId, this id always uses the location, so a battery
                        // with an Unknown location is keyed Battery_Unknown here rather than by
                        // its instance id.
                        var info = new BatteryAnalyticsDataEx
                        {
                            ItemId = new ItemId($"Battery_{location}"),
                            CollectionTime = DateTimeOffset.UtcNow,
                            Info = new BatteryAnalyticsData
                            {
                                Analytics = data is { Length: > 0 } ? Google.Protobuf.ByteString.CopyFrom(data) : null,
                                RawAnalytics = rawData is { Length: > 0 } ? Google.Protobuf.ByteString.CopyFrom(rawData) : null,
                            },
                        };

                        result.Add(info);
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Failure during the collection of Battery information.").Debug(ex, $"{nameof(GetBatteryAnalytics)}: An exception occurred while collecting Info");
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // Returns null only when enumeration or the loop itself fails; per-battery errors
                // are handled inside the loop.
                _log.Error("Failure during the collection of Battery information.").Debug(ex, $"{nameof(GetBatteryAnalytics)}: An exception occurred.");
                return null;
            }
        }
    }
}
