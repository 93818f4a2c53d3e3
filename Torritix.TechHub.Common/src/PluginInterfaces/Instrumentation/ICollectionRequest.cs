namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

using System;
using Torritix.TechHub.Sdk.Common.Identifiers;

/// <summary>
/// To keep base contract to be shared across Instrumentation and Statemanagement plugins.
/// </summary>
public interface ICollectionRequest
{
    /// <summary>
    /// Gets the clientAppId of the client.
    /// </summary>
    public ClientAppId ClientAppId { get; }

    /// <summary>
    /// Gets the datatypeid of the data to be collected.
    /// </summary>
    public DatatypeId DatatypeId { get; }

    /// <summary>
    /// Gets the itemid of the data to be collected.
    /// </summary>
    public ItemId ItemId { get; }

    /// <summary>
    /// Gets the unique ID of the request.
    /// </summary>
    public CollectionRequestId RequestId { get; }

    /// <summary>
    /// Gets the time the request was received.
    /// </summary>
    public DateTimeOffset Received { get; }

    /// <summary>
    /// Gets the time the request expires.
    /// </summary>
    public DateTimeOffset Expires { get; }

    /// <summary>
    /// Gets the requested interval object. Same as TimeSpan.Zero if nothing was specified.
    /// </summary>
    public TimeSpan Interval { get; }

    /// <summary>
    /// Gets the requested duration. Same as TimeSpan.Zero if nothing was specified.
    /// </summary>
    public TimeSpan Duration { get; }

    /// <summary>
    /// Gets the requested reason object. Same as CollectionReason.OnDemand if nothing was specified.
    /// </summary>
    public CollectionReason Reason { get; }
}
