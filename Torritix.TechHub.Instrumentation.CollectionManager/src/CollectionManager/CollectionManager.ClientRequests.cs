using Torritix.TechHub.Common.AdHocCollection;
using Torritix.TechHub.Sdk.Exceptions.DataManager;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

/// <summary>
/// The <see cref="ICollectionManager"/> members that the client request handler calls: the removal of one
/// client request, the client's datatype state changes, the event based datatype requests and the ad hoc
/// records, each handed to the part of the collection manager that keeps them.
/// </summary>
public sealed partial class CollectionManager
{
    /// <inheritdoc/>
    public async Task CancelClientRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken)
    {
        await _notificationSupport.WaitForStartAsync(cancellationToken);

        // As in CancelAllClientRequestsAsync: the stored request goes first, then the scheduler's.
        try
        {
            await _instrumentationDm.RemoveCollectionRequestsAsync(datatypeId, clientAppId, itemId, cancellationToken);
        }
        catch (NoRecordsDeletedException)
        {
            _log.Warning(datatypeId, $"No client request {(itemId.IsSpecific ? $"for item \"{itemId}\"" : "")} by client {clientAppId} was found in the database");
        }

        await _scheduler.RemoveRequestsAsync(clientAppId, datatypeId, itemId, cancellationToken);
    }

    /// <inheritdoc/>
    public Task SetDatatypeStateAsync(DatatypeId datatypeId, DatatypeState state, CancellationToken cancellationToken)
        => SetDatatypeStateAsync(datatypeId, state, UserRole.NonAdmin, cancellationToken);

    /// <inheritdoc/>
    public async Task<DatatypeStateChangeRequestId> EnableEventBasedDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, TimeSpan duration, CancellationToken cancellationToken)
    {
        await _notificationSupport.WaitForStartAsync(cancellationToken);
        return await _eventBasedDatatypeStateManager.EnableAsync(datatypeId, duration, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task UndoDatatypeStateRequestAsync(ClientAppId clientAppId, DatatypeStateChangeRequestId datatypeStateChangeRequestId, CancellationToken cancellationToken)
    {
        await _notificationSupport.WaitForStartAsync(cancellationToken);
        await _eventBasedDatatypeStateManager.UndoStateChangeAsync(datatypeStateChangeRequestId, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task RecordAdHocCollectionDatatypeAsync(ClientAppId clientAppId, AdHocCollectionDatatypeRecord record, CancellationToken cancellationToken = default)
    {
        await _notificationSupport.WaitForStartAsync(cancellationToken);
        await _adHocCollectionManager.RecordAdHocCollectionDatatypeAsync(clientAppId, record, cancellationToken);
    }
}
