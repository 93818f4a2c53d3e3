namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

using System;
using Torritix.TechHub.Sdk.Common.Identifiers;

/// <summary>
/// A client's request to collect a datatype item, as it is kept and handed between the
/// instrumentation plugins.
/// </summary>
public class CollectionRequestData : ICollectionRequest
{
    /// <summary>
    /// A new request, with a new id, received now. Interval and duration are TimeSpan.Zero when not
    /// given; the reason is Scheduled for a request with an interval, else OnDemand.
    /// </summary>
    public CollectionRequestData(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
        TimeSpan interval = default, TimeSpan duration = default)
        : this(clientAppId, datatypeId, itemId, CollectionRequestId.New(), DateTimeOffset.Now, interval, duration,
            interval == default ? CollectionReason.OnDemand : CollectionReason.Scheduled)
    {
    }

    private CollectionRequestData(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CollectionRequestId requestId,
        DateTimeOffset received, TimeSpan interval, TimeSpan duration, CollectionReason reason)
    {
        ClientAppId = clientAppId;
        DatatypeId = datatypeId;
        ItemId = itemId;
        RequestId = requestId;
        Received = received;
        Interval = interval;
        Duration = duration;
        Reason = reason;
    }

    /// <summary>
    /// A request as it was received earlier, such as one read back from the data store.
    /// </summary>
    public static CollectionRequestData Create(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CollectionRequestId requestId,
        DateTimeOffset received, TimeSpan interval, TimeSpan duration, CollectionReason reason) =>
        new(clientAppId, datatypeId, itemId, requestId, received, interval, duration, reason);

    public ClientAppId ClientAppId { get; }

    public DatatypeId DatatypeId { get; }

    public ItemId ItemId { get; }

    public CollectionRequestId RequestId { get; }

    public DateTimeOffset Received { get; }

    /// <summary>
    /// Received plus Duration; a request of infinite duration never expires.
    /// </summary>
    public DateTimeOffset Expires =>
        Duration == System.Threading.Timeout.InfiniteTimeSpan || Duration >= DateTimeOffset.MaxValue - Received
            ? DateTimeOffset.MaxValue
            : Received + Duration;

    public TimeSpan Interval { get; }

    public TimeSpan Duration { get; }

    public CollectionReason Reason { get; }
}
