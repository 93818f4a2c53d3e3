/*
 * Finds GPUs through two native libraries and keeps one wrapper per GPU in a static list, whose
 * info objects GpuInfo exposes. Initialize stores the log and the ADLX-only flag, then
 * InitGpuTuners empties the list and runs the device-library pass first, adding each GPU whose
 * location and type queries succeed. Unless the flag is set, the display-library pass then adds
 * discrete adapters that report Overdrive version 7 or 8. Both passes skip a bus number already in
 * the list, so a GPU seen by both passes keeps its first wrapper. Any exception leaves the list
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using AMDDeviceLibraryExtra;
using AMDDisplayLibrary;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace AmdCommonLibrary;

internal static class LibManager
{
    /// <summary>
    /// Lets one list hold wrappers built from either library; the duplicate checks read BusNumber
    /// from this info object.
    /// </summary>
    private interface IGpuTuner
    {
        GpuInfo Info { get; }
    }

    /// <summary>
    /// Wraps an adapter whose Overdrive caps report version 7; its info object is built in the
    /// constructor, at discovery time.
    /// </summary>
    private sealed class AmdGpuTuner7 : IGpuTuner
    {
        private readonly AMDDisplayLibrary.Library _lib;
        private readonly AdapterInfo           _adapter;
        private readonly int                   _gpuIndex;

        private readonly AmdGpuInfo7 _info;

        public AmdGpuTuner7(AMDDisplayLibrary.Library lib, AdapterInfo adapter, int gpuIndex, IDtpLog log)
        {
            _lib      = lib;
            _adapter  = adapter;
            _gpuIndex = gpuIndex;
            _info     = new AmdGpuInfo7(lib, adapter, log);
        }

        public GpuInfo Info => _info;

    }

    private sealed class AmdGpuTuner8 : IGpuTuner
    {
        private readonly AMDDisplayLibrary.Library _lib;
        private readonly AdapterInfo           _adapter;
        private readonly int                   _gpuIndex;

        private readonly AmdGpuInfo8        _info;

        public AmdGpuTuner8(AMDDisplayLibrary.Library lib, AdapterInfo adapter, int gpuIndex, IDtpLog log)
        {
            _lib      = lib;
            _adapter  = adapter;
            _gpuIndex = gpuIndex;
            _info     = new AmdGpuInfo8(lib, adapter, log);
        }

        public GpuInfo Info => _info;
    }

    /// <summary>
    /// Wraps a GPU handle from the device library; handles accepted here stay alive inside the
    /// wrapper, while InitAmd disposes the ones it rejects.
    /// </summary>
    private sealed class AmdGpuTunerX : IGpuTuner
    {
        private readonly AMDDeviceLibraryExtra.Library _lib;
        private readonly ADLXGPU               _gpu;
        private readonly int                   _gpuIndex;

        private readonly AmdGpuInfoX _info;

        public AmdGpuTunerX(AMDDeviceLibraryExtra.Library lib, ADLXGPU gpu, int gpuIndex, IDtpLog log)
        {
            _lib      = lib;
            _gpu      = gpu;
            _gpuIndex = gpuIndex;
            _info     = new AmdGpuInfoX(lib, gpu, log);
        }

        public GpuInfo Info => _info;
    }

    private static IDtpLog                  _log;
    /// <summary>
    /// Kept in discovery order; each wrapper gets the list count at the moment it is added as its
    /// index, so indexes run 0, 1, 2 after each Clear.
    /// </summary>
    private static readonly List<IGpuTuner> _gpuTuners = new();
    private static bool                     _onlyInitGpuWithADLX = false;

    /// <summary>
    /// Builds a new array on every read; it is empty before Initialize, after a failed discovery,
    /// or when no GPU qualified.
    /// </summary>
    public static GpuInfo[] GpuInfo => _gpuTuners.Select(g => g.Info).ToArray();

    /// <summary>
    /// Can be called again: each call drops the previous wrappers and rediscovers from scratch.
    /// </summary>
    public static void Initialize(IDtpLog log, bool onlyInitGpuWithADLX = false)
    {
        _log                  = log;
        _gpuTuners.Clear();
        _onlyInitGpuWithADLX  = onlyInitGpuWithADLX;
        InitGpuTuners();
    }

    private static void InitGpuTuners()
    {
        void InitAmd()
        {
            // Initialize ADLX
            AMDDeviceLibraryExtra.Library libX = new();
            bool    okX  = libX.Initialize();
            // If the library fails to initialize or cannot list GPUs, this pass adds nothing and
            // control falls through to the display-library pass.
            if (okX && libX.GetGPUs(out ADLXGPUList list) == ADLXResults.ADLX_OK)
            {
                // ReSharper disable once ForCanBeConvertedToForeach
                for (uint index = list.Begin(); index < list.End(); index++)
                {
                    if (list.At(index, out ADLXGPU gpu) == ADLXResults.ADLX_OK)
                    {
                        // A GPU is kept only when its bus number can be read, is not already
                        // listed, and its type query succeeds; the type value itself is not
                        // checked.
                        if (gpu.PhysicalLocation(out int busNumber, out _, out _) == ADLXResults.ADLX_OK &&
                            !_gpuTuners.Exists(tuner => tuner.Info.BusNumber == busNumber)&&
                            gpu.Type(out _) == ADLXResults.ADLX_OK)
                        {
                            _gpuTuners.Add(new AmdGpuTunerX(libX, gpu, _gpuTuners.Count, _log));
                        }
                        else
                        {
                            gpu.Dispose();
                            gpu = null;
                        }
                    }
                }
                // Only the list object is released here; handles taken by wrappers remain in use
                // through them.
                list.Dispose();
                // ReSharper disable once RedundantAssignment
                list = null;
            }

            // With the flag set, GPUs that only the display library can see are left out.
            if (_onlyInitGpuWithADLX == true)
            {
                return;
            }
            
            AMDDisplayLibrary.Library lib7 = new();
            bool    ok7  = lib7.Initialize();
            if (ok7 && lib7.Adapter_AdapterInfo_Get(out AdapterInfo[] adapters) == ADLResults.ADL_OK)
            {
                foreach (AdapterInfo adapter in adapters)
                {
                    // An adapter qualifies when it exists, its vendorId equals 1002, the first
                    // pass has not already claimed its bus number, its ASIC family call succeeds
                    // with the DISCRETE flag set, and the Overdrive caps call succeeds.
                    // Short-circuit evaluation skips the later native calls once an earlier check
                    // fails.
                    if (adapter.exist && adapter.vendorId == 1002 &&
                        !_gpuTuners.Exists(tuner => tuner.Info.BusNumber == adapter.busNumber) &&
                        lib7.Adapter_ASICFamilyType_Get(adapter.adapterIndex, out ASICType type, out _) == ADLResults.ADL_OK &&
                        type.HasFlag(ASICType.DISCRETE) &&
                        lib7.Overdrive_Caps(adapter.adapterIndex, out _, out _, out int version) == ADLResults.ADL_OK)
                    {
                        // Any other version adds nothing: an adapter that reports version 6 passes
                        // every filter but gets no wrapper.
                        switch (version)
                        {
                            case 7:
                                _gpuTuners.Add(new AmdGpuTuner7(lib7, adapter, _gpuTuners.Count, _log));
                                break;
                            case 8:
                                _gpuTuners.Add(new AmdGpuTuner8(lib7, adapter, _gpuTuners.Count, _log));
                                break;
                        }
                    }
                }
            }
        }

        _gpuTuners.Clear();
        try
        {
            InitAmd();
        }
        catch (Exception ex)
        {
            // Partial results are discarded: if two GPUs were added before a third threw, GpuInfo
            // still returns an empty array, and only the exception message is logged.
            _gpuTuners.Clear();
            _log.Error($"InitGpuTuners: An exception occurred: {ex.Message}");
        }
    }
}
