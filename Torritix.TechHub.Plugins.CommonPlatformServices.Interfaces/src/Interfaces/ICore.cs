/*
 * Holds per-core readings for the cores listed by ICpu.Cores. Every getter is nullable, so callers
 * must check each value before using it.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ICore
    {
        bool? GetThrottlingStatus();
        uint? GetUtilization();
        uint? GetFrequency();
        double? GetCoreScalabilityRatio();
        double? GetIAEfficienctFrequency();
        double? GetCurrent();
        double? GetPsOverride();
        double? GetVoltage();


    }
}
