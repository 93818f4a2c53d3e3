namespace AMDDeviceLibraryExtra
{
    public sealed unsafe partial class ADLXGPUMetricsSupport
    {
        private ADLXResults IsSupported(int result, bool value, out bool supported)
        {
            supported = value;
            return (ADLXResults)result;
        }

        private ADLXResults Range(int result, int minValue, int maxValue, out int min, out int max)
        {
            min = minValue;
            max = maxValue;
            return (ADLXResults)result;
        }

        public ADLXResults IsSupportedGPUUsage(out bool supported) { bool v = false; return IsSupported(_metricsSupport->IsSupportedGPUUsage(&v), v, out supported); }

        public ADLXResults IsSupportedGPUClockSpeed(out bool supported) { bool v = false; return IsSupported(_metricsSupport->IsSupportedGPUClockSpeed(&v), v, out supported); }

        public ADLXResults IsSupportedGPUVRAMClockSpeed(out bool supported) { bool v = false; return IsSupported(_metricsSupport->IsSupportedGPUVRAMClockSpeed(&v), v, out supported); }

        public ADLXResults IsSupportedGPUTemperature(out bool supported) { bool v = false; return IsSupported(_metricsSupport->IsSupportedGPUTemperature(&v), v, out supported); }

        public ADLXResults IsSupportedGPUPower(out bool supported) { bool v = false; return IsSupported(_metricsSupport->IsSupportedGPUPower(&v), v, out supported); }

        public ADLXResults IsSupportedGPUFanSpeed(out bool supported) { bool v = false; return IsSupported(_metricsSupport->IsSupportedGPUFanSpeed(&v), v, out supported); }

        public ADLXResults IsSupportedGPUVoltage(out bool supported) { bool v = false; return IsSupported(_metricsSupport->IsSupportedGPUVoltage(&v), v, out supported); }

        public ADLXResults GetGPUClockSpeedRange(out int min, out int max) { int a = 0, b = 0; return Range(_metricsSupport->GetGPUClockSpeedRange(&a, &b), a, b, out min, out max); }

        public ADLXResults GetGPUVRAMClockSpeedRange(out int min, out int max) { int a = 0, b = 0; return Range(_metricsSupport->GetGPUVRAMClockSpeedRange(&a, &b), a, b, out min, out max); }

        public ADLXResults GetGPUFanSpeedRange(out int min, out int max) { int a = 0, b = 0; return Range(_metricsSupport->GetGPUFanSpeedRange(&a, &b), a, b, out min, out max); }

        // Releases the native support object once and drops this wrapper's reference on the Library.
        private void ReleaseNative()
        {
            lock (_locker)
            {
                if (_metricsSupport == null)
                    return;
                _metricsSupport->Release();
                _metricsSupport = null;
                _lib.Release();
            }
        }
    }
}
