// Stand-in for the BIOS calling constants of the common platform interface (interface and
// sub-command codes, spec version, error code, battery mode bits) that the CommonPlatformServices
// plugin names and that no file of the tree gives values for. The real values are the BIOS
// firmware's and are not in the tree; these are plain distinct values (0 = success).
// Only the members that the plugin uses are here.
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public enum CommonPlatformBios { GeneralDataInterface = 1 }

    public enum CommonPlatformApiSpecVersion : uint { SpecVersion_2_3_0 = 1 }

    public enum CommonPlatformErrorCode : ushort { Success = 0 }

    public enum BatterySubCommands { BatteryCommand = 1, SuperCapacitorCommand = 2, ThirdPartyBatteryCommand = 3, ExpandedCommand = 4 }

    public enum ModeMask
    {
        InternalChargeController = 1,
        PrimaryBatterSupport = 2,
        ConditionFlag = 3,
        ChargeControllerEnabled = 4,
        PrimaryBattery = 5,
        AlarmMode = 6,
        ChargeMode = 7,
        CapacityMode = 8,
    }
}
