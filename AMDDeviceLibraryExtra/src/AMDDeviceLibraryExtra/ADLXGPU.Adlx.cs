using System.Runtime.InteropServices;

namespace AMDDeviceLibraryExtra
{
    public sealed unsafe partial class ADLXGPU
    {
        private delegate int TextGetter(adlx.IADLXGPU* gpu, sbyte** text);

        private ADLXResults GetText(TextGetter getter, out string text)
        {
            text = null;
            sbyte* value = null;
            var result = (ADLXResults)getter(_gpu, &value);
            if (result == ADLXResults.Ok)
                text = Marshal.PtrToStringUTF8((IntPtr)value);
            return result;
        }

        public ADLXResults Name(out string name) => GetText((g, t) => g->Name(t), out name);

        public ADLXResults VendorId(out string vendorId) => GetText((g, t) => g->VendorId(t), out vendorId);

        public ADLXResults DeviceId(out string deviceId) => GetText((g, t) => g->DeviceId(t), out deviceId);

        public ADLXResults SubSystemVendorId(out string subSystemVendorId) => GetText((g, t) => g->SubSystemVendorId(t), out subSystemVendorId);

        public ADLXResults SubSystemId(out string subSystemId) => GetText((g, t) => g->SubSystemId(t), out subSystemId);

        public ADLXResults Type(out ADLXGpuType type)
        {
            int value = 0;
            var result = (ADLXResults)_gpu->Type(&value);
            type = (ADLXGpuType)value;
            return result;
        }

        public ADLXResults PhysicalLocation(out int bus, out int device, out int function)
        {
            int b = 0, d = 0, f = 0;
            var result = (ADLXResults)_gpu->PhysicalLocation(&b, &d, &f);
            bus = b;
            device = d;
            function = f;
            return result;
        }

        // Releases the native GPU once and drops this wrapper's reference on the Library.
        private void ReleaseNative()
        {
            lock (_locker)
            {
                if (_gpu == null)
                    return;
                _gpu->Release();
                _gpu = null;
                _lib.Release();
            }
        }
    }
}
