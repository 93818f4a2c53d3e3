/*
 * One identifier, kept as a const string and as a Guid parsed once from matching text.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class Rj45ConnectivityAnalyzerInfo {
	public const string Id = "{e3dd3d46-1a92-4b0d-9fb7-e6995475f375}";
	public static readonly Guid Guid = new("{e3dd3d46-1a92-4b0d-9fb7-e6995475f375}");
}
