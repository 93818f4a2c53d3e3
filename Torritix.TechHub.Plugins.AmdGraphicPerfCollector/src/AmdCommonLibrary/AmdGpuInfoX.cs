using AMDDeviceLibraryExtra;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Linq;

namespace AmdCommonLibrary
{
    internal sealed class AmdGpuInfoX : GpuInfo
    {
        private readonly ADLXGPU _gpu;
        private readonly ADLXGPUMetricsSupport _metricsSupport;
        private readonly ADLXPerformanceMonitoringServices _monitoring;

        /// <summary>
        /// The log is static and each new instance overwrites it, so every instance logs to the
        /// logger passed to the most recently built one.
        /// </summary>
        private static IDtpLog _log;
        private readonly Library _lib;

        private ADLXGPUMetrics _metrics;
        private readonly ((int Min, int Max) Rpm, (int Min, int Max) Percent) _fanSpeed;
        private int _metricsTickCount = Environment.TickCount;

        public delegate ADLXResults MetricSupportDelegate(out bool supported);

        public AmdGpuInfoX(Library lib, ADLXGPU gpu, IDtpLog log)
        {
            _lib = lib;
            _gpu = gpu;
            _log = log;

            // If either service lookup fails, its field stays null; the null-conditional calls
            // later turn that into a null result, which IsResultOk logs and treats as failure.
            _lib?.GetPerformanceMonitoringServices(out _monitoring);
            _monitoring?.GetSupportedGPUMetrics(_gpu, out _metricsSupport);

            if (gpu.Name(out var name) == ADLXResults.ADLX_OK)
                Name = name;
            Manufacturer = "AMD";
            if (gpu.VendorId(out var vendorId) == ADLXResults.ADLX_OK &&
                gpu.DeviceId(out var deviceId) == ADLXResults.ADLX_OK &&
                gpu.SubSystemVendorId(out var subVendorId) == ADLXResults.ADLX_OK &&
                gpu.SubSystemId(out var subSysId) == ADLXResults.ADLX_OK)
            {
                // The ids are printed exactly as ADLX returns them, without the X4 hex padding the
                // ADL classes use.
                DeviceId = $"{vendorId} {deviceId} - {subVendorId} {subSysId}";
            }

            if (gpu.PhysicalLocation(out var busNum, out var _, out var _) == ADLXResults.ADLX_OK)
                BusNumber = busNum;

            PowerUnit = "W";

            // get fan speed ranges
            var minFanSpeed = 0;
            var maxFanSpeed = 0;
            // A null support object makes the result null, so the range stays zero and
            // FanSpeedPercent returns null.
            if (IsResultOk(_metricsSupport?.GetGPUFanSpeedRange(out minFanSpeed, out maxFanSpeed),
                "GetGPUFanSpeedRange for minFanSpeed and maxFanSpeed "))
            {
                _fanSpeed.Rpm.Min = minFanSpeed;
                _fanSpeed.Rpm.Max = maxFanSpeed;

                if (_fanSpeed.Rpm.Max > 0)
                {
                    // Integer truncation, e.g. 900-3300 RPM gives 27 percent.
                    _fanSpeed.Percent.Min = _fanSpeed.Rpm.Min * 100 / _fanSpeed.Rpm.Max;
                    _fanSpeed.Percent.Max = 100;
                }
            }
        }

        /// <summary>
        /// Always returns true, even on failure; in that case _metrics is null, and the metric
        /// calls then give a null result that IsResultOk rejects.
        /// </summary>
        private bool RefreshMetrics()
        {
            var tickCount = Environment.TickCount;
            // Same roughly 10 ms reuse window as the PM log cache; the old metrics object is
            // disposed before the replacement is requested.
            if (_metrics == null || tickCount - _metricsTickCount > 10)
            {
                _metrics?.Dispose();
                _metrics = null;

                ADLXGPUMetrics metrics = null;
                var result = _monitoring?.GetCurrentGPUMetrics(_gpu, out metrics);
                if (result != ADLXResults.ADLX_OK)
                {
                    metrics = null;
                    _log.Error($"Failed to call GetCurrentGPUMetrics, ADLXResults is {result}.");
                }
                else
                {
                    _metrics = metrics;
                }
                // Stamped even on failure, so a failed fetch is not retried until the window
                // passes.
                _metricsTickCount = tickCount;
            }

            return true;
        }

        /// <summary>
        /// A null rv means the object that would have been called was null, not that the driver
        /// answered.
        /// </summary>
        private static bool IsResultOk(ADLXResults? rv, string additionalInfo)
        {
            if (rv == null)
            {
                _log.Error($"ADLXResults is null. {additionalInfo}.");
                return false;
            }
            else if (rv == ADLXResults.ADLX_OK)
            {
                _log.Trace($"Retrieve value successfully. {additionalInfo}.");
                return true;
            }
            else
            {
                _log.Error($"Failed to retrieve value. {additionalInfo}, ADLXResults is {rv}.");
                return false;
            }
        }

        /// <summary>
        /// Returns false, never throws, when the delegate is null or the query fails, so an unknown
        /// support state reads as unsupported.
        /// </summary>
        public static bool CheckMetricSupport(MetricSupportDelegate metricFunc, string functionName)
        {
            if (metricFunc == null)
                return false;

            var result = metricFunc.Invoke(out var supported);
            if (result == ADLXResults.ADLX_OK)
            {
                _log.Trace($"{functionName} returns OK with supported as {supported}");
                return supported;
            }
            else
            {
                _log.Error($"{functionName} returns failure with value: {result}");
                return false;
            }
        }

        public override decimal? MaxFrequency
        {
            get
            {
                var minFreqValue = 0;
                var maxFreqValue = 0;
                var rv = _metricsSupport?.GetGPUClockSpeedRange(out minFreqValue, out maxFreqValue);
                if (!IsResultOk(rv, "GetGPUClockSpeedRange for MaxFrequency"))
                {
                    return null;
                }
                return maxFreqValue;
            }
        }

        public override decimal? MinFrequency
        {
            get
            {
                var minFreqValue = 0;
                var maxFreqValue = 0;
                var rv = _metricsSupport?.GetGPUClockSpeedRange(out minFreqValue, out maxFreqValue);
                if (!IsResultOk(rv, "GetGPUClockSpeedRange for MinFrequency"))
                {
                    return null;
                }
                return minFreqValue;
            }
        }

        public override decimal? Frequency
        {
            get
            {
                var value = 0;
                if (!RefreshMetrics())
                    return null;
                // The support check runs on every read and is not cached, so each property makes a
                // support call plus a metric call.
                if (!CheckMetricSupport(_metricsSupport == null ? null : new MetricSupportDelegate(_metricsSupport.IsSupportedGPUClockSpeed),
                    "IsSupportedGPUClockSpeed"))
                {
                    return null;
                }
                var rv = _metrics?.GPUClockSpeed(out value);
                if (!IsResultOk(rv, "GPUClockSpeed for Frequency"))
                {
                    return null;
                }

                return value;
            }
        }

        public override decimal? Voltage
        {
            get
            {
                var value = 0;
                if (!RefreshMetrics())
                    return null;
                if (!CheckMetricSupport(_metricsSupport == null ? null : new MetricSupportDelegate(_metricsSupport.IsSupportedGPUVoltage), "IsSupportedGPUVoltage"))
                {
                    return null;
                }
                var rv = _metrics?.GPUVoltage(out value);
                if (!IsResultOk(rv, "GPUVoltage for Voltage"))
                {
                    return null;
                }
                
                // ADLX reports the voltage in mV, e.g. 1150 gives 1.15.
                return value / 1000m;
            }
        }

        public override int? Temperature
        {
            get
            {
                var value = 0d;
                if (!RefreshMetrics())
                    return null;
                if (!CheckMetricSupport(_metricsSupport == null ? null : new MetricSupportDelegate(_metricsSupport.IsSupportedGPUTemperature), "IsSupportedGPUTemperature"))
                {
                    return null;
                }
                var rv = _metrics?.GPUTemperature(out value);
                if (!IsResultOk(rv, "GPUTemperature for Temperature"))
                {
                    return null;
                }
                
                // The double value is truncated toward zero, e.g. 65.9 becomes 65.
                return (int)value;
            }
        }

        public override int? Utilization
        {
            get
            {
                var value = 0d;
                if (!RefreshMetrics())
                    return null;
                if (!CheckMetricSupport(_metricsSupport == null ? null : new MetricSupportDelegate(_metricsSupport.IsSupportedGPUUsage), "IsSupportedGPUUsage"))
                {
                    return null;
                }
                var rv = _metrics?.GPUUsage(out value);
                if (!IsResultOk(rv, "GPUUsage for Utilization"))
                {
                    return null;
                }
                
                return (int)value;
            }
        }

        public override int? Power
        {
            get
            {
                var value = 0d;
                if (!RefreshMetrics())
                    return null;
                if (!CheckMetricSupport(_metricsSupport == null ? null : new MetricSupportDelegate(_metricsSupport.IsSupportedGPUPower), "IsSupportedGPUPower"))
                {
                    return null;
                }
                var rv = _metrics?.GPUPower(out value);
                if (!IsResultOk(rv, "GPUPower for Power"))
                {
                    return null;
                }
                
                return (int)value;
            }
        }

        public override decimal? MemoryFrequency
        {
            get
            {
                var value = 0;
                if (!RefreshMetrics())
                    return null;
                if (!CheckMetricSupport(_metricsSupport == null ? null : new MetricSupportDelegate(_metricsSupport.IsSupportedGPUVRAMClockSpeed),
                                   "IsSupportedGPUVRAMClockSpeed"))
                {
                    return null;
                }
                var rv = _metrics?.GPUVRAMClockSpeed(out value);
                if (!IsResultOk(rv, "GPUVRAMClockSpeed for MemoryFrequency"))
                {
                    return null;
                }

                return value;
            }
        }

        public override decimal? MinMemoryFrequency
        {
            get
            {
                var minMemoryFreq = 0;
                var maxMemoryFreq = 0;
                var rv = _metricsSupport?.GetGPUVRAMClockSpeedRange(out minMemoryFreq,
                                         out maxMemoryFreq);
                if (!IsResultOk(rv, "GetGPUVRAMClockSpeedRange for MinMemoryFrequency"))
                {
                    return null;
                }
                return minMemoryFreq;
            }
        }

        public override int? FanSpeedPercent
        {
            get
            {
                _log.Trace($"_fanSpeed.Rpm.Max is {_fanSpeed.Rpm.Max}");
                if (_fanSpeed.Rpm.Max <= 0)
                    return null;

                var value = 0;
                if (!RefreshMetrics())
                    return null;
                if (!CheckMetricSupport(_metricsSupport == null ? null : new MetricSupportDelegate(_metricsSupport.IsSupportedGPUFanSpeed), "IsSupportedGPUFanSpeed"))
                {
                    return null;
                }
                var rv = _metrics?.GPUFanSpeed(out value);
                if (!IsResultOk(rv, "GPUFanSpeed for FanSpeedPercent"))
                {
                    return null;
                }

                // Scales against the maximum RPM, e.g. 1650 of 3300 gives 50; the guard above
                // prevents division by zero.
                return value * 100 / _fanSpeed.Rpm.Max;
            }
        }

        public override int? FanSpeedRpm
        {
            get
            {
                var value = 0;
                if (!RefreshMetrics())
                    return null;
                if (!CheckMetricSupport(_metricsSupport == null ? null : new MetricSupportDelegate(_metricsSupport.IsSupportedGPUFanSpeed),
                                        "IsSupportedGPUFanSpeed"))
                {
                    return null;
                }
                var rv = _metrics?.GPUFanSpeed(out value);
                if (!IsResultOk(rv, "GPUFanSpeed for FanSpeedRpm"))
                {
                    return null;
                }

                return value;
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
