using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Client;

/// <summary>
/// Represents a request for periodic data collection from the Instrumentation Library.
/// </summary>
public class PeriodicCollectionRequest : ICollectionRequest, IEquatable<PeriodicCollectionRequest> {
    /// <summary>
    /// All timing and identity properties read straight through to this data object.
    /// </summary>
    private readonly CollectionRequestData _request;

    /// <summary>
    /// The delegate is invoked on each CancelAsync call; it is never cleared after the first call.
    /// </summary>
    private CancelPeriodicCollectionRequest _cancel { get; init; }

    /// <inheritdoc />
    public DateTimeOffset Received => _request.Received;

    /// <inheritdoc />
    public DateTimeOffset Expires => _request.Expires;

    /// <inheritdoc />
    public ClientAppId ClientAppId => _request.ClientAppId;

    /// <inheritdoc />
    public DatatypeId DatatypeId => _request.DatatypeId;

    /// <inheritdoc />
    public ItemId ItemId => _request.ItemId;

    /// <inheritdoc />
    public CollectionRequestId RequestId => _request.RequestId;

    /// <inheritdoc />
    public TimeSpan Interval => _request.Interval;

    /// <inheritdoc />
    public TimeSpan Duration => _request.Duration;

    /// <inheritdoc />
    public CollectionReason Reason => _request.Reason;

    /// <summary>
    /// Checks whether the request has expired.
    /// </summary>
    /// <remarks>
    /// If the request has expired, then it should no longer be responded to.  Instead collectors should no longer collect the data.
    /// </remarks>
    /// <returns>Whether the request has expired.</returns>
    public bool IsExpired() => DateTimeOffset.UtcNow > Expires;

    /// <summary>
    /// Internal, so clients only receive requests built by the library; both arguments are required
    /// and throw ArgumentNullException when null.
    /// </summary>
    internal PeriodicCollectionRequest(CollectionRequestData request, CancelPeriodicCollectionRequest cancel) {
        ArgumentNullException.ThrowIfNull(request);
        ArgumentNullException.ThrowIfNull(cancel);

        _cancel = cancel;
        _request = request;
    }

    /// <summary>
    /// Used to indicate that the collection should no longer be performed.
    /// </summary>
    /// <returns>When it's complete.</returns>
    public async Task CancelAsync() => await _cancel();

    #region IEquatable<PeriodicCollectionRequest> Members

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj != null && GetType().Equals(obj.GetType()) && Equals(obj as PeriodicCollectionRequest);

    /// <inheritdoc />
    public bool Equals(PeriodicCollectionRequest? periodicCollectionRequest) => periodicCollectionRequest is not null && RequestId == periodicCollectionRequest.RequestId;

    /// <inheritdoc />
    public override int GetHashCode() => RequestId.GetHashCode();

    /// <inheritdoc />
    public static bool operator ==(PeriodicCollectionRequest? lhs, PeriodicCollectionRequest? rhs) {
        // Handles null on the left, including both null, so a null left side never calls Equals;
        // the rest of the check defers to the instance Equals.
        if (lhs is null) {
        return rhs is null;
    }
        return lhs.Equals(rhs);
    }

    /// <inheritdoc />
    public static bool operator !=(PeriodicCollectionRequest? lhs, PeriodicCollectionRequest? rhs) => !(lhs == rhs);
    #endregion // IEquatable<PeriodicCollectionRequest>
}
