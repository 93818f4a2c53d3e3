/*
 * Holds one identifier as const text, plus the Guid parsed from equal text.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class PeripheralCollectorInfo {
	public const string Id = "{3e12aad1-e677-4706-bfe1-3a1b45bac2af}";
	public static readonly Guid Guid = new("{3e12aad1-e677-4706-bfe1-3a1b45bac2af}");
}
