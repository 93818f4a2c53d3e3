/*
 * Groups package C-state readings by name prefix into block categories, blocked and plain
 * residencies, device block causes, LLC flushed residency, LTR values and wake causes. Every
 * getter returns double?, so any value may be null, and Refresh comes from IRefreshable.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ISocStates: IRefreshable
    {
        double? GetPackageCstateBlockCategoryHysteresis();
        double? GetPackageCstateBlockCategoryIpBusy();
        double? GetPackageCstateBlockCategoryLatency();
        double? GetPackageCstateBlockCategoryTimer();
        double? GetPackageCstateBlockedPc10Residency();
        double? GetPackageCstateBlockedPc6Residency();
        double? GetPackageCstateBlockedPc8Residency();
        /// <summary>
        /// Plain residencies cover C2, C3, C6, C8 and C10, while the blocked variants cover only
        /// PC6, PC8 and PC10.
        /// </summary>
        double? GetPackageCstateC10Residency();
        double? GetPackageCstateC2Residency();
        double? GetPackageCstateC3Residency();
        double? GetPackageCstateC6Residency();
        double? GetPackageCstateC8Residency();
        double? GetPackageCstateDeviceBlockCauseCore();
        double? GetPackageCstateDeviceBlockCauseMemory();
        double? GetPackageCstateDeviceBlockCausePch();
        double? GetPackageCstateDeviceBlockCausePeg();
        double? GetPackageCstateDeviceBlockCausePunit();
        double? GetPackageCstateDeviceBlockCauseUnknown();
        double? GetPackageCstateLlcFlushedResidency();
        double? GetPackageCstateLtrValuesDisplay();
        double? GetPackageCstateLtrValuesPch();
        double? GetPackageCstateLtrValuesPcie();
        double? GetPackageCstateWakeCore();
        double? GetPackageCstateWakeDfx();
        double? GetPackageCstateWakeDisplay();
        double? GetPackageCstateWakeIop();
        double? GetPackageCstateWakeNonsnoop();
        double? GetPackageCstateWakePegDmi();
        double? GetPackageCstateWakeRing();
        double? GetPackageCstateWakeRingCf();
        double? GetPackageCstateWakeTimer();
    }
}
