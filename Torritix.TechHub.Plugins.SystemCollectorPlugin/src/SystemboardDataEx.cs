/*
 * Carries the system board details with their instance id and UTC collection time.
 */
using Torritix.TechHub.Datatypes;
using System;

namespace Torritix.TechHub.Plugins
{
    public class SystemboardDataEx
    {
        public string InstanceId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public SystemboardInfo Data { get; set; }
    }
}
