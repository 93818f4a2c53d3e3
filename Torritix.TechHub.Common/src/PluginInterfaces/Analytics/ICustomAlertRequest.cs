namespace Torritix.TechHub.Common.PluginInterfaces.Analytics;

using System;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Metadata.Interfaces;

/// <summary>
/// Base interface for the app to create test alert requests.
/// </summary>
public interface ICustomAlertRequest
{
    /// <summary>
    /// Gets the clientappId of the client.
    /// </summary>
    public ClientAppId ClientAppId { get; }

    /// <summary>
    /// Gets the DatatypeId of the Alert.
    /// </summary>
    public DatatypeId DatatypeId { get; }

    /// <summary>
    /// Gets the item id of the alert.
    /// </summary>
    public ItemId ItemId { get; }

    /// <summary>
    /// Gets the unique ID of the request.
    /// </summary>
    public CustomAlertRequestId RequestId { get; }

    /// <summary>
    /// Gets the time the request was received from the central system.
    /// </summary>
    public DateTimeOffset Received { get; }

    /// <summary>
    /// Gets the time the value expires and will be discarded from the central system if we do not go online by then.
    /// </summary>
    public DateTimeOffset Expires { get; }

    /// <summary>
    /// Gets the durations of the requested alert analysis.
    /// </summary>
    public TimeSpan Duration { get; }

    /// <summary>
    /// Gets the Parameters of the alert when computing it.
    /// </summary>
    public IAlertParameters Parameters { get; }
}
