/*
 * The Id string and the Guid field hold the same identifier value.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class FreefallEventAlerterInfo {
	public const string Id = "{7cdb09fd-caf2-4024-879d-fe5a63d157cf}";
	public static readonly Guid Guid = new("{7cdb09fd-caf2-4024-879d-fe5a63d157cf}");
}
