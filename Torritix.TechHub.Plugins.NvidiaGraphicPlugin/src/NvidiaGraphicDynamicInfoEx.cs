/*
 * Holds one GPU's dynamic readings together with the instance identifier and UTC time they were
 * collected.
 */
using Torritix.TechHub.Datatypes;
using System;

namespace Torritix.TechHub.Plugins
{
    public class NvidiaGraphicDynamicInfoEx
    {
        public string InstanceId { get; init; }
        public DateTimeOffset CollectionTime { get; init; }
        public NvidiaGraphicDynamicInfo DynamicInfo { get; init; }
    }
}
