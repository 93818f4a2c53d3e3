/*
 * Lists byte-sized fingerprint enrollment outcomes: success is 0 and failure is 1.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public enum TELEMETRY_FP_ENROLL_RESULT : byte
    {
        TELEMETRY_FP_ENROLL_RESULT_SUCCESS,
        TELEMETRY_FP_ENROLL_RESULT_FAILED,

    }
}
