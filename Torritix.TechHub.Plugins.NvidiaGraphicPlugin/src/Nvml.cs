using System;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins
{
    public enum NvmlReturn
    {
        Success = 0,
        Uninitialized = 1,
        InvalidArgument = 2,
        NotSupported = 3,
        NoPermission = 4,
        AlreadyInitialized = 5,
        NotFound = 6,
        DriverNotLoaded = 9,
        LibraryNotFound = 12,
        FunctionNotFound = 13,
        Unknown = 999,
    }

    /// <summary>
    /// The graphics vendor's management library (NVML), bound at run time. Its initialization is counted across
    /// instances: the first <see cref="NvmlInit"/> loads and initializes the library, the last
    /// <see cref="NvmlRelease"/> shuts it down. Where the library is missing, nothing is initialized and its
    /// functions stay null.
    /// </summary>
    public sealed class Nvml
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct NvmlDevice
        {
            private readonly IntPtr _handle;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate NvmlReturn InitDelegate();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate NvmlReturn ShutdownDelegate();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvmlReturn DeviceGetHandleByPciBusIdDelegate([MarshalAs(UnmanagedType.LPStr)] string pciBusId, out NvmlDevice device);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate NvmlReturn DeviceGetPowerUsageDelegate(NvmlDevice device, out uint powerInMilliwatts);

        private static readonly object Lock = new();
        private static int _referenceCount;
        private static IntPtr _library;
        private static ShutdownDelegate? _shutdown;
        private static DeviceGetHandleByPciBusIdDelegate? _deviceGetHandleByPciBusId;
        private static DeviceGetPowerUsageDelegate? _deviceGetPowerUsage;

        private bool _holdsReference;

        public bool IsInitialized { get; private set; }

        public DeviceGetHandleByPciBusIdDelegate? NvmlDeviceGetHandleByPciBusId => IsInitialized ? _deviceGetHandleByPciBusId : null;

        public NvmlReturn NvmlInit()
        {
            lock (Lock)
            {
                if (_holdsReference)
                {
                    return NvmlReturn.AlreadyInitialized;
                }

                if (_referenceCount == 0)
                {
                    var result = Load();
                    if (result != NvmlReturn.Success)
                    {
                        return result;
                    }
                }

                _referenceCount++;
                _holdsReference = true;
                IsInitialized = true;
                return NvmlReturn.Success;
            }
        }

        public void NvmlRelease()
        {
            lock (Lock)
            {
                if (!_holdsReference)
                {
                    return;
                }

                _holdsReference = false;
                IsInitialized = false;
                if (--_referenceCount == 0)
                {
                    _shutdown?.Invoke();
                    NativeLibrary.Free(_library);
                    _library = IntPtr.Zero;
                    _shutdown = null;
                    _deviceGetHandleByPciBusId = null;
                    _deviceGetPowerUsage = null;
                }
            }
        }

        public NvmlReturn NvmlDeviceGetPowerUsage(NvmlDevice device, out uint powerInMilliwatts)
        {
            powerInMilliwatts = 0;
            var function = IsInitialized ? _deviceGetPowerUsage : null;
            return function?.Invoke(device, out powerInMilliwatts) ?? NvmlReturn.Uninitialized;
        }

        private static NvmlReturn Load()
        {
            if (!NativeLibrary.TryLoad("nvml.dll", typeof(Nvml).Assembly, null, out var library))
            {
                return NvmlReturn.LibraryNotFound;
            }

            T? Get<T>(string name) where T : Delegate =>
                NativeLibrary.TryGetExport(library, name, out var address) ? Marshal.GetDelegateForFunctionPointer<T>(address) : null;

            var init = Get<InitDelegate>("nvmlInit_v2");
            var result = init?.Invoke() ?? NvmlReturn.FunctionNotFound;
            if (result != NvmlReturn.Success)
            {
                NativeLibrary.Free(library);
                return result;
            }

            _library = library;
            _shutdown = Get<ShutdownDelegate>("nvmlShutdown");
            _deviceGetHandleByPciBusId = Get<DeviceGetHandleByPciBusIdDelegate>("nvmlDeviceGetHandleByPciBusId_v2");
            _deviceGetPowerUsage = Get<DeviceGetPowerUsageDelegate>("nvmlDeviceGetPowerUsage");
            return NvmlReturn.Success;
        }
    }
}
