namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// Values are fixed at construction. No check relates the minimum, current and maximum.
    /// </summary>
    public struct TemperatureInfo
    {
        public int CurrentTemp { get; }
        public int MinimumTemp { get; }
        public int MaximumTemp { get; }

        public TemperatureInfo(int currentTemp, int minTemp, int maxTemp)
        {
            CurrentTemp = currentTemp;
            MinimumTemp = minTemp;
            MaximumTemp = maxTemp;
        }

        /// <summary>
        /// For a reading that gives the current temperature alone; minimum and maximum stay 0.
        /// </summary>
        public TemperatureInfo(int currentTemp)
        {
            CurrentTemp = currentTemp;
        }
    }
}
