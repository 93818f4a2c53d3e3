/*
 * Pairs a static drive record with its instance id, later made an ItemId, and its collection time.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using Torritix.TechHub.Datatypes;

    public class LogicalDriveStaticEx
    {
        public string InstanceId { get; set; }

        public DateTimeOffset CollectionTime { get; set; }

        public LogicalDriveStaticInfo Drive { get; set; }
    }
}
