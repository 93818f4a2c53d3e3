/*
 * Holds a single identifier solely as a compile-time constant string.
 */
namespace Torritix.TechHub.Metadata;

public static class DeviceQueryCollectorInfo
{
	public const string Id = "{87a2c44f-aee7-408a-897b-6367ab768122}";
}
