namespace Torritix.TechHub.Commodity.BatteryInfo
{
    /// <summary>
    /// Battery Health Information Enum
    /// 
    /// Corresponds to ACPI _BIX
    /// </summary>
    public enum BatteryHealthInformation : byte
    {
        /// <summary>
        /// A new battery is required. This value is informational only.
        /// 
        /// The ACPI Spec says to use SMBIOSReplaceBatteryRequired(), but that instance method is not available.
        /// 
        /// </summary>
        ReplacementNeeded = 0,

        /// <summary>
        /// Battery wear is not to the point of requiring battery replacement.
        /// But, the battery is not new.
        /// </summary>
        Fair = 1,

        /// <summary>
        /// Reports that the battery has a little wear, using about 20% or less of its original design capacity
        /// </summary>
        Good = 2,

        /// <summary>
        /// Battery is like new. There is not measureable charge capacity wear.0
        /// </summary>
        Excellent = 3,
        /// <summary>
        /// No data available or information not reported
        /// </summary>
        UnknownOrBatteryNotPresent = 255
    }
}
