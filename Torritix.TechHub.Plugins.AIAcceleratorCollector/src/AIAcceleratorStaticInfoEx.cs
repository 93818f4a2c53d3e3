/*
 * Pairs one accelerator's collected data with the item id it is reported under and the time it was
 * collected.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;

namespace Torritix.TechHub.Plugins
{
	public class AIAcceleratorStaticInfoEx
	{
		public ItemId ItemId { get; init; }
		public DateTimeOffset CollectionTime { get; init; }
		public AIAcceleratorStaticInfo Data { get; init; }
	}
}
