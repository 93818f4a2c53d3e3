/*
 * Wraps the AMD Display Library (ADL) for a graphics performance collector. The constructor checks
 * the signature of atiadlxx.dll, resolves the native entry points through AdlDelegator, and
 * creates the ADL and ADL2 contexts, which Dispose tears down again. Each query method makes one
 * or two native calls, traces the raw output and turns a failed status or a caught exception into
 * null, zero or false instead of throwing. Several readers rescale the raw values: power is
 * shifted right by eight bits, temperature is multiplied by 0.001, fan RPM becomes a percentage,
 * memory bytes become MB and Overdrive5 ranges are multiplied by ten. Methods that take the ADL2
 * context read _adl2Context, which only InitializeAdl fills, so callers should check IsInitialized
 * first.
 */
using System;
using System.Runtime.InteropServices;
using AmdDisplayLibrary;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Owns the native ADL session for its lifetime. Construction never throws on an ADL failure, so
/// callers must read IsInitialized, and Dispose must run to destroy the contexts that were created.
/// </summary>
public class AdlWrapper : DebugExProperty, IDisposable
{
    /// <summary>
    /// Bit tested by IsApu. It has to be set in both DisplayInfoMask and DisplayInfoValue of a
    /// display entry to count.
    /// </summary>
    private const int DisplayInfoMannerSupportedNStretch1Gpu = 0x10000;
    /// <summary>
    /// Value that ADL_Adapter_Active_Get must write for IsAdapterActive to return true.
    /// </summary>
    private const int AdapterActive = 1;
    /// <summary>
    /// Bit in ADLFanSpeedInfo.Flags that makes GetFanPercentage request a percent reading instead
    /// of RPM.
    /// </summary>
    private const int FanSpeedSupportsPercentRead = 1;
    private const int FanSpeedTypePercent = 1;
    private const int FanSpeedTypeRpm = 2;

    private readonly IDtpLog _log;

    /// <summary>
    /// Computed once in InitializeAdl and read again by ReleaseAdl to decide whether the ADL2
    /// context gets destroyed.
    /// </summary>
    private bool _overdriveNSupported;

    /// <summary>
    /// Set only when ADL_Main_Control_Create reports success. It gates the ADL destroy call and is
    /// half of IsInitialized.
    /// </summary>
    private bool _isAdCreated;
    /// <summary>
    /// Set in InitializeAdl after the ADL2 create call returns without throwing, whatever status
    /// that call reports.
    /// </summary>
    private bool _isAd2Created;

    /// <summary>
    /// ADL2 context handle written by ADL2_Main_Control_Create. It stays zero if initialization
    /// stops early.
    /// </summary>
    private nint _adl2Context = nint.Zero;

    /// <summary>
    /// Allocation callback handed to both create calls. It allocates with CoTaskMem, and because it
    /// lives in an instance field the delegate stays reachable for as long as this wrapper does.
    /// </summary>
    private AmdDisplayLibrary.USER_Main_Memory_Alloc_Func _memoryAllocate = (int size) =>
    {
        return Marshal.AllocCoTaskMem(size);
    };

    private class SignatureValidatorPrivate : ISignatureValidator
    {
        public void Validate(string path)
        {
            SignatureValidator.ValidateAnySignature(path);
        }
    }

    /// <summary>
    /// Static and shared by all instances. If Validate throws, InitializeAdl catches the exception
    /// and the wrapper stays uninitialized.
    /// </summary>
    private static ISignatureValidator _signatureValidator = new SignatureValidatorPrivate();

    public AdlWrapper(IDtpLog log) : base(log)
    {
        _log = log;
        // Initialization happens inside the constructor, so a failure shows up only as
        // IsInitialized being false plus an error log entry, never as an exception.
        InitializeAdl();

        if (!IsInitialized)
        {
            _log.Error("failed to initialize AMD's ADL library");
        }
    }

    /// <summary>
    /// True only when the ADL context was created and the ADL2 step finished without an exception.
    /// </summary>
    public bool IsInitialized => _isAdCreated && _isAd2Created;

    // ADL Initialization
    private void InitializeAdl()
    {
        try
        {
            // The signature check runs before any delegate is resolved, so a library that fails
            // the check is never called.
            _signatureValidator.Validate(Environment.SystemDirectory + "\\atiadlxx.dll");
            AdlDelegator.ResolveDelegates();

            AdlStatus status = AdlDelegator.ADL_Main_Control_Create(_memoryAllocate, 1);
            _log.Trace($"{nameof(AdlDelegator.ADL_Main_Control_Create)} returns {status}");

            // The ADL2 context is attempted only after ADL creation succeeds. Otherwise both flags
            // stay false.
            _isAdCreated = AdlDelegator.IsSucceeded(status);

            if (!_isAdCreated)
            {
                return;
            }

            status = AdlDelegator.ADL2_Main_Control_Create(_memoryAllocate, 1, out _adl2Context);
            _log.Trace($"{nameof(AdlDelegator.ADL2_Main_Control_Create)} returns {status}");

            // Runs before _isAd2Created is set, so an exception in the ADL2 step leaves
            // _isAd2Created false.
            _overdriveNSupported = IsOverdriveNSupported();
            _isAd2Created = true;
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Debug("exception: " + ex.Message);
        }
    }

    // Release ADL
    private void ReleaseAdl()
    {
        try
        {
            // Each context is destroyed only if its own creation was recorded, so a partial
            // initialization releases only what exists.
            if (_isAdCreated)
            {
                AdlStatus status = AdlDelegator.ADL_Main_Control_Destroy();
                _log.Trace($"{nameof(AdlDelegator.ADL_Main_Control_Destroy)} returns {status}");
            }

            // The ADL2 destroy call also needs _overdriveNSupported. When Overdrive version 8 was
            // not reported, _adl2Context is left as it is.
            if (_isAd2Created && _overdriveNSupported)
            {
                AdlStatus status = AdlDelegator.ADL2_Main_Control_Destroy(_adl2Context);
                _log.Trace($"{nameof(AdlDelegator.ADL2_Main_Control_Destroy)} returns {status}");
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
        }
    }

    // Wrapped ADL functions
    public string? GetDriverVersion()
    {
        string? version = null;
        try
        {
            var status = AdlDelegator.ADL_Graphics_Versions_Get(out var versionInfo);
            _log.Trace($"{nameof(AdlDelegator.ADL_Graphics_Versions_Get)} returns {status}, {nameof(versionInfo.DriverVersion)}: {versionInfo.DriverVersion}");

            // A failed status still logs the DriverVersion field but returns null.
            if (AdlDelegator.IsSucceeded(status))
            {
                version = versionInfo.DriverVersion;
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
        }

        return version;
    }

    /// <summary>
    /// ADL_Adapter_NumberOfAdapters_Get wrapper
    /// Retrieves the number of all adapters installed in the system.
    /// </summary>
    /// <returns>Number of adapters</returns>
    public int GetNumberOfAdapters()
    {
        try
        {
            int numberOfAdapters = 0;
            AdlStatus status = AdlDelegator.ADL_Adapter_NumberOfAdapters_Get(ref numberOfAdapters);
            _log.Trace($"{nameof(AdlDelegator.ADL_Adapter_NumberOfAdapters_Get)} returns {status}, {nameof(numberOfAdapters)}: {numberOfAdapters}");
            // Zero covers three cases at once: no adapters, a failed call, or, in the catch below,
            // an exception. Callers cannot tell these apart.
            return AdlDelegator.IsSucceeded(status) ? numberOfAdapters : 0;
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
            return 0;
        }
    }

    public int? GetGpuPowerUsage(int adapterIndex)
    {
        try
        {
            AdlStatus status = AdlDelegator.ADL2_Overdrive6_CurrentPower_Get(_adl2Context, adapterIndex, ADLODNCurrentPowerType.TotalPower, out int gpuPower);
            _log.Trace($"{nameof(AdlDelegator.ADL2_Overdrive6_CurrentPower_Get)} returns {status}, {nameof(gpuPower)}: {gpuPower}");

            // The shift drops the low eight bits, which is integer division by 256. For example, a
            // raw 12800 yields 50.
            return AdlDelegator.IsSucceeded(status) ? gpuPower >> 8 : null;
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
            return null;
        }
    }

    public bool IsApu()
    {
        int displayAmount = 0;
        nint displayInfoArray = nint.Zero;

        try
        {
            // Both count and buffer are filled by the native call. The caller supplies no buffer.
            const int lpBuffer = 0;  // It doesn't matter because I pass null to displayInfoArray, set 0 as a reference to with .Net AdlSharp.
            const int forceDetect = 1;

            var status = AdlDelegator.ADL2_Display_DisplayInfo_Get(_adl2Context, lpBuffer, ref displayAmount, out displayInfoArray, forceDetect);
            _log.Trace($"{nameof(AdlDelegator.ADL2_Display_DisplayInfo_Get)} returns {status}, {nameof(displayAmount)}: {displayAmount}, {nameof(forceDetect)}: {forceDetect}");

            if (!AdlDelegator.IsSucceeded(status))
            {
                _log.Trace("Cannot retrieve display info. Assume it is a discrete gpu.");
                return false;
            }
        }
        catch (Exception ex)
        {
            _log.Trace("exception at ADL2_Display_DisplayInfo_Get; " + ex.Message);
        }

        // A zero or negative count, or a count left at 0 after the call threw, is forced to 1 so
        // that at least one element is read.
        if (displayAmount <= 0)
        {
            displayAmount = 1;
            _log.Trace("Set displayAmount to 1 to retrieve display info at least once");
        }

        // Returns true only if every entry has the 0x10000 bit set in both mask and value. The
        // first entry missing it, or any marshalling exception, ends the loop with false.
        for (int i = 0; i < displayAmount; i++)
        {
            try
            {
                // Element i sits at base + i * sizeof(ADLDisplayInfo). With a size of S, element 2
                // is read at base + 2S.
                var displayInfo = (ADLDisplayInfo?)Marshal.PtrToStructure(new nint(
                    displayInfoArray.ToInt64() + (i * Marshal.SizeOf(typeof(ADLDisplayInfo)))), typeof(ADLDisplayInfo))
                    ?? throw new DtpException("buffer is marshalled into a null ADLDisplayInfo instance");

                _log.Trace($"DisplayLogicalIndex = {displayInfo.DisplayID.DisplayLogicalIndex}," +
                           $" DisplayPhysicalIndex = {displayInfo.DisplayID.DisplayPhysicalIndex}," +
                           $" DisplayLogicalAdapterIndex = {displayInfo.DisplayID.DisplayLogicalAdapterIndex}," +
                           $" DisplayPhysicalAdapterIndex = {displayInfo.DisplayID.DisplayPhysicalAdapterIndex}," +
                           $" DisplayControllerIndex = {displayInfo.DisplayControllerIndex}," +
                           $" DisplayName = {displayInfo.DisplayName}," +
                           $" DisplayManufacturerName = {displayInfo.DisplayManufacturerName}," +
                           $" DisplayType = {displayInfo.DisplayType}," +
                           $" DisplayOutputType = {displayInfo.DisplayOutputType}," +
                           $" DisplayConnector = {displayInfo.DisplayConnector}," +
                           $" DisplayInfoMask = 0x{displayInfo.DisplayInfoMask:X}," +
                           $" DisplayInfoValue = 0x{displayInfo.DisplayInfoValue:X}");

                // The presence of the MannerSupportedNStretch1Gpu flag in one of the elements represents an iGPU.
                if ((displayInfo.DisplayInfoMask & displayInfo.DisplayInfoValue & DisplayInfoMannerSupportedNStretch1Gpu) == 0)
                {
                    _log.Trace("MannerSupportedNStretch1Gpu is specified. It's a discrete gpu.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                _log.Trace("Cannot retrieve display info. Assume it is a discrete gpu. Exception: " + ex.Message);
                return false;
            }
        }

        _log.Trace("MannerSupportedNStretch1Gpu is not specified on any DisplayInfo. It's a apu.");
        return true;
    }

    public bool IsAdapterActive(int adapterIndex)
    {
        try
        {
            int status = 0;
            // The call's success and an active state equal to 1 are both required. Any other state
            // value reads as inactive.
            return AdlDelegator.IsSucceeded(AdlDelegator.ADL_Adapter_Active_Get(adapterIndex, ref status)) && status == AdapterActive;
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Check if OverdriveN is supported.
    /// </summary>
    /// <returns>True if OverdriveN is supported, false otherwise.</returns>
    public bool IsOverdriveNSupported()
    {
        try
        {
            // Queries adapter index 0 only. The result depends just on overdriveVersion being at
            // least 8, and the returned status is logged but not checked.
            AdlStatus status = AdlDelegator.ADL_Overdrive_Caps(0, out int supported, out int enabled, out int overdriveVersion);
            _log.Trace($"{nameof(AdlDelegator.ADL_Overdrive_Caps)} returns {status}, {nameof(supported)}: {supported}, {nameof(enabled)}: {enabled}, {nameof(overdriveVersion)}: {overdriveVersion}");

            return overdriveVersion >= 8;
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
            return false;
        }
    }

    public string? GetBiosVersion(int adapterIndex)
    {
        string? version = null;

        try
        {
            ADLBiosInfo info = new();

            AdlStatus status = AdlDelegator.ADL_Adapter_VideoBiosInfo_Get(adapterIndex, ref info);

            // On failure, or if the call throws, the result stays null.
            if (AdlDelegator.IsSucceeded(status))
            {
                version = info.Version;
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
        }

        return version;
    }

    /// <summary>
    /// Returns a value of compatible type to VT_R4.
    /// Get GPU temperature. Unit: ℃
    /// </summary>
    /// <param name="adapterIndex">The index of AMD asapters</param>
    /// <returns>The compatible value of specified adapter. Return null if the value is not supported.</returns>
    public float? GetTemperature(int adapterIndex)
    {
        float? temperature = null;

        try
        {
            // Size is set before the call so the native side receives the structure length.
            var adlTemperature = new ADLTemperature()
            {
                Size = Marshal.SizeOf(typeof(ADLTemperature)),
            };

            _log.Trace($"sizeof({nameof(ADLTemperature)}): {Marshal.SizeOf(typeof(ADLTemperature))}");

            AdlStatus status = AdlDelegator.ADL_Overdrive5_Temperature_Get(adapterIndex: adapterIndex, thermalControllerIndex: 0, temperature: ref adlTemperature);
            _log.Trace($"{nameof(AdlDelegator.ADL_Overdrive5_Temperature_Get)} returns {status}, temperature: {adlTemperature.Temperature}");

            if (AdlDelegator.IsSucceeded(status))
            {
                // Raw value is scaled by 0.001. For example, 65000 becomes 65.0.
                temperature = adlTemperature.Temperature * 0.001f;
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
        }

        return temperature;
    }

    /// <summary>
    /// Returns a value of compatible type to VT_R4.
    /// Get GPU fan speed. Unit: 0 - 100%
    /// </summary>
    /// <param name="adapterIndex">The index of AMD asapters</param>
    /// <returns>The compatible value of specified adapter. Return null if the value is not supported.</returns>
    public float? GetFanPercentage(int adapterIndex)
    {
        float? fanPercentage = null;

        try
        {
            // Size is filled in before the query so the native side receives the structure length.
            var info = new ADLFanSpeedInfo()
            {
                Size = Marshal.SizeOf(typeof(ADLFanSpeedInfo)),
            };

            _log.Trace($"sizeof({nameof(ADLFanSpeedInfo)}): {Marshal.SizeOf(typeof(ADLFanSpeedInfo))}");

            var status = AdlDelegator.ADL_Overdrive5_FanSpeedInfo_Get(adapterIndex: adapterIndex, thermalControllerIndex: 0, fanSpeedInfo: ref info);
            _log.Trace($"{nameof(AdlDelegator.ADL_Overdrive5_FanSpeedInfo_Get)} returns {status}");

            _log.Trace($"{nameof(info.Flags)}: {info.Flags}");
            _log.Trace($"{nameof(info.MaxRPM)}: {info.MaxRPM}, {nameof(info.MinRPM)}: {info.MinRPM}");
            _log.Trace($"{nameof(info.MaxPercent)}: {info.MaxPercent}, {nameof(info.MinPercent)}: {info.MinPercent}");

            if (!AdlDelegator.IsSucceeded(status))
            {
                return null;
            }

            // If none of these parametrs are supported, the function returns a fail
            if (((info.MaxRPM == 0) && (info.MinRPM == 0)) || ((info.MaxPercent == 0) && (info.MinPercent == 0)))
            {
                return null;
            }

            var fanSpeedValue = new ADLFanSpeedValue()
            {
                SpeedType = (info.Flags & FanSpeedSupportsPercentRead) == FanSpeedSupportsPercentRead ? FanSpeedTypePercent : FanSpeedTypeRpm,
            };

            status = AdlDelegator.ADL_Overdrive5_FanSpeed_Get(adapterIndex: adapterIndex, thermalControllerIndex: 0, fanSpeedValue: ref fanSpeedValue);
            _log.Trace($"{nameof(AdlDelegator.ADL_Overdrive5_FanSpeed_Get)} returns {status}, {nameof(fanSpeedValue.SpeedType)}: {fanSpeedValue.SpeedType}, {fanSpeedValue.FanSpeed}");

            if (AdlDelegator.IsSucceeded(status))
            {
                // A percent reading is passed through unchanged. An RPM reading is clamped to
                // 0..MaxRPM and scaled: with MaxRPM 3000, a reading of 1500 gives 50, 3500 gives
                // 100 and -20 gives 0.
                fanPercentage = (fanSpeedValue.SpeedType == FanSpeedTypePercent) ? fanSpeedValue.FanSpeed * 1f : (((fanSpeedValue.FanSpeed > info.MaxRPM) ? info.MaxRPM : ((fanSpeedValue.FanSpeed < 0) ? 0 : fanSpeedValue.FanSpeed)) * 100f / info.MaxRPM);
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
        }

        return fanPercentage;
    }

    /// <summary>
    /// Returns a value of compatible type to VT_UI8. Get the framebuffer of adapter. Unit: MB
    /// </summary>
    /// <param name="adapterIndex">The index of AMD adapters</param>
    /// <returns>The compatible value of specified adapter. Return null if the value is not supported.</returns>
    public ulong? GetFramebufferMB(int adapterIndex)
    {
        ulong? framebuffer = null;

        try
        {
            // The structure starts zeroed and is filled in by reference.
            var info = default(ADLMemoryInfo);

            AdlStatus status = AdlDelegator.ADL_Adapter_MemoryInfo_Get(adapterIndex, ref info);
            _log.Trace($"{nameof(AdlDelegator.ADL_Adapter_MemoryInfo_Get)} returns {status}");
            _log.Trace($"{nameof(info.MemorySize)}: {info.MemorySize}");
            _log.Trace($"{nameof(info.MemoryBandwidth)}: {info.MemoryBandwidth}");
            _log.Trace($"MemoryType: {info.MemoryType}");

            if (AdlDelegator.IsSucceeded(status))
            {
                // Bytes are divided by 1024 twice, with integer division. For example, 8589934592
                // bytes becomes 8192 MB.
                framebuffer = (ulong)info.MemorySize / 1024UL / 1024UL; // Convert bytes to MB
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
        }

        return framebuffer;
    }

    /// <summary>
    /// Returns a value of compatible type to ToGPUInfo_ActivityRecordType::Record.
    /// Get GPU activity. Unit: memory frequency, GPU frequency, voltage, clock counter, activity
    /// index, performance level index, bus speed index, bus lanes count, maximum bus lanes count.
    /// </summary>
    /// <param name="adapterIndex">The index of AMD adapters</param>
    /// <returns>The compatible value of specified adapter. Return null if the value is not supported.</returns>
    public ADLPMActivity? GetActivity(int adapterIndex)
    {
        ADLPMActivity? activity = null;

        try
        {
            var info = default(ADLPMActivity);

            AdlStatus status = AdlDelegator.ADL_Overdrive5_CurrentActivity_Get(adapterIndex, ref info);
            _log.Trace($"{nameof(AdlDelegator.ADL_Overdrive5_CurrentActivity_Get)} returns {status}");
            _log.Trace($"{nameof(info.Size)}: {info.Size}");
            _log.Trace($"{nameof(info.EngineClock)}: {info.EngineClock}");
            _log.Trace($"{nameof(info.MemoryClock)}: {info.MemoryClock}");
            _log.Trace($"{nameof(info.Vddc)}: {info.Vddc}");
            _log.Trace($"{nameof(info.ActivityPercent)}: {info.ActivityPercent}");
            _log.Trace($"{nameof(info.CurrentPerformanceLevel)}: {info.CurrentPerformanceLevel}");
            _log.Trace($"{nameof(info.CurrentBusSpeed)}: {info.CurrentBusSpeed}");
            _log.Trace($"{nameof(info.CurrentBusLanes)}: {info.CurrentBusLanes}");
            _log.Trace($"{nameof(info.MaximumBusLanes)}: {info.MaximumBusLanes}");
            _log.Trace($"{nameof(info.Reserved)}: {info.Reserved}");

            // Rejected as unsupported unless the call succeeded and ActivityPercent lies in
            // 0..100, so a reading of 101 returns null.
            if (AdlDelegator.IsSucceeded(status) && (info.ActivityPercent >= 0 && info.ActivityPercent <= 100))
            {
                activity = info;
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
        }

        return activity;
    }

    /// <summary>
    /// ADL_Adapter_AdapterInfo_Get wrapper
    /// Retrieves the adapter information from all adapters in the system.
    /// </summary>
    /// <returns>ADL adapter information array</returns>
    public ADLAdapterInfoArray? GetAdapterInfoArray(int numberOfAdapters)
    {
        ADLAdapterInfoArray info = default;
        nint buffer = nint.Zero;

        AdlStatus status = AdlStatus.Err;
        int bufferSize;

        try
        {
            // The unmanaged buffer is sized to the whole managed structure and primed with the
            // zeroed value before the native call fills it.
            bufferSize = Marshal.SizeOf(typeof(ADLAdapterInfoArray));
            buffer = Marshal.AllocCoTaskMem(bufferSize);
            Marshal.StructureToPtr(info, buffer, false);
            status = AdlDelegator.ADL_Adapter_AdapterInfo_Get(buffer, bufferSize);
            _log.Trace($"{nameof(AdlDelegator.ADL_Adapter_AdapterInfo_Get)} returns {status}, buffer size: {bufferSize}");

            // Copies the filled buffer back into a managed structure before the finally block
            // frees it.
            info = (ADLAdapterInfoArray?)Marshal.PtrToStructure(buffer, info.GetType())
                ?? throw new DtpException("buffer is marshalled into a null ADLAdapterInfoArray instance");

            // The loop bound comes from a fresh GetNumberOfAdapters call, which replaces the
            // argument value.
            numberOfAdapters = GetNumberOfAdapters();
            for (int i = 0; i < numberOfAdapters; i++)
            {
                _log.Trace($"Adapter info, index: {i}");
                _log.Trace($"AdapterIndex: {info.ADLAdapterInfo[i].AdapterIndex}, Udid: {info.ADLAdapterInfo[i].Udid}");
                _log.Trace($"BusNumber: {info.ADLAdapterInfo[i].BusNumber}, DriverNumber: {info.ADLAdapterInfo[i].DriverNumber}, FunctionNumber: {info.ADLAdapterInfo[i].FunctionNumber}, VendorID: {info.ADLAdapterInfo[i].VendorID}");
                _log.Trace($"AdapterName: {info.ADLAdapterInfo[i].AdapterName}, DisplayName: {info.ADLAdapterInfo[i].DisplayName}, Present: {info.ADLAdapterInfo[i].Present}, Exist: {info.ADLAdapterInfo[i].Exist}");
                _log.Trace($"DriverPath: {info.ADLAdapterInfo[i].DriverPath}");
                _log.Trace($"DriverPathExt: {info.ADLAdapterInfo[i].DriverPathExt}");
                _log.Trace($"PNPString: {info.ADLAdapterInfo[i].PnpString}");
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
        }
        finally
        {
            // The buffer is released on every path. It stays zero only if the allocation itself
            // did not happen.
            if (buffer != nint.Zero)
            {
                Marshal.FreeCoTaskMem(buffer);
            }
        }

        // The decision rests on status alone, so an exception raised after a successful call, for
        // example during the trace loop, still returns the info read so far.
        return AdlDelegator.IsSucceeded(status) ? info : null;
    }

    public ADLODParameters? GetParameters(int adapterIndex)
    {
        ADLODParameters? parameters = null;

        try
        {
            // The trace lines below print the raw values before they are scaled.
            var status = AdlDelegator.ADL_Overdrive5_ODParameters_Get(adapterIndex, out ADLODParameters adlODParameters);

            _log.Trace($"{nameof(adlODParameters.Size)}: {adlODParameters.Size}");
            _log.Trace($"{nameof(adlODParameters.NumberOfPerformanceLevels)}: {adlODParameters.NumberOfPerformanceLevels}");
            _log.Trace($"{nameof(adlODParameters.ActivityReportingSupported)}: {adlODParameters.ActivityReportingSupported}");
            _log.Trace($"{nameof(adlODParameters.DiscretePerformanceLevels)}: {adlODParameters.DiscretePerformanceLevels}");
            _log.Trace($"{nameof(adlODParameters.EngineClock.Max)}: {adlODParameters.EngineClock.Max} 10KHz");
            _log.Trace($"{nameof(adlODParameters.EngineClock.Min)}: {adlODParameters.EngineClock.Min} 10KHz");
            _log.Trace($"{nameof(adlODParameters.EngineClock.Step)}: {adlODParameters.EngineClock.Step} 10KHz");
            _log.Trace($"{nameof(adlODParameters.MemoryClock.Max)}: {adlODParameters.MemoryClock.Max} 10KHz");
            _log.Trace($"{nameof(adlODParameters.MemoryClock.Min)}: {adlODParameters.MemoryClock.Min} 10KHz");
            _log.Trace($"{nameof(adlODParameters.MemoryClock.Step)}: {adlODParameters.MemoryClock.Step} 10KHz");
            _log.Trace($"{nameof(adlODParameters.Vddc.Max)}: {adlODParameters.Vddc.Max} 10KHz");
            _log.Trace($"{nameof(adlODParameters.Vddc.Min)}: {adlODParameters.Vddc.Min} 10KHz");
            _log.Trace($"{nameof(adlODParameters.Vddc.Step)}: {adlODParameters.Vddc.Step} 10KHz");

            // Failure returns null here, so the following check is always true when reached.
            if (!AdlDelegator.IsSucceeded(status))
            {
                return null;
            }

            if (AdlDelegator.IsSucceeded(status))
            {
                // Every Max, Min and Step of the three ranges is multiplied by ten. For example,
                // an EngineClock.Max of 120000 becomes 1200000.
                adlODParameters.EngineClock.Max *= 10;
                adlODParameters.EngineClock.Min *= 10;
                adlODParameters.EngineClock.Step *= 10;

                adlODParameters.MemoryClock.Max *= 10;
                adlODParameters.MemoryClock.Min *= 10;
                adlODParameters.MemoryClock.Step *= 10;

                adlODParameters.Vddc.Max *= 10;
                adlODParameters.Vddc.Min *= 10;
                adlODParameters.Vddc.Step *= 10;

                parameters = adlODParameters;
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failure during the collection of Amd graphic performance data.")
                 .Trace("exception: " + ex.Message);
        }

        return parameters;
    }

    public void Dispose()
    {
        // Runs ReleaseAdl, which catches its own exceptions, so Dispose does not throw for ADL
        // failures.
        ReleaseAdl();
    }
}
