/*
 * Declares one identifier, stored as const text and as its parsed Guid.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class ControlVaultCollectorInfo {
	public const string Id = "{bf6607f2-8a8b-43a2-a7ef-2035fe51dc5b}";
	public static readonly Guid Guid = new("{bf6607f2-8a8b-43a2-a7ef-2035fe51dc5b}");
}
