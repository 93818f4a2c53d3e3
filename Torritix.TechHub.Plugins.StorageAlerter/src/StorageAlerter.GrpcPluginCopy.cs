using System.Linq;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Datatypes;
using Grpc.Core;
using Google.Protobuf;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using OperationDuration = Torritix.TechHub.Common.Utilities.BaseClasses.BaseAnalyticsMethodRegistration<Torritix.TechHub.Metadata.AlertDatatypeMetadata>.OperationDuration;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Storage alerter plugin to generate alerts from storage datatypes
    /// </summary>
    [DtpPlugin("{349842b8-0c8f-4bdd-aee7-5c4395a47786}", "Storage Alerter", Description = "Storage Alerter")]
    public partial class StorageAlerter : BaseAlerterPlugin
    {

    }
}
