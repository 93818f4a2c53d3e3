/*
 * Exposes per-core readings by delegating to two injected sources: throttling status and
 * utilization come from ICoreInfo, and frequency, scalability ratio, efficient frequency, current,
 * PS override and voltage come from ICorePerformance. Each getter returns the stored property as
 * is, null included, with no computation.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

public class Core : ICore
{
    private ICoreInfo CoreInfo { get; }
    private ICorePerformance CorePerformance { get; }

    /// <summary>
    /// Neither argument is checked for null, so a null source only shows up as a
    /// NullReferenceException when one of its getters is first called.
    /// </summary>
    public Core(ICoreInfo coreInfo, ICorePerformance corePerformance)
    {
        CoreInfo = coreInfo;
        CorePerformance = corePerformance;
    }

    public bool? GetThrottlingStatus()
    {
        return CoreInfo.ThrottlingStatus;
    }

    public uint? GetUtilization()
    {
        return CoreInfo.Utilization;
    }

    public uint? GetFrequency()
    {
        return CorePerformance.Frequency;
    }

    public double? GetCoreScalabilityRatio()
    {
        return CorePerformance.ScalabilityRatio;
    }

    public double? GetIAEfficienctFrequency()
    {
        return CorePerformance.IAEffecientFrequency;
    }

    public double? GetCurrent()
    {
        return CorePerformance.Current;
    }

    public double? GetPsOverride()
    {
        return CorePerformance.PsOverride;
    }

    public double? GetVoltage()
    {
        return CorePerformance.Voltage;
    }
}
