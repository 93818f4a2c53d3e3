/*
 * Lists byte-sized fingerprint authentication outcomes, numbered implicitly 0, 1 and 2.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public enum TELEMETRY_FP_AUTH_RESULT : byte
    {
        TELEMETRY_FP_AUTH_RESULT_MATCHED,
        TELEMETRY_FP_AUTH_RESULT_NOT_MATCHED,
        TELEMETRY_FP_AUTH_RESULT_BAD_SCAN,

    }
}
