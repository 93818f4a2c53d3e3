using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// StorageAlerter Plugin.
/// </summary>
[DtpPlugin("{349842b8-0c8f-4bdd-aee7-5c4395a47786}", "Storage Alerter", Description = "Storage Alerter")]
public partial class StorageAlerter
    : BaseAlerterPlugin
{
}
