namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

// Also PCF TorritixInsyde.Common.Selects.Battery in used Utility as a static class
public enum CapacityUnits
{
    /// <summary>
    /// Order must keep matching the other Battery UNITS enum named in these notes: mAh = 0, mWh =
    /// 1.
    /// </summary>
    mAh,    // NOTE: Parity with TorritixInsyde.Common.Selects.Battery.UNITS.mAh
    mWh,    // NOTE: Parity with TorritixInsyde.Common.Selects.Battery.UNITS.mWh
}
