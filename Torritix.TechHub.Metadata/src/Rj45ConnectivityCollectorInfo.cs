/*
 * Exposes the same identifier both as a compile-time string and as a parsed Guid.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class Rj45ConnectivityCollectorInfo {
	public const string Id = "{e29e3831-1c16-4a56-a31a-150b9424f6e9}";
	public static readonly Guid Guid = new("{e29e3831-1c16-4a56-a31a-150b9424f6e9}");
}
