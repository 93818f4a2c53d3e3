namespace AMDDeviceLibraryExtra
{
    public sealed unsafe partial class ADLXGPUList
    {
        public uint Begin() => _gpus->Begin();

        public uint End() => _gpus->End();

        public ADLXResults At(uint location, out ADLXGPU gpu)
        {
            gpu = null;
            adlx.IADLXGPU* item = null;
            var result = (ADLXResults)_gpus->At(location, &item);
            if (result == ADLXResults.Ok)
                gpu = new ADLXGPU(item, _lib, _locker);
            return result;
        }

        // Releases the native list once and drops this wrapper's reference on the Library.
        private void ReleaseNative()
        {
            lock (_locker)
            {
                if (_gpus == null)
                    return;
                _gpus->Release();
                _gpus = null;
                _lib.Release();
            }
        }
    }
}
