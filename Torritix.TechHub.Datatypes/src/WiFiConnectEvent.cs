namespace Torritix.TechHub.Datatypes;

using System;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

/// <content>
/// Add metadata to the generated WiFiConnectEvent class.
/// </content>
public partial class WiFiConnectEvent
{
    /// <summary>
    /// Unlike the inventory types, this passes trigger, volatility and two time spans to the
    /// constructor by position: EventBased, Volatile, one day (86,400 s) and 15 seconds. Their order
    /// must match the constructor's parameter order.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new(
        new DatatypeId("{64997c4d-b4a6-419d-8238-04f4bac392d9}"),
        "WiFiConnectEvent",
        CommonValues.Version1,
        CommodityType.Event,
        "EventLog.proto",
        DatatypeState.Enabled,
        CollectionTrigger.EventBased,
        Volatility.Volatile,
        TimeSpan.FromDays(1),
        TimeSpan.FromSeconds(15))
    {
        Description = "WiFi Connect Event",
    };
}
