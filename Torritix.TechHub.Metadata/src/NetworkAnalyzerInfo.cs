/*
 * The const Id and the readonly Guid describe the same identifier value.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class NetworkAnalyzerInfo {
	public const string Id = "{9e77c51e-f43a-4562-9511-4ab516e454f0}";
	public static readonly Guid Guid = new("{9e77c51e-f43a-4562-9511-4ab516e454f0}");
}
