/*
 * Holds one identifier as a const string and as an equal parsed Guid.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class AIAcceleratorAnalyzerInfo {
	public const string Id = "{2c872d12-99b2-4cca-bbb7-567d98397ebb}";
	public static readonly Guid Guid = new("{2c872d12-99b2-4cca-bbb7-567d98397ebb}");
}
