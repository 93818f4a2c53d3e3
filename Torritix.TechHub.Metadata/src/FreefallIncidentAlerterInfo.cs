/*
 * One identifier, available as a const string and as a Guid parsed from identical text.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class FreefallIncidentAlerterInfo {
	public const string Id = "{81f39170-3185-4eb7-8fe3-96d509620fca}";
	public static readonly Guid Guid = new("{81f39170-3185-4eb7-8fe3-96d509620fca}");
}
