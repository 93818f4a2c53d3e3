/*
 * Holds eight text fields describing a device and its driver as one value, compared by content.
 */
namespace Torritix.TechHub.Plugins
{
    public record struct DeviceProperties
    {
        public string DeviceDesc { get; set; }
        public string Service { get; set; }
        public string Driver { get; set; }
        public string FriendlyName { get; set; }
        /// <summary>
        /// Kept as text; nothing here parses it into a date.
        /// </summary>
        public string DriverDate { get; set; }
        public string DriverVersion { get; set; }
        public string DriverDesc { get; set; }
        public string DriverInfPath { get; set; }
    }
}
