/*
 * Publishes one identifier; the Guid is parsed once from text matching Id.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class BiosEventCollectorInfo {
	public const string Id = "{4192874a-6bad-4c73-a6d0-8486a8333699}";
	public static readonly Guid Guid = new("{4192874a-6bad-4c73-a6d0-8486a8333699}");
}
