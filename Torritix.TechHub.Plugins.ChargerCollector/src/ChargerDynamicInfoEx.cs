/*
 * Pairs one dynamic charger snapshot with the instance id and UTC collection time the collector
 * reports.
 */
using System;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    public class ChargerDynamicInfoEx
    {
        public string InstanceId { get; set; }

        public DateTimeOffset CollectionTime { get; set; }

        public ChargerDynamicInfo Info { get; set; }
    }
}
