/*
 * Holds operating system details with a string instance id and collection time.
 */
namespace Torritix.TechHub.Plugins
{
    public class OperatingSystemInfoEx
    {
        public string InstanceId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public Torritix.TechHub.Datatypes.OperatingSystemInfo Info { get; set; }
    }
}
