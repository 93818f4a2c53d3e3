namespace AMDDeviceLibraryExtra
{
    public sealed unsafe partial class ADLXGPUMetrics
    {
        public ADLXResults GPUUsage(out double value) { double v = 0; var r = (ADLXResults)_metrics->GPUUsage(&v); value = v; return r; }

        public ADLXResults GPUClockSpeed(out int value) { int v = 0; var r = (ADLXResults)_metrics->GPUClockSpeed(&v); value = v; return r; }

        public ADLXResults GPUVRAMClockSpeed(out int value) { int v = 0; var r = (ADLXResults)_metrics->GPUVRAMClockSpeed(&v); value = v; return r; }

        public ADLXResults GPUTemperature(out double value) { double v = 0; var r = (ADLXResults)_metrics->GPUTemperature(&v); value = v; return r; }

        public ADLXResults GPUPower(out double value) { double v = 0; var r = (ADLXResults)_metrics->GPUPower(&v); value = v; return r; }

        public ADLXResults GPUFanSpeed(out int value) { int v = 0; var r = (ADLXResults)_metrics->GPUFanSpeed(&v); value = v; return r; }

        public ADLXResults GPUVoltage(out int value) { int v = 0; var r = (ADLXResults)_metrics->GPUVoltage(&v); value = v; return r; }

        // Releases the native metrics once and drops this wrapper's reference on the Library.
        private void ReleaseNative()
        {
            lock (_locker)
            {
                if (_metrics == null)
                    return;
                _metrics->Release();
                _metrics = null;
                _lib.Release();
            }
        }
    }
}
