/*
 * Groups integrated-graphics readings by name prefix into config frequencies per slice, info
 * utilizations and voltage, and performance frequencies and residencies. Every getter is nullable,
 * and Refresh comes from IRefreshable. Only GetIGfxPerformanceFrequencyThrottleReasons returns
 * uint? rather than double?.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IIGpu: IRefreshable
    {
        double? GetIGfxConfigFrequencyGTSlice();
        double? GetIGfxConfigFrequencyGTUnSlice();

        double? GetIGfxInfoGfxEngineUtilization();
        double? GetIGfxInfoMediaEngineUtilization();
        double? GetIGfxInfoRenderEngineUtilization();
        double? GetIGfxInfoCurrentVoltage();

        double? GetIGfxPerformanceActualFrequency();
        double? GetIGfxPerformanceCurrentMaxFrequency();
        double? GetIGfxPerformanceCurrentMinFrequency();
        double? GetIGfxPerformanceEfficientFrequency();
        double? GetIGfxPerformanceMaxHwFrequency();
        double? GetIGfxPerformanceMinHwFrequency();
        uint? GetIGfxPerformanceFrequencyThrottleReasons();
        double? GetIGfxPerformanceGTEngineBusyResidency();
        double? GetIGfxPerformanceLimitEdpGTResidency();
        double? GetIGfxPerformanceLimitPowerGtResidency();
    }
}
