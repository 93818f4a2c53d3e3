/*
 * Holds one logical drive's dynamic data together with an instance id and a collection timestamp.
 */
using System;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    public class LogicalDriveDynamicEx
    {
        public string InstanceId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public LogicalDriveDynamicInfo Drive { get; set; }
    }
}
