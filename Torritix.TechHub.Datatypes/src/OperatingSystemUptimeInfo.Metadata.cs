namespace Torritix.TechHub.Datatypes;

using System;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

/// <content>
/// Add metadata to the generated OperatingSystemUptimeInfo class. No id for this datatype is in the tree:
/// this one was made new for it. It is event based, as the event log collector announces each report.
/// </content>
public partial class OperatingSystemUptimeInfo : IMetadataProvider<CollectionDatatypeMetadata>
{
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{3b7e9c14-6a2d-4f58-8e0b-d91c47a265f3}"),
        "OperatingSystemUptimeInfo",
        CommonValues.Version1,
        CommodityType.Event,
        "OperatingSystemUptimeInfo.proto",
        DatatypeState.Enabled,
        CollectionTrigger.EventBased,
        Volatility.Volatile,
        TimeSpan.FromDays(1),
        TimeSpan.FromSeconds(15))
    {
        Description = "Operating System Uptime Info",
    };

    public CollectionDatatypeMetadata Metadata => _metadata;
}
