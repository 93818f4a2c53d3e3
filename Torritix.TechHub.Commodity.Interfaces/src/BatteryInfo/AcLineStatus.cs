namespace Torritix.TechHub.Commodity.BatteryInfo
{
    /// <summary>
    /// Battery AC Line Status Enum
    /// 
    /// Corresponds to ACPI _BIF
    /// </summary>
    /// <remarks>
    /// Represents a corresponding set of constant values.
    /// To keep the focus on the use of the values and not the vlaues themselves, this enum derives from byte.
    /// </remarks>
    public enum AcLineStatus : byte
    {
        /// <summary>
        /// Device is not connected to an AC power supply
        /// </summary>
        Offline = 0,

        /// <summary>
        /// Device is connected to an AC power supply
        /// </summary>
        Online = 1,

        /// <summary>
        /// Device is connected to a backup power supply
        /// </summary>
        OnBackupPower = 2,

        /// <summary>
        /// No data available or status not reported
        /// </summary>
        Unknown = 255
    }
}
