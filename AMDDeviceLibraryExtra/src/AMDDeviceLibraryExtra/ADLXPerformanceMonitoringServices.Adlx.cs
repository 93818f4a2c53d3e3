namespace AMDDeviceLibraryExtra
{
    public sealed unsafe partial class ADLXPerformanceMonitoringServices
    {
        public ADLXResults GetSupportedGPUMetrics(ADLXGPU gpu, out ADLXGPUMetricsSupport support)
        {
            support = null;
            adlx.IADLXGPUMetricsSupport* item = null;
            var result = (ADLXResults)_monitoring->GetSupportedGPUMetrics(gpu.Get(), &item);
            if (result == ADLXResults.Ok)
                support = new ADLXGPUMetricsSupport(item, _lib, _locker);
            return result;
        }

        public ADLXResults GetCurrentGPUMetrics(ADLXGPU gpu, out ADLXGPUMetrics metrics)
        {
            metrics = null;
            adlx.IADLXGPUMetrics* item = null;
            var result = (ADLXResults)_monitoring->GetCurrentGPUMetrics(gpu.Get(), &item);
            if (result == ADLXResults.Ok)
                metrics = new ADLXGPUMetrics(item, _lib, _locker);
            return result;
        }

        // Releases the native services once and drops this wrapper's reference on the Library.
        private void ReleaseNative()
        {
            lock (_locker)
            {
                if (_monitoring == null)
                    return;
                _monitoring->Release();
                _monitoring = null;
                _lib.Release();
            }
        }
    }
}
