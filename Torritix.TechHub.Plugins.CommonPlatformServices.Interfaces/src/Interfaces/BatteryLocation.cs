namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

public enum BatteryLocation
{
    /// <summary>
    /// Zero is invalid, so an uninitialised value never maps to a real bay.
    /// </summary>
    InvalidLocation = 0x00,
    LeftBayBattery = 0x01,
    RightBayBattery = 0x02,
    PrimaryBattery = 0x03,          // Used in some AIOs
    SecondaryBattery = 0x04,        // Used in some AIOs
    // Note gaps between. Numbers 5 - 16 are known reserved for future dock public ID defs
    DockLeftBattery = 17,
    DockRightBattery = 18,
    DockPrimaryBattery = 19,
    DockSecondaryBattery = 20,
    UnknownLocation = 21
}
