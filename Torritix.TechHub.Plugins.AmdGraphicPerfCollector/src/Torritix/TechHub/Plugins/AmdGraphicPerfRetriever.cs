/*
 * Produces AMD GPU records for the plugin, one per active adapter. The constructor creates an
 * AdlWrapper and initializes LibManager, and Dispose releases the wrapper. GetDynamicInfo and
 * GetStaticInfo share one path. They return null when ADL is not initialized, an APU is reported,
 * or no adapters are counted. Otherwise they loop over adapter indexes, skip inactive ones, and
 * key each record by a PnP device id found through WMI. Dynamic readings come from ADL, with a
 * fallback to the LibManager GPU on the same bus when ADL reports no current activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AmdCommonLibrary;
using AmdDisplayLibrary;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins;

/// <summary>
///     Since we use AMD's APIs, we must dispose of this object, especially when we're done with it.
/// </summary>
public class AmdGraphicPerfRetriever : DebugExProperty, IAmdGraphicPerfRetriever, IDisposable
{
    private readonly AdlWrapper _adlWrapper;
    private readonly Torritix.TechHub.Sdk.Common.Utilities.Logging.IDtpLog _log;

    public AmdGraphicPerfRetriever(Torritix.TechHub.Sdk.Common.Utilities.Logging.IDtpLog log) : base(log)
    {
        _log = log;
        _adlWrapper = new AdlWrapper(_log);
        LibManager.Initialize(log, true);
    }

    #region Dispose

    /// <summary>
    ///     Dispose of all globally allocated objects related to this object, especially AMD API objects.
    /// </summary>
    public void Dispose()
    {
        _adlWrapper?.Dispose();
    }

    #endregion

    #region plugin methods

    public List<AmdGraphicDynamicInfoEx> GetDynamicInfo()
    {
        // The cast truncates before multiplying, so 1750.6 MHz becomes 1750 and then 1750000 kHz;
        // null stays null.
        static uint? MegaToKiloConverter(decimal? value) => value is null ? null : ((uint)value.Value) * 1000;

        // Callers get null here, not an empty list, and the same happens when the adapter count is
        // zero or negative.
        if (!_adlWrapper.IsInitialized || _adlWrapper.IsApu())
        {
            return null;
        }

        var adapterCount = _adlWrapper.GetNumberOfAdapters();
        if (adapterCount <= 0)
        {
            return null;
        }

        // May be null, or shorter than adapterCount. isAdapterInfoArrayPresent guards every index
        // into it.
        var adapterInfos = _adlWrapper.GetAdapterInfoArray(adapterCount);

        // The count is only a capacity hint, because inactive adapters are skipped and the list
        // can end up shorter.
        List<AmdGraphicDynamicInfoEx> graphics = new(adapterCount);
        var commonLibGpus = LibManager.GpuInfo;

        for (var adapterIndex = 0; adapterIndex < adapterCount; adapterIndex++)
        {
            if (!_adlWrapper.IsAdapterActive(adapterIndex))
            {
                _log.Trace($"Skipping adapter {adapterIndex} since it's inactive");
                continue;
            }

            // When this is false, Name is null and the instance id falls back to "GPU" plus the
            // index, for example GPU2.
            var isAdapterInfoArrayPresent = adapterInfos is not null && adapterIndex < adapterInfos.Value.ADLAdapterInfo.Length;
            var odParameters = _adlWrapper.GetParameters(adapterIndex);
            var currentActivity = _adlWrapper.GetActivity(adapterIndex);

            // The matching GPU from AmdCommonLib, used when ADL returns no activity for the adapter
            var desktopGpu = commonLibGpus.Where(x => isAdapterInfoArrayPresent && x.BusNumber == adapterInfos.Value.ADLAdapterInfo[adapterIndex].BusNumber).FirstOrDefault();

            // ADL values are used when ADL returns activity or when no bus-matched GPU exists. The
            // fallback applies only when the activity is null and a match is found. The ADL branch
            // can therefore yield null usage and current clocks. Usage outside 0 to 100, such as
            // 120, becomes null.
            graphics.Add(new AmdGraphicDynamicInfoEx
            {
                InstanceId = $"DiscreteGraphics_{GetAMDPnPDeviceIdOrDefault(isAdapterInfoArrayPresent ? adapterInfos.Value.ADLAdapterInfo[adapterIndex].AdapterName : null, $"GPU{adapterIndex}")}",
                CollectionTime = DateTimeOffset.UtcNow,
                DynamicInfo = currentActivity is not null || desktopGpu is null
                    ?
                    // THE NORMAL ADL FLOW
                    new AmdGraphicDynamicInfo
                    {
                        Name = isAdapterInfoArrayPresent ? adapterInfos.Value.ADLAdapterInfo[adapterIndex].AdapterName : null,
                        Index = (uint)adapterIndex,
                        Temperature = _adlWrapper.GetTemperature(adapterIndex),
                        FanPercentage = _adlWrapper.GetFanPercentage(adapterIndex),
                        Usage = currentActivity is null
                            ? null
                            : (((currentActivity.Value.ActivityPercent < 0) || (currentActivity.Value.ActivityPercent > 100)) ? null : (uint?)currentActivity.Value.ActivityPercent),
                        BaseGpuFrequencyInKhz = odParameters is null ? null : (uint?)odParameters.Value.EngineClock.Min,
                        CurrentGpuFrequencyInKhz = currentActivity is null ? null : (uint?)currentActivity.Value.EngineClock,
                        BaseMemoryFrequencyInKhz = odParameters is null ? null : (uint?)odParameters.Value.MemoryClock.Min,
                        CurrentMemoryFrequencyInKhz = currentActivity is null ? null : (uint?)currentActivity.Value.MemoryClock,
                        GpuPowerInWatts = _adlWrapper.GetGpuPowerUsage(adapterIndex)
                    }
                    :
                    // THE AmdCommonLibrary FALLBACK FLOW
                    new AmdGraphicDynamicInfo
                    {
                        Name = desktopGpu.Name,
                        Index = (uint)adapterIndex,
                        Temperature = desktopGpu.Temperature,
                        FanPercentage = desktopGpu.FanSpeedPercent,
                        Usage = (uint?)desktopGpu.Utilization,
                        BaseGpuFrequencyInKhz = MegaToKiloConverter(desktopGpu.MinFrequency),
                        CurrentGpuFrequencyInKhz = MegaToKiloConverter(desktopGpu.Frequency),
                        BaseMemoryFrequencyInKhz = MegaToKiloConverter(desktopGpu.MinMemoryFrequency),
                        CurrentMemoryFrequencyInKhz = MegaToKiloConverter(desktopGpu.MemoryFrequency),
                        GpuPowerInWatts = desktopGpu.Power
                    }
            });
        }

        return graphics;
    }

    /// <summary>
    /// The driver version is read once and shared by every record. Description prefers DisplayName
    /// and falls back to PnpString, and VendorId is 0 when adapter info is missing.
    /// </summary>
    public List<AmdGraphicStaticInfoEx> GetStaticInfo()
    {
        if (!_adlWrapper.IsInitialized || _adlWrapper.IsApu())
        {
            return null;
        }

        var adapterCount = _adlWrapper.GetNumberOfAdapters();
        if (adapterCount <= 0)
        {
            return null;
        }

        var adapterInfos = _adlWrapper.GetAdapterInfoArray(adapterCount);
        var driverVersion = _adlWrapper.GetDriverVersion();

        List<AmdGraphicStaticInfoEx> graphics = new(adapterCount);

        for (var adapterIndex = 0; adapterIndex < adapterCount; adapterIndex++)
        {
            if (!_adlWrapper.IsAdapterActive(adapterIndex))
            {
                _log.Trace($"Skipping adapter {adapterIndex} since it's inactive");
                continue;
            }

            var isAdapterInfoArrayPresent = adapterInfos is not null && adapterIndex < adapterInfos.Value.ADLAdapterInfo.Length;

            graphics.Add(new AmdGraphicStaticInfoEx
            {
                InstanceId = $"DiscreteGraphics_{GetAMDPnPDeviceIdOrDefault(isAdapterInfoArrayPresent ? adapterInfos.Value.ADLAdapterInfo[adapterIndex].AdapterName : null, $"GPU{adapterIndex}")}",
                CollectionTime = DateTimeOffset.UtcNow,
                StaticInfo = new AmdGraphicStaticInfo
                {
                    Name = isAdapterInfoArrayPresent ? adapterInfos.Value.ADLAdapterInfo[adapterIndex].AdapterName : null,
                    Index = (uint)adapterIndex,
                    DriverVersion = driverVersion,
                    Description = isAdapterInfoArrayPresent ? adapterInfos.Value.ADLAdapterInfo[adapterIndex].DisplayName ?? adapterInfos.Value.ADLAdapterInfo[adapterIndex].PnpString : null,
                    BiosVersion = _adlWrapper.GetBiosVersion(adapterIndex),
                    FrameBufferMB = _adlWrapper.GetFramebufferMB(adapterIndex),
                    VendorId = (uint)(isAdapterInfoArrayPresent ? adapterInfos.Value.ADLAdapterInfo[adapterIndex].VendorID : 0)
                }
            });
        }

        return graphics;
    }

    /// <summary>
    /// Looks up the PNPDeviceID of the first AMD PnP entity in the given device class whose Name
    /// contains the product name. An empty name, no match, or any exception yields defaultDeviceId.
    /// </summary>
    private string GetAMDPnPDeviceIdOrDefault(string productName, string defaultDeviceId)
    {
        if (string.IsNullOrEmpty(productName))
        {
            return defaultDeviceId;
        }

        var classGuid = "{4d36e968-e325-11ce-bfc1-08002be10318}";
        // Backslashes and single quotes are escaped so the name stays inside the quoted WQL
        // literal; a name like Bob's becomes Bob\'s.
        var escapedProductName = productName.Replace("\\", "\\\\").Replace("'", "\\'");
        var condition = $"Win32_PnPEntity WHERE ClassGuid = '{classGuid}' AND Manufacturer Like '%%Advanced Micro Devices%%' AND Name Like '%%{escapedProductName}%%'";
        try
        {
            using DisposableEnumerable<IManagementObjectHelper> queryResults = new SmarterWmiHelper2(condition).Get();

            // Each null-conditional step, including a missing property, falls through to
            // defaultDeviceId.
            return queryResults?.ToList()?.FirstOrDefault()?.GetValueOrDefault<string>("PNPDeviceID", null) ?? defaultDeviceId;
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, so record building continues with the fallback id.
            _log.Error(ex, "An exception occurred while accessing PNPDeviceID, return defaultDeviceId instead.");
            return defaultDeviceId;
        }
    }

    #endregion
}
