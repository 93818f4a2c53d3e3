namespace Torritix.TechHub.Plugins;

using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Domain;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.ComponentModel;

/// <summary>
/// Registers the plugin under a fixed GUID, so changing the identifier string makes it a different
/// plugin.
/// </summary>
[DtpPlugin("{349842b8-0c8f-4bdd-aee7-5c4395a47786}", "Storage Alerter", Description = "Storage Alerter")]
public partial class StorageAlerter : BaseAlerterPlugin
{
}
