namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// Zone command.
    /// </summary>
    public enum ZoneCommand
    {
        /// <summary>
        /// Stop
        /// </summary>
        Stop = 0,

        /// <summary>
        /// Start
        /// </summary>
        Start = 1,

        /// <summary>
        /// Clear
        /// </summary>
        Clear = 2,
    }
}
