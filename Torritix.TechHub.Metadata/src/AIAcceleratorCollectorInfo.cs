/*
 * The const Id and the Guid field carry the same identifier value.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class AIAcceleratorCollectorInfo {
	public const string Id = "{7f04b580-c0bf-4c08-af0a-50cf4859b729}";
	public static readonly Guid Guid = new("{7f04b580-c0bf-4c08-af0a-50cf4859b729}");
}
