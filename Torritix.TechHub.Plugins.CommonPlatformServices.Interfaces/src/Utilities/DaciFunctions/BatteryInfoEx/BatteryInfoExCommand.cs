namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.BatteryInfoEx
{
    /// <summary>
    /// Defines a battery information ex command.
    /// </summary>
    public enum BatteryInfoExCommand : byte
    {
        /// <summary>
        /// Battery property.
        /// </summary>
        BatteryProperty = 0x03,
    }
}
