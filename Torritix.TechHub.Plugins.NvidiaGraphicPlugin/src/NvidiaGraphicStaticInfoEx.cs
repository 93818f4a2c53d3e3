/*
 * Holds one GPU's static description together with the instance identifier and UTC time it was
 * collected.
 */
using Torritix.TechHub.Datatypes;
using System;

namespace Torritix.TechHub.Plugins
{
    public class NvidiaGraphicStaticInfoEx
    {
        public string InstanceId { get; init; }
        public DateTimeOffset CollectionTime { get; init; }
        public NvidiaGraphicStaticInfo StaticInfo { get; init; }
    }
}
