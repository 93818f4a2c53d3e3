/*
 * Reads static and dynamic information about each NVIDIA GPU through an NvAPI wrapper, using NVML
 * only for power draw, and packages the results per GPU with an instance identifier and a UTC
 * timestamp. Both public methods take the same lock, then call EnumerateHandles to get the
 * physical GPU handles and a map from each GPU to one display handle, and return null when that
 * yields no display or no GPU. Each individual query is optional: a missing entry point or a
 * non-Ok status leaves the matching field at its default instead of abandoning the GPU. Product
 * names are cached by GPU index across calls and passed to a WMI lookup whose PnP device ID
 * becomes part of the instance identifier.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using static Torritix.TechHub.Plugins.Nvml;

// ReSharper disable BadParensLineBreaks
// ReSharper disable BadControlBracesLineBreaks
namespace Torritix.TechHub.Plugins
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class NvidiaGraphicRetriever : DebugExProperty, INvidiaGraphicRetriever
    {
        private readonly IDtpLog _log;

        /// <summary>
        /// Created once in the constructor; its function fields can each be null, so every call
        /// site checks the one it uses before invoking it.
        /// </summary>
        private readonly NvidiaGraphicApi _nvapi;

        // Dynamic method invocation is not thread-safe, so we need to synchronize access to it
        private readonly object _nvapiLock;

        /// <summary>
        /// Keyed by the GPU's enumeration index, not its handle, and holds the last product name
        /// read for that index, seeded with "GPU{i}"; both public methods read and write it, and
        /// they only do so while holding _nvapiLock.
        /// </summary>
        private readonly Dictionary<int, string> _cachedGpuName = new();

        /// <summary>
        /// Creates the NvAPI wrapper and the lock object that serializes the two public collection
        /// methods.
        /// </summary>
        public NvidiaGraphicRetriever(IDtpLog log): base(log)
        {
            _log = log;
            _nvapi = new NvidiaGraphicApi();
            _nvapiLock = new object();
        }

        /// <summary>
        /// Returns the physical GPU array (64 slots, of which only the first gpuCount are valid)
        /// and a dictionary from GPU handle to the first display handle found driving it. Every
        /// early failure returns default, so the tuple is null, null, 0, and callers detect this
        /// through the null dictionary. A GPU with no attached display is in the array but missing
        /// from the dictionary.
        /// </summary>
        private (IDictionary<NvPhysicalGpuHandle, NvDisplayHandle> DisplayHandle, NvPhysicalGpuHandle[] GpuHandles, int GpuCount) EnumerateHandles()
        {
            if (!_nvapi.IsAvailable)
            {
                _log.Debug($"{nameof(EnumerateHandles)} - NvApi is not available, reason: {_nvapi.FailureReason}");
                return default;
            }

            // Enumeration needs all three entry points, so if any one is missing the method
            // returns default before allocating anything.
            if (_nvapi.NvAPI_EnumNvidiaDisplayHandle == null || _nvapi.NvAPI_GetPhysicalGPUsFromDisplay == null || _nvapi.NvAPI_EnumPhysicalGPUs == null)
            {
                _log.Debug("EnumerateHandles - NvAPI_EnumNvidiaDisplayHandle, NvAPI_GetPhysicalGPUsFromDisplay or NvAPI_EnumPhysicalGPUs is not available");
                return default;
            }

            // The API fills this fixed 64-slot buffer; gpuCount says how many leading entries are
            // meaningful.
            var gpuHandles = new NvPhysicalGpuHandle[64];
            var status = _nvapi.NvAPI_EnumPhysicalGPUs.Invoke(gpuHandles, out var gpuCount);
            if (status != NvStatus.Ok)
            {
                _log.Debug($"{nameof(EnumerateHandles)} - Status of NvAPI_EnumPhysicalGPUs: {status}");
                return default;
            }

            var displayHandles = new Dictionary<NvPhysicalGpuHandle, NvDisplayHandle>();

            // Walks display indexes 0 to 127 and stops at the first EndEnumeration; a non-Ok
            // status from the GPU-per-display lookup only skips that index.
            for (var i = 0; i < 128; i++)
            {
                var displayHandle = default(NvDisplayHandle);
                status = _nvapi.NvAPI_EnumNvidiaDisplayHandle.Invoke(i, ref displayHandle);
                if (status == NvStatus.EndEnumeration)
                {
                    _log.Debug($"{nameof(EnumerateHandles)} - End enumeration with index: {i}");
                    break;
                }
             
                var gpusFromDisplay = new NvPhysicalGpuHandle[64]; 
                // A fresh 64-slot buffer per display receives the GPUs driving that display, and
                // physicalGpuCount limits how many of them are read.
                status = _nvapi.NvAPI_GetPhysicalGPUsFromDisplay.Invoke(displayHandle, gpusFromDisplay, out var physicalGpuCount);

                if (status != NvStatus.Ok)
                {
                    _log.Debug($"{nameof(EnumerateHandles)} - NvAPI_GetPhysicalGPUsFromDisplay return status \"{status}\" with index: {i}");
                    continue;
                }

                for (var g = 0; g < physicalGpuCount; g++)
                {
                    // When several displays hang off the same GPU, the first one seen wins, so
                    // each GPU maps to its lowest-indexed display.
                    if (!displayHandles.ContainsKey(gpusFromDisplay[g]))
                    {
                        displayHandles.Add(gpusFromDisplay[g], displayHandle);
                    }
                }
            }

            _log.Debug($"{nameof(EnumerateHandles)} - total result of displayHandles: {displayHandles.Count}, physicalGpuCount: {gpuCount}");
            
            return (displayHandles, gpuHandles, gpuCount);
        }

        /// <summary>
        /// Collects per-GPU dynamic readings under the lock and returns one entry per enumerated
        /// GPU, in enumeration order, with fields left at their defaults wherever a query failed;
        /// returns null when enumeration gives no display-mapped GPU.
        /// </summary>
        public List<NvidiaGraphicDynamicInfoEx> GetGraphicDynamicInfo()
        {
            lock (_nvapiLock)
            {
                var (displayHandles, gpuHandles, gpuCount) = EnumerateHandles();
                // GPUs that drive no display give an empty dictionary, so this also returns null
                // even when gpuCount is positive.
                if (displayHandles == null || !displayHandles.Any() || gpuCount <= 0)
                {
                    _log.Trace($"{nameof(GetGraphicDynamicInfo)} - No display/gpu handler found, count of gpu: {gpuCount}");
                    return null;
                }

                /*
                 * Initializes and increments the value of a reference counter. This is used to determine whether to actually initialize NVML or not
                 */
                var nvml = new Nvml();
                // NVML is initialized only after the early return, so every path that reaches the
                // try below releases it; the init status is only logged, and GetGpuPowerUsage
                // checks IsInitialized on its own.
                var initReturn = nvml.NvmlInit();
                _log.Debug($"{nameof(EnumerateHandles)} - NVML init return status: {initReturn}");


                var result = new List<NvidiaGraphicDynamicInfoEx>();


                // The try/finally releases NVML even if a query throws partway through the loop;
                // result is returned only when every GPU has been processed.
                try
                {
                    for (var i = 0; i < gpuCount; i++)
                    {
                        var info = new NvidiaGraphicDynamicInfo();
                        // Memory figures need a display handle, so a GPU missing from the
                        // dictionary keeps its default memory values.
                        if (displayHandles.TryGetValue(gpuHandles[i], out var displayHandle))
                        {
                            // https://docs.nvidia.com/gameworks/content/gameworkslibrary/coresdk/nvapi/group__gpu.html#gaf5236420e8f97fad4c662ddbd5c9649f
                            // returns information about GPU Frame Buffer. answer validated on nVidia GeForce GTX 1080
                            var memoryInfo = new NvDisplayDriverMemoryInfo
                            {
                                Version = _nvapi.DisplayDriverMemoryInfoVer,
                                Values = new uint[5]
                            };

                            if (_nvapi.NvAPI_GetDisplayDriverMemoryInfo != null && _nvapi.NvAPI_GetDisplayDriverMemoryInfo.Invoke(displayHandle, ref memoryInfo) == NvStatus.Ok)
                            {
                                // Integer division by 1024 turns the driver's values into MB, for
                                // example 8388608 becomes 8192 and anything below 1024 becomes 0.
                                info.TotalMemoryMb = memoryInfo.Values[0] / 1024;
                                info.AvailableMemoryMb = memoryInfo.Values[1] / 1024;
                            }
                        }

                        // https://docs.nvidia.com/gameworks/content/gameworkslibrary/coresdk/nvapi/group__gpu.html#gaadd9910d122853e338cb46ac14f41917
                        var gpuClockFrequencies = new NvGpuClockFrequencies()
                        {
                            Version = _nvapi.GpuClockFrequenciesVer,
                            ClockType = 0x1u, 
                            FrequentDomains = new NvGpuClockFrequenciesDomain[32]
                        };

                        if (_nvapi.NvAPI_Gpu_GetAllClockFrequencies != null && _nvapi.NvAPI_Gpu_GetAllClockFrequencies.Invoke(gpuHandles[i], ref gpuClockFrequencies) == NvStatus.Ok)
                        {
                            // Only domain slots 0 and 4 of the returned array are read, as the
                            // base GPU and base memory frequencies in kHz.
                            info.BaseGpuFrequencyInKhz = gpuClockFrequencies.FrequentDomains[0].Frequency;
                            info.BaseMemoryFrequencyInKhz = gpuClockFrequencies.FrequentDomains[4].Frequency;
                        }

                        var clocks = new NvClocks()
                        {
                            Version = _nvapi.GpuClocksVer, Clock = new uint[288]
                        };

                        if (_nvapi.NvAPI_GPU_GetAllClocks != null && _nvapi.NvAPI_GPU_GetAllClocks.Invoke(gpuHandles[i], ref clocks) == NvStatus.Ok)
                        {
                            // Clock[30] is preferred and Clock[0] is used only when it reads 0;
                            // for example Clock[30]=0 and Clock[0]=1500000 gives 1500000 kHz.
                            info.CurrentGpuFrequencyInKhz = clocks.Clock[30] == 0 ? clocks.Clock[0] : clocks.Clock[30]; // these two Clock are both "NV_GPU_CLOCK_FREQUENCIES_GRAPHICS_CLOCK"
                            info.CurrentMemoryFrequencyInKhz = clocks.Clock[8]; // index:8 = NVAPI_GPU_PUBLIC_CLOCK_MEMORY
                        }                       

                        // The extended P-state query runs first; the older query is tried only
                        // when the extended entry point is missing or returns non-Ok, and only if
                        // the older entry point exists.
                        var dynamicPstatesInfo = new NvDynamicPstatesInfoEx
                        {
                            Version = _nvapi.GpuDynamicPstatesInfoExVer,
                            UtilizationDomains = new NvUtilizationDomainEx[8]
                        };
                        if (_nvapi.NvAPI_GPU_GetDynamicPstatesInfoEx != null && _nvapi.NvAPI_GPU_GetDynamicPstatesInfoEx.Invoke(gpuHandles[i], ref dynamicPstatesInfo) == NvStatus.Ok)
                        {
                            // Domains 0 to 3 are read as GPU, memory, engine and bus utilization;
                            // a domain not flagged Present reports 0.
                            info.GpuUtilization = dynamicPstatesInfo.UtilizationDomains[0].Present ? dynamicPstatesInfo.UtilizationDomains[0].Percentage : 0;
                            info.MemUtilization = dynamicPstatesInfo.UtilizationDomains[1].Present ? dynamicPstatesInfo.UtilizationDomains[1].Percentage : 0;
                            info.EngineUtilization = dynamicPstatesInfo.UtilizationDomains[2].Present ? dynamicPstatesInfo.UtilizationDomains[2].Percentage : 0;
                            info.BusUtilization = dynamicPstatesInfo.UtilizationDomains[3].Present ? dynamicPstatesInfo.UtilizationDomains[3].Percentage : 0;
                        }
                        else if (_nvapi.NvAPI_GPU_GetDynamicPstatesInfo != null)
                        {
                            _log.Debug($"{nameof(GetGraphicDynamicInfo)} - Try NvAPI_GPU_GetDynamicPstatesInfo if not successfully with EX version.");
                            var dynamicPstatesInfoObsolete = new NvDynamicPstatesInfo
                            {
                                Version = _nvapi.GpuDynamicPstatesInfoVer,
                                UtilizationDomains = new NvUtilizationDomain[8]
                            };
                            if (_nvapi.NvAPI_GPU_GetDynamicPstatesInfo.Invoke(gpuHandles[i], ref dynamicPstatesInfoObsolete) == NvStatus.Ok)
                            {
                                // The legacy Percentage is cast to uint to fit the same fields,
                                // and a domain that is not present again reports 0.
                                info.GpuUtilization = (uint)(dynamicPstatesInfoObsolete.UtilizationDomains[0].Present ? dynamicPstatesInfoObsolete.UtilizationDomains[0].Percentage : 0);
                                info.MemUtilization = (uint)(dynamicPstatesInfoObsolete.UtilizationDomains[1].Present ? dynamicPstatesInfoObsolete.UtilizationDomains[1].Percentage : 0);
                                info.EngineUtilization = (uint)(dynamicPstatesInfoObsolete.UtilizationDomains[2].Present ? dynamicPstatesInfoObsolete.UtilizationDomains[2].Percentage : 0);
                                info.BusUtilization = (uint)(dynamicPstatesInfoObsolete.UtilizationDomains[3].Present ? dynamicPstatesInfoObsolete.UtilizationDomains[3].Percentage : 0);
                            }
                        }

                        // Fan speed comes first from NvAPI_GPU_ClientFanCoolersGetStatus (through
                        // GetCoolerInfoFromGetCoolerSettings) and then from
                        // NvAPI_GPU_GetCoolerSettings (through
                        // GetCoolerInfoFromClientFanCoolersGetStatus); it is null when both fail.
                        info.FanSpeedPercent = GetCoolerInfoFromGetCoolerSettings(gpuHandles[i]) ?? GetCoolerInfoFromClientFanCoolersGetStatus(gpuHandles[i]);

                        // Asks for three sensors across all thermal targets.
                        var thermalSettings = new NvGPUThermalSettings()
                        {
                            Version = _nvapi.GpuThermalSettingsVer,
                            Count = 3u, 
                            Sensor = new NvSensor[3]
                        };

                        if (_nvapi.NvAPI_GPU_GetThermalSettings != null && _nvapi.NvAPI_GPU_GetThermalSettings.Invoke(gpuHandles[i], (int)NvThermalTarget.All, ref thermalSettings) == NvStatus.Ok)
                        {
                            if (thermalSettings.Count > 0)
                            {
                                // The first sensor whose controller is GpuInternal or whose target
                                // is Gpu sets the temperature, and every sensor visited before it
                                // is logged; if none matches, TemperatureCelsius keeps its
                                // default.
                                for (var t = 0; t < thermalSettings.Sensor.Length; t++)
                                {
                                    _log.Debug($"{nameof(GetGraphicDynamicInfo)} - Thermal controller: {thermalSettings.Sensor[t].Controller}, temperature: {thermalSettings.Sensor[t].CurrentTemp}");
                                    if(thermalSettings.Sensor[t].Controller == NvThermalController.GpuInternal || thermalSettings.Sensor[t].Target == NvThermalTarget.Gpu)
                                    {
                                        info.TemperatureCelsius = (int)thermalSettings.Sensor[t].CurrentTemp;
                                        break;
                                    }
                                }
                            }
                        }

                        // Power is read through NVML, found by PCI bus; failures are logged inside
                        // the call and leave GpuPowerInWatts unset.
                        GetGpuPowerUsage(nvml, gpuHandles[i], info);

                        // TryAdd seeds "GPU{i}" only the first time index i is seen; a successful
                        // name read overwrites it, and a failed read keeps whatever an earlier
                        // call stored.
                        _cachedGpuName.TryAdd(i, $"GPU{i}");
                        if (_nvapi.NvAPI_GPU_GetFullName(gpuHandles[i], out var productName) == NvStatus.Ok)
                        {
                            _cachedGpuName[i] = productName!;
                        }

                        // This holds the cached product name, which GetNvidiaPnPDeviceIdOrDefault
                        // resolves to a PnP device ID, falling back to "GPU{i}".
                        var nvidiaPnPDeviceId = _cachedGpuName[i];

                        // For example, a WMI match produces "DiscreteGraphics_" followed by its
                        // PNPDeviceID, and no match for index 0 produces "DiscreteGraphics_GPU0".
                        var gpuInstanceId = $"DiscreteGraphics_{GetNvidiaPnPDeviceIdOrDefault(nvidiaPnPDeviceId, $"GPU{i}")}";

                        // Each entry gets its own UtcNow, so GPUs collected in the same call can
                        // have slightly different CollectionTime values.
                        result.Add(new NvidiaGraphicDynamicInfoEx
                        {
                            InstanceId = gpuInstanceId,
                            CollectionTime = DateTimeOffset.UtcNow,
                            DynamicInfo = info
                        });
                    }
                }
                finally
                {
                    /*
                     * Decrements the reference count and removes the reference if necessary, and shuts NVML down if necessary
                     */
                    nvml.NvmlRelease();
                    _log.Debug($"{nameof(GetGraphicDynamicInfo)} - NVML shutdown");
                }

                return result;
            }

            #region Local methods

            // Queries cooler settings for all cooler targets and returns the first cooler's
            // CurrentLevel as uint when at least one cooler is reported; otherwise it logs a
            // warning and returns null.
            uint? GetCoolerInfoFromClientFanCoolersGetStatus(NvPhysicalGpuHandle handle)
            {
                var coolers = new NvGPUCoolerSettings()
                {
                    Version = _nvapi.GpuCoolerSettingsVer,
                    Cooler = new NvCooler[20]
                };

                if (_nvapi.NvAPI_GPU_GetCoolerSettings != null && _nvapi.NvAPI_GPU_GetCoolerSettings.Invoke(handle, (uint)NvCoolerTarget.All, ref coolers) == NvStatus.Ok && coolers.Count > 0)
                {
                    return (uint)coolers.Cooler[0].CurrentLevel;
                }

                _log.Warning($"Not able to get fan speed percent by {nameof(_nvapi.NvAPI_GPU_GetCoolerSettings)}");
                return null;
            }

            // Queries the fan-cooler status and returns the first item's CurrentLevel when Count
            // is positive; otherwise it logs a warning and returns null, so the caller moves on to
            // the other query.
            uint? GetCoolerInfoFromGetCoolerSettings(NvPhysicalGpuHandle handle)
            {
                // https://docs.nvidia.com/gameworks/content/gameworkslibrary/coresdk/nvapi/group__gpucooler.html#ga97a3482016b6d60796b3514f1c661e84
                var coolerStatuses = new NvFanCoolersStatus()
                {
                    Version = _nvapi.GpuFanCoolersStatusVer,
                    Items = new NvFanCoolersStatusItem[32]
                };

                if (_nvapi.NvAPI_GPU_ClientFanCoolersGetStatus != null && _nvapi.NvAPI_GPU_ClientFanCoolersGetStatus.Invoke(handle, ref coolerStatuses) == NvStatus.Ok && coolerStatuses.Count > 0)
                {
                    return coolerStatuses.Items[0].CurrentLevel;
                }

                _log.Warning($"Not able to get fan speed percent by {nameof(_nvapi.NvAPI_GPU_ClientFanCoolersGetStatus)}");
                return null;
            }
            #endregion
        }

        /// <summary>
        /// Chains three steps, NvAPI bus ID, then the NVML device handle for that bus, then the
        /// NVML power reading, and stops at the first failure; only a full success writes
        /// GpuPowerInWatts. Exceptions from the chain are logged and swallowed, so one GPU's power
        /// read cannot stop the collection loop.
        /// </summary>
        private void GetGpuPowerUsage(Nvml nvml, NvPhysicalGpuHandle nvPhysicalGpuHandle, NvidiaGraphicDynamicInfo info)
        {
            // Handles a failed NvmlInit in the caller: nothing is queried and the power field
            // keeps its default.
            if (!nvml.IsInitialized)
            {
                _log.Error($"{nameof(GetGraphicDynamicInfo)} - NVML not initialized");
                return;
            }

            try
            {
                if (TryGetBusId(nvPhysicalGpuHandle, out var busId) &&
                    TryGetNvmlDeviceHandle(nvml, busId, out var device) && device.HasValue && 
                    TryGetGpuPowerUsage(nvml, device.Value, out var powerInWatts))
                {
                    info.GpuPowerInWatts = powerInWatts;
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex, $"{nameof(GetGraphicDynamicInfo)} - An exception occurred while getting power usage");
            }
        }

        /// <summary>
        /// On a missing entry point or a failed call it outputs 0 and returns false; the error is
        /// logged under GetGraphicDynamicInfo's name.
        /// </summary>
        private bool TryGetBusId(NvPhysicalGpuHandle nvPhysicalGpuHandle, out uint busId)
        {
            busId = 0;
            if(_nvapi.NvAPI_GPU_GetBusId != null && _nvapi.NvAPI_GPU_GetBusId(nvPhysicalGpuHandle, out var id) == NvStatus.Ok)
            {
                _log.Debug($"{nameof(GetGraphicDynamicInfo)} - Gpu BusId: {id}");
                busId = id;
                return true;
            }
            _log.Error($"{nameof(GetGraphicDynamicInfo)} - Not able to get BusId by NvAPI");
            return false;
        }

        private bool TryGetNvmlDeviceHandle(Nvml nvml, uint busId, out Nvml.NvmlDevice? device)
        {
            device = null;
            // Builds a PCI address with domain 0000, the bus in uppercase hex padded to two
            // digits, device 00 and function 0; for example bus 1 gives "0000:01:00.0" and bus 26
            // gives "0000:1A:00.0".
            if (nvml.NvmlDeviceGetHandleByPciBusId != null && nvml.NvmlDeviceGetHandleByPciBusId("0000:" + busId.ToString("X2") + ":00.0", out var handle) == NvmlReturn.Success)
            {
                device = handle;
                return true;
            }
            _log.Error($"{nameof(GetGraphicDynamicInfo)} - Not able to get NVML device handle by BusId");
            return false;
        }

        /// <summary>
        /// Converts NVML's milliwatt reading to watts, for example 150000 becomes 150 W; on failure
        /// it outputs 0 and returns false without logging.
        /// </summary>
        private bool TryGetGpuPowerUsage(Nvml nvml, Nvml.NvmlDevice device, out float powerInWatts)
        {
            powerInWatts = 0;
            if (nvml.NvmlDeviceGetPowerUsage(device, out var powerUsage) == NvmlReturn.Success)
            {
                powerInWatts = powerUsage * 0.001f;
                _log.Debug($"{nameof(GetGraphicDynamicInfo)} - Gpu Power Usage: {powerInWatts} W");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects per-GPU static information under the same lock and without using NVML; its null
        /// and empty rules match GetGraphicDynamicInfo.
        /// </summary>
        public List<NvidiaGraphicStaticInfoEx> GetGraphicStaticInfo()
        {
            lock (_nvapiLock)
            {
                var (displayHandles, gpuHandles, gpuCount) = EnumerateHandles();
                if (displayHandles == null || !displayHandles.Any() || gpuCount <= 0)
                {
                    _log.Trace($"{nameof(GetGraphicStaticInfo)} - No display/gpu handler found, count of gpu: {gpuCount}");
                    return null;
                }

                var result = new List<NvidiaGraphicStaticInfoEx>();

                for (var i = 0; i < gpuCount; i++)
                {
                    _cachedGpuName.TryAdd(i, $"GPU{i}");
                    // Seeds and overwrites the shared name cache exactly as the dynamic path does,
                    // so whichever public method runs first fills it.
                    if (_nvapi.NvAPI_GPU_GetFullName(gpuHandles[i], out var productName) == NvStatus.Ok)
                    {
                        _cachedGpuName[i] = productName!;
                    }

                    // BiosVersion is null when the VBIOS query fails, and Description is always
                    // the same fixed text.
                    var info = new NvidiaGraphicStaticInfo
                    {
                        Name = _cachedGpuName[i],
                        Description = "Video Adapter",
                        BiosVersion = _nvapi.NvAPI_GPU_GetVbiosVersionString(gpuHandles[i], out var biosVersion) == NvStatus.Ok ? biosVersion : null
                    };

                    var driverVersion = 0u;
                    var driverBranch = new StringBuilder(64);

                    if (_nvapi.NvAPI_SYS_GetDriverAndBranchVersion != null && _nvapi.NvAPI_SYS_GetDriverAndBranchVersion(ref driverVersion, driverBranch) == NvStatus.Ok)
                    {
                        // The single driver number is split into a major part and a two-digit
                        // minor part, so 53105 becomes "531.05" and 53112 becomes "531.12".
                        info.DriverVersion = $"{driverVersion / 100}.{(driverVersion % 100).ToString("00", CultureInfo.InvariantCulture)}";
                    }

                    var memoryInfo = new NvDisplayDriverMemoryInfo
                    {
                        Version = _nvapi.DisplayDriverMemoryInfoVer,
                        Values = new uint[5]
                    };
                    // A GPU without a display mapping skips this query and FrameBufferMb keeps its
                    // default; Values[0] is divided by 1024 with integer division.
                    if (_nvapi.NvAPI_GetDisplayDriverMemoryInfo != null && displayHandles.TryGetValue(gpuHandles[i], out var displayHandle) && _nvapi.NvAPI_GetDisplayDriverMemoryInfo.Invoke(displayHandle, ref memoryInfo) == NvStatus.Ok)
                    {
                        info.FrameBufferMb = memoryInfo.Values[0] / 1024;
                    }

                    info.Capability.Add(new List<string> {"GPU"});

                    var nvidiaPnPDeviceId= _cachedGpuName[i];
                    // This is built the same way as in the dynamic path, so static and dynamic
                    // entries for the same GPU index share an InstanceId whenever the WMI lookup
                    // returns the same result.
                    var gpuInstanceId = $"DiscreteGraphics_{GetNvidiaPnPDeviceIdOrDefault(nvidiaPnPDeviceId, $"GPU{i}")}";
                    result.Add(new NvidiaGraphicStaticInfoEx
                    {
                        InstanceId = gpuInstanceId,
                        CollectionTime = DateTimeOffset.UtcNow,
                        StaticInfo = info
                    });
                }

                return result;
            }
        }

        /// <summary>
        /// Looks for a Win32_PnPEntity whose ClassGuid equals displayGuid, whose manufacturer
        /// contains NVIDIA and whose name contains productName, and returns the first match's
        /// PNPDeviceID. A null or empty name, no match, a null PNPDeviceID or any exception all
        /// return defaultDeviceId.
        /// </summary>
        private string GetNvidiaPnPDeviceIdOrDefault(string productName, string defaultDeviceId)
        {
            if (string.IsNullOrEmpty(productName))
            {
                return defaultDeviceId;
            }

            var displayGuid = "{4d36e968-e325-11ce-bfc1-08002be10318}";
            // Backslashes are doubled before quotes are escaped, so the backslash placed in front
            // of each quote is not doubled again; for example a\b'c becomes a\\b\'c.
            var escapedProductName = productName.Replace("\\", "\\\\").Replace("'", "\\'");
            var query = $"Win32_PnPEntity WHERE ClassGuid = '{displayGuid}' AND Manufacturer Like '%%NVIDIA%%' AND Name Like '%%{escapedProductName}%%'";

            try
            {
                // The using declaration disposes the result set at the end of the try block, so a
                // failure during disposal is also caught and logged below.
                using var helpers = new SmarterWmiHelper2(query).Get();
                var helper = helpers?.ToList()
                    ?.FirstOrDefault()
                    ?.GetValueOrDefault<string?>("PNPDeviceID", null);

                return helper ?? defaultDeviceId;
            }
            catch (Exception ex)
            {
                _log.Error(ex, "An exception occurred while accessing PNPDeviceID, return defaultDeviceId instead.");
                return defaultDeviceId;
            }
        }
    }
}
