/*
 * Values 0 to 2 set or read progress codes, while 254 and 255 clear the whole BIOS log or all
 * progress codes.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    // Enum for QuerParam01 with QueryMode == EVTLogQueryMode.ProgressCode
    public enum BiosLogProgressCodeCommand
    {
        Set = 0,
        GetProgressCode = 1,
        GetCurrentProgressCode = 2,
        ClearAllBiosLog = 254,
        ClearAllProgressCode = 255
    }
}
