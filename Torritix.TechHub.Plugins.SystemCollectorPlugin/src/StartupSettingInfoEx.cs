/*
 * Pairs one startup command entry with its item id and the time it was collected.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;

namespace Torritix.TechHub.Plugins
{
    public class StartupSettingInfoEx
    {
        public ItemId ItemId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public Datatypes.StartupSettingInfo Data { get; set; }
    }
}
