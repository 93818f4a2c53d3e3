/*
 * Gives one identifier as a const string and a Guid built from that same text.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class IntegratedGpuCollectorInfo {
	public const string Id = "{b70bbd46-863a-4146-9a1c-5d2d7e661866}";
	public static readonly Guid Guid = new("{b70bbd46-863a-4146-9a1c-5d2d7e661866}");
}
