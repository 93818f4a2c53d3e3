/*
 * Carries one system information record with its instance id and UTC collection time.
 */
using Torritix.TechHub.Datatypes;
using System;

namespace Torritix.TechHub.Plugins
{
    public class SystemInformationEx
    {
        public string InstanceId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public SystemInformation Info { get; set; }
    }
}
