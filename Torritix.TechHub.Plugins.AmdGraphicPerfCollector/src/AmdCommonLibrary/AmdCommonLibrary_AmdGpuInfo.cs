using AMDDisplayLibrary;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Globalization;
using System.Linq;

namespace AmdCommonLibrary
{
    internal sealed class AmdGpuInfo7 : GpuInfo
    {
        private static IDtpLog _log;
        private readonly AdapterInfo _adapter;
        private readonly Library _lib;

        private readonly ((int Min, int Max) Rpm, (int Min, int Max) Percent) _fanSpeed;

        public AmdGpuInfo7(Library lib, AdapterInfo adapter, IDtpLog log)
        {
            _lib = lib;
            _adapter = adapter;
            _log = log;

            // parse device id into vendor-device - subsystem-subvendor
            int vendorId = 0;
            int deviceId = 0;
            int subsystemId = 0;
            try
            {
                // Any missing part makes int.Parse throw on null, so every id parsed before the
                // failure keeps its value and the rest stay zero.
                var sp = adapter.deviceId.Split('&');
                vendorId = int.Parse(sp.FirstOrDefault(s => s.StartsWith("PCI_VEN_"))?.Substring("PCI_VEN_".Length), NumberStyles.HexNumber);
                deviceId = int.Parse(sp.FirstOrDefault(s => s.StartsWith("DEV_"))?.Substring("DEV_".Length), NumberStyles.HexNumber);
                subsystemId = int.Parse(sp.FirstOrDefault(s => s.StartsWith("SUBSYS_"))?.Substring("SUBSYS_".Length), NumberStyles.HexNumber);
            }
            catch
            {
                _log.Error($"AmdGpuInfo7: parse device ID fail: [{adapter.deviceId}]");
            }

            Name = adapter.adapterName;
            Manufacturer = "AMD";
            // Formats as "VVVV DDDD - SSSS BBBB": the low 16 bits of SUBSYS are printed first and
            // the high 16 bits second, e.g. SUBSYS_0B361002 becomes "0B36 1002".
            DeviceId = $"{vendorId & 0xffff:X4} {deviceId & 0xffff:X4} - {subsystemId & 0xffff:X4} {(subsystemId >> 16) & 0xffff:X4}";
            BusNumber = adapter.busNumber;
            PowerUnit = "W";

            // get fan speed ranges
            if (lib.OverdriveN_CapabilitiesX2_Get(adapter.adapterIndex, out var capabilities) == ADLResults.ADL_OK)
            {
                // Either fan capability bit is enough, and the driver's fanSpeed range is treated
                // as RPM in both cases.
                if (capabilities.flag.HasFlag(ADLODNFeatureControl.ADL_OD_FANSPEED_PERCENT_SUPPORTED) ||
                    capabilities.flag.HasFlag(ADLODNFeatureControl.ADL_OD_FANSPEED_RPM_SUPPORTED))
                {
                    _fanSpeed.Rpm.Min = capabilities.fanSpeed.min;
                    _fanSpeed.Rpm.Max = capabilities.fanSpeed.max;
                    // A zero or negative maximum leaves both percent bounds at 0, and
                    // FanSpeedPercent then returns null instead of dividing by zero.
                    if (_fanSpeed.Rpm.Max > 0)
                    {
                        // Integer division truncates, e.g. a 900-3300 RPM range gives a minimum of
                        // 27 percent.
                        _fanSpeed.Percent.Min = _fanSpeed.Rpm.Min * 100 / _fanSpeed.Rpm.Max;
                        _fanSpeed.Percent.Max = 100;
                    }
                }
            }
        }

        public override decimal? MaxFrequency
        {
            get
            {
                // The AUTO clock table is read on every call, and the level clocks are divided by
                // 1000, e.g. 2600000 gives 2600.
                if (_lib.OverdriveN_SystemClocksX2_Get(_adapter.adapterIndex, ADLODNControlType.ADL_ODN_CONTROL_TYPE_AUTO, out var sc) != ADLResults.ADL_OK)
                    return null;
                return sc.levels.Max(p => p.clock) / 1000m;
            }
        }

        public override decimal? MinFrequency
        {
            get
            {
                // Enumerable.Min throws if the driver returns no levels, which is the same risk
                // MaxFrequency has.
                if (_lib.OverdriveN_SystemClocksX2_Get(_adapter.adapterIndex, ADLODNControlType.ADL_ODN_CONTROL_TYPE_AUTO, out var sc) != ADLResults.ADL_OK)
                    return null;
                return sc.levels.Min(p => p.clock) / 1000m;
            }
        }

        public override decimal? Frequency
        {
            get
            {
                if (_lib.OverdriveN_PerformanceStatus_Get(_adapter.adapterIndex, out var status) != ADLResults.ADL_OK)
                    return null;
                return status.coreClock / 1000m;
            }
        }

        public override decimal? Voltage
        {
            get
            {
                if (_lib.OverdriveN_PerformanceStatus_Get(_adapter.adapterIndex, out var status) != ADLResults.ADL_OK)
                    return null;
                // vddc is divided by 10000, e.g. 11500 gives 1.15.
                return status.vddc / 10000m;
            }
        }

        public override int? Temperature
        {
            get
            {
                // The reading is scaled by 1000, so 65000 becomes 65, and integer division drops
                // the fraction.
                if (_lib.OverdriveN_Temperature_Get(_adapter.adapterIndex, 1, out var temp) != ADLResults.ADL_OK)
                    return null;
                return temp / 1000;
            }
        }

        public override int? Utilization
        {
            get
            {
                if (_lib.OverdriveN_PerformanceStatus_Get(_adapter.adapterIndex, out var status) != ADLResults.ADL_OK)
                    return null;
                return status.gpuActivityPercent;
            }
        }

        public override int? Power
        {
            get
            {
                if (_lib.Overdrive6_CurrentPower_Get(_adapter.adapterIndex, 0, out var power) != ADLResults.ADL_OK)
                    return null;
                // The driver reports power in 8.8 fixed point; shifting right by 8 keeps whole
                // watts only, e.g. 0x9600 gives 150.
                return power >> 8;
            }
        }

        public override decimal? MemoryFrequency
        {
            get
            {
                if (_lib.OverdriveN_PerformanceStatus_Get(_adapter.adapterIndex, out var status) != ADLResults.ADL_OK)
                    return null;
                return status.memoryClock / 1000m;
            }
        }

        public override decimal? MinMemoryFrequency
        {
            get
            {
                return null;
            }
        }

        public override int? FanSpeedPercent
        {
            get
            {
                if (_fanSpeed.Rpm.Max <= 0)
                    return null;

                if (_lib.OverdriveN_FanControl_Get(_adapter.adapterIndex, out var fc) != ADLResults.ADL_OK)
                    return null;

                // Scales the current RPM against the capability maximum, not the
                // minimum-to-maximum span, e.g. 1650 of 3300 gives 50.
                return fc.currentFanSpeed * 100 / _fanSpeed.Rpm.Max;
            }
        }

        public override int? FanSpeedRpm
        {
            get
            {
                if (_lib.OverdriveN_FanControl_Get(_adapter.adapterIndex, out var fc) != ADLResults.ADL_OK)
                    return null;
                return fc.currentFanSpeed;
            }
        }

        public override void GetFanSpeedInfo(out int rpmMin, out int rpmMax, out int percentMin, out int percentMax)
        {
            var (rMin, rMax) = _fanSpeed.Rpm;
            var (pMin, pMax) = _fanSpeed.Percent;
            rpmMin = rMin;
            rpmMax = rMax;
            percentMin = pMin;
            percentMax = pMax;
        }
    }

    internal sealed class AmdGpuInfo8 : GpuInfo
    {
        private static IDtpLog _log;
        private readonly AdapterInfo _adapter;
        private readonly Library _lib;

        private ADLPMLogDataOutput _pmLogData;
        private readonly ((int Min, int Max) Rpm, (int Min, int Max) Percent) _fanSpeed;
        private int _pmLogTickCount = Environment.TickCount;

        public AmdGpuInfo8(Library lib, AdapterInfo adapter, IDtpLog log)
        {
            _lib = lib;
            _adapter = adapter;
            _log = log;

            // parse device id into vendor-device - subsystem-subvendor
            int vendorId = 0;
            int deviceId = 0;
            int subsystemId = 0;
            try
            {
                var sp = adapter.deviceId.Split('&');
                vendorId = int.Parse(sp.FirstOrDefault(s => s.StartsWith("PCI_VEN_"))?.Substring("PCI_VEN_".Length), NumberStyles.HexNumber);
                deviceId = int.Parse(sp.FirstOrDefault(s => s.StartsWith("DEV_"))?.Substring("DEV_".Length), NumberStyles.HexNumber);
                subsystemId = int.Parse(sp.FirstOrDefault(s => s.StartsWith("SUBSYS_"))?.Substring("SUBSYS_".Length), NumberStyles.HexNumber);
            }
            catch
            {
                _log.Error($"AmdGpuInfo8: parse device ID fail: [{adapter.deviceId}]");
            }

            Name = adapter.adapterName;
            Manufacturer = "AMD";
            DeviceId = $"{vendorId & 0xffff:X4} {deviceId & 0xffff:X4} - {subsystemId & 0xffff:X4} {(subsystemId >> 16) & 0xffff:X4}";
            BusNumber = adapter.busNumber;
            PowerUnit = "W";

            // get fan speed ranges
            if (lib.Overdrive8_Init_Setting_Get(adapter.adapterIndex, out var setting) == ADLResults.ADL_OK)
            {
                // Both RPM bounds come from the minimum-fan-speed setting's allowed range, not
                // from a separate maximum entry.
                if (setting.overdrive8Capabilities.HasFlag(ADLOD8FeatureControl.ADL_OD8_FAN_SPEED_MIN_LIMIT_SUPPORTED))
                {
                    // If no matching entry exists, FirstOrDefault yields a default struct, so both
                    // bounds become 0 and the percent bounds stay unset.
                    _fanSpeed.Rpm.Min = setting.od8SettingTable.FirstOrDefault(s => s.id == ADLOD8SettingId.ADL_OD8_FAN_MIN_SPEED).minValue;
                    _fanSpeed.Rpm.Max = setting.od8SettingTable.FirstOrDefault(s => s.id == ADLOD8SettingId.ADL_OD8_FAN_MIN_SPEED).maxValue;
                    if (_fanSpeed.Rpm.Max > 0)
                    {
                        _fanSpeed.Percent.Min = _fanSpeed.Rpm.Min * 100 / _fanSpeed.Rpm.Max;
                        _fanSpeed.Percent.Max = 100;
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0, not null, when no log has ever been read or the sensor is missing or
        /// unsupported, so callers cannot tell "absent" from a real zero.
        /// </summary>
        private int GetPmLogData(ADLSensorType sensor)
        {
            var tickCount = Environment.TickCount;
            ADLPMLogDataOutput pmLogData = default;
            // Environment.TickCount is in milliseconds, so the snapshot is reused only for calls
            // within about 10 ms; the subtraction stays correct across TickCount wraparound.
            if (_pmLogData.sensors == null || tickCount - _pmLogTickCount > 10)
            {
                if (_lib.New_QueryPMLogData_Get(_adapter.adapterIndex, ref pmLogData) == ADLResults.ADL_OK)
                {
                    _pmLogData = pmLogData;
                }
                // The timestamp moves forward even on failure, so a failed query is not retried
                // within the window and the previous snapshot keeps being served.
                _pmLogTickCount = tickCount;
            }

            var sensors = _pmLogData.sensors;
            if (sensors == null)
                return 0;
            return sensors.FirstOrDefault(s => s.type == sensor && s.supported).value;
        }

        public override decimal? MaxFrequency
        {
            get
            {
                if (_lib.Overdrive8_Current_Setting_Get(_adapter.adapterIndex, out var cs) != ADLResults.ADL_OK)
                    return null;
                // These are the current overdrive limits, not the measured clock; a missing entry
                // yields 0.
                return cs.od8SettingTable.FirstOrDefault(s => s.id == ADLOD8SettingId.ADL_OD8_GFXCLK_FMAX).currentValue;
            }
        }

        public override decimal? MinFrequency
        {
            get
            {
                if (_lib.Overdrive8_Current_Setting_Get(_adapter.adapterIndex, out var cs) != ADLResults.ADL_OK)
                    return null;
                return cs.od8SettingTable.FirstOrDefault(s => s.id == ADLOD8SettingId.ADL_OD8_GFXCLK_FMIN).currentValue;
            }
        }

        public override decimal? Frequency
        {
            get
            {
                return GetPmLogData(ADLSensorType.PMLOG_CLK_GFXCLK);
            }
        }

        public override decimal? Voltage
        {
            get
            {
                // Uses the same 10000 divisor as the older interface, e.g. 11500 gives 1.15.
                return GetPmLogData(ADLSensorType.PMLOG_GFX_VOLTAGE) / 10000m;
            }
        }

        public override int? Temperature
        {
            get
            {
                return GetPmLogData(ADLSensorType.PMLOG_TEMPERATURE_EDGE);
            }
        }

        public override int? Utilization
        {
            get
            {
                return GetPmLogData(ADLSensorType.PMLOG_INFO_ACTIVITY_GFX);
            }
        }

        public override int? Power
        {
            get
            {
                // The raw sensor value is returned unscaled, while the older class shifts its
                // power reading.
                return GetPmLogData(ADLSensorType.PMLOG_ASIC_POWER);
            }
        }

        public override decimal? MemoryFrequency
        {
            get
            {
                return GetPmLogData(ADLSensorType.PMLOG_CLK_MEMCLK);
            }
        }

        public override decimal? MinMemoryFrequency
        {
            get
            {
                return null;
            }
        }

        public override int? FanSpeedPercent
        {
            get
            {
                return GetPmLogData(ADLSensorType.PMLOG_FAN_PERCENTAGE);
            }
        }

        public override int? FanSpeedRpm
        {
            get
            {
                return GetPmLogData(ADLSensorType.PMLOG_FAN_RPM);
            }
        }

        public override void GetFanSpeedInfo(out int rpmMin, out int rpmMax, out int percentMin, out int percentMax)
        {
            var (rMin, rMax) = _fanSpeed.Rpm;
            var (pMin, pMax) = _fanSpeed.Percent;
            rpmMin = rMin;
            rpmMax = rMax;
            percentMin = pMin;
            percentMax = pMax;
        }
    }

}
