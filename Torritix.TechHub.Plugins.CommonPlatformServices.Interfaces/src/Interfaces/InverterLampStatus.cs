/*
 * Each status is a distinct bit of one byte (1 through 128), so several can be combined with
 * bitwise OR and tested with masks.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    // Inverter Lamp Status is a flag
    public enum InverterLampStatus
    {
        ExitBacklightEnergySaving = 1,
        ExitBacklightAmbientLightSensor = 2,
        OnBacklightOnByKey = 4,
        StartFadeInBacklight = 8,
        OnConfigured = 16,
        PendingOff = 32,
        IntermediateStatus = 64,
        ForcedOffStatus = 128
    }
}
