/*
 * BIOS log record kinds, numbered 1 to 4, with 0 reserved.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public enum BiosLogType
    {
        Reserved    = 0,
        Power       = 1,
        Progress    = 2,
        Thermal     = 3,
        BiosLed     = 4,
    }
}
