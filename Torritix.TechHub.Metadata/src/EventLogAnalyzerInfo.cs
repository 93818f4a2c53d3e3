/*
 * Exposes one identifier as const text and as an equal Guid parsed during type initialization.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class EventLogAnalyzerInfo {
	public const string Id = "{5612a54d-4e35-4699-a3d9-9b70854d0470}";
	public static readonly Guid Guid = new("{5612a54d-4e35-4699-a3d9-9b70854d0470}");
}
