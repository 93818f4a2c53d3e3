namespace Torritix.TechHub.Commodity.BatteryInfo
{
    /// <summary>
    /// Battery Health Permanent Failure Code
    /// 
    /// Corresponds to ACPI _BIX
    /// </summary>
    public enum PermanentFailureCode : byte
    {
        /// <summary>
        /// Byte-backed; Unknown takes 255, the highest byte value, so it stays clear of the real
        /// codes 0 to 6.
        /// </summary>
        NoFailure = 0,
        FuseBlown = 1,
        CellImbalance = 2,
        OverVoltage = 3,
        FETInoperative = 4,
        CommunicationError = 5,
        NonTorritixApprovedBattery = 6,
        Unknown = 255
    }
}
