/*
 * Declares one identifier twice: as const text and as the matching Guid.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class IntegratedGpuAnalyzerInfo {
	public const string Id = "{ea729277-4b34-4443-84f0-605f9824cb1f}";
	public static readonly Guid Guid = new("{ea729277-4b34-4443-84f0-605f9824cb1f}");
}
