using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Retrieves integrated GPU data using IPF.
/// This class provides integrated GPU attributes through the <see cref="IIGpu"/> instance exposed by the Common Platform Services.
/// </summary>
public class IntegratedGpuDataRetriever : IIntegratedGpuDataRetriever
{
    private readonly IDtpLog? _log;
    private readonly ICommonPlatformServices _cps;
    private readonly IIGpu? _ipfGpuInstance;
    private Lazy<bool> _isIpfSupported;

    /// <summary>
    /// Initializes a new instance of the <see cref="IntegratedGpuDataRetriever"/> class.
    /// </summary>
    /// <param name="log">The logger instance for logging operations.</param>
    /// <param name="cps">The thin layer Common Platform Service plugin instance.</param>
    public IntegratedGpuDataRetriever(IDtpLog? log, ICommonPlatformServices cps)
    {
        _log = log;
        _cps = cps;
        // The instance is read once here and kept for the retriever's lifetime. A null value is
        // tolerated at this point and reported later by IsAvailable.
        _ipfGpuInstance = _cps.IpfIGpuInstance;
        // The support query is deferred until IsAvailable first needs it, and its result is cached
        // from then on.
        _isIpfSupported = new Lazy<bool>(() => _cps.IsSupported(SupportedDataRetrievalInterface.Ipf));
    }

    /// <summary>
    /// Gets the integrated GPU data.
    /// This method is used to get the integrated GPU data and get the individual attributes.
    /// </summary>
    /// <returns>The integrated GPU telemetry data.</returns>
    public IntegratedGpuData GetIntegratedGpuData()
    {
        // Gets the latest telemetry information.
        _ipfGpuInstance!.Refresh();
        // Refresh runs once before any getter, so all values below come from the same snapshot.
        // The initializer order (Config, Info, Performance) fixes the order of the getter calls.
        // Callers must check IsAvailable first, because a null instance makes Refresh throw.
        return new IntegratedGpuData
        {
            Config = GetIGfxConfig(),
            Info = GetIGfxInfo(),
            Performance = GetIGfxPerformance(),
        };

        IGfxInfo GetIGfxInfo() => new()
        {
            GfxEngineUtilization = _ipfGpuInstance.GetIGfxInfoGfxEngineUtilization(),
            MediaEngineUtilization = _ipfGpuInstance.GetIGfxInfoMediaEngineUtilization(),
            RenderEngineUtilization = _ipfGpuInstance.GetIGfxInfoRenderEngineUtilization(),
            CurrentVoltage = _ipfGpuInstance.GetIGfxInfoCurrentVoltage(),
        };

        IGfxConfig GetIGfxConfig() => new()
        {
            FrequencyGtSliceConfig = _ipfGpuInstance.GetIGfxConfigFrequencyGTSlice(),
            FrequencyGtUnSliceConfig = _ipfGpuInstance.GetIGfxConfigFrequencyGTUnSlice(),
        };

        IGfxPerformance GetIGfxPerformance() => new()
        {
            Frequency = new IGfxFrequency
            {
                ActualFrequency = _ipfGpuInstance.GetIGfxPerformanceActualFrequency(),
                CurrentMaxFrequency = _ipfGpuInstance.GetIGfxPerformanceCurrentMaxFrequency(),
                CurrentMinFrequency = _ipfGpuInstance.GetIGfxPerformanceCurrentMinFrequency(),
                EfficientFrequency = _ipfGpuInstance.GetIGfxPerformanceEfficientFrequency(),
                MaxHwFrequency = _ipfGpuInstance.GetIGfxPerformanceMaxHwFrequency(),
                MinHwFrequency = _ipfGpuInstance.GetIGfxPerformanceMinHwFrequency(),
                FrequencyThrottleReasons = _ipfGpuInstance.GetIGfxPerformanceFrequencyThrottleReasons(),
            },
            Residency = new IGfxResidency
            {
                GtEngineBusyResidency = _ipfGpuInstance.GetIGfxPerformanceGTEngineBusyResidency(),
                LimitEdpGtResidency = _ipfGpuInstance.GetIGfxPerformanceLimitEdpGTResidency(),
                LimitPowerGtResidency = _ipfGpuInstance.GetIGfxPerformanceLimitPowerGtResidency(),
            },
        };
    }

    /// <summary>
    /// Checks if the Ipf is supported and _ipfGpuInstance is not null.
    /// This method is used to check if the IntegratedGpuData is available on the current system or not.
    /// The IntegratedGpuData will ONLY be available on the systems that has the IPF provider.
    /// </summary>
    /// <returns>True or false.</returns>
    public bool IsAvailable()
    {
        // Support is checked before the instance, so an unsupported platform logs that reason even
        // when the instance is also null.
        if (!_isIpfSupported.Value)
        {
            _log?.Debug("IPF client is not available. Either because of IPF is not supported or IPF provider did not meet minimum requirement.");
            return false;
        }

        // A platform can report IGpu as supported and still expose no instance. Both conditions
        // must hold for GetIntegratedGpuData to be callable.
        if (_ipfGpuInstance is null)
        {
            _log?.Debug("IGpu instance is not available.");
            return false;
        }

        return true;
    }
}
