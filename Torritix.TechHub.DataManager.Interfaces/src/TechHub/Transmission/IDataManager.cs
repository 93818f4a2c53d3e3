using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

namespace Torritix.TechHub.Transmission
{
    /// <summary>
    /// Transmission storage contract: the outgoing queue, notification states and subscribers. It
    /// shares the name IDataManager with the analytics, instrumentation and orchestration
    /// contracts, so the namespace is what tells them apart. Unlike the analytics and
    /// instrumentation contracts, it does not include datatype state or configuration profile
    /// persistence. Queue items are keyed by TransmissionId and read back as StoredQueueItem, with
    /// the action time passed to PersistQueueItemAsync or RequeueItemAsync. Two notification states
    /// are kept per ClientAppId and TransmissionId pair: the current state and the state already
    /// notified. Both getters return nullable values, so callers must handle a null state, fault
    /// reason or time.
    /// </summary>
    public interface IDataManager : IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport, IDataManagement
    {
        /// <summary>
        /// Persists a queue items to the database.
        /// </summary>
        /// <param name="actionTime">Time the action was taken on the item.</param>
        /// <param name="dataUnit">TransmissionDataUnit to be persisted.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Task.</returns>
        Task PersistQueueItemAsync(DateTimeOffset actionTime, TransmissionDataUnit dataUnit, CancellationToken ct);

        /// <summary>
        /// Removes a persistent QueueItem.
        /// </summary>
        /// <param name="id">Transmission Id of item to remove.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Task.</returns>
        Task RemoveQueueItemAsync(TransmissionId id, CancellationToken ct);

        /// <summary>
        /// Reads the persisted queue from the database retrieving all CommQueueItems.
        /// </summary>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>The list of persisted CommQueueItems retrieved from the database.</returns>
        Task<IEnumerable<StoredQueueItem>> ReadPersistedQueueAsync(CancellationToken ct);

        /// <summary>
        /// Stores the latest ClientCommQueue item notification state for a given TransmissionId and ClientAppId.
        /// </summary>
        /// <param name="clientAppId">ClientAppId to persist the transmission status of.</param>
        /// <param name="transmissionStatus">Transmission status to persist.</param>
        /// <param name="ct">CancellationToken.</param>
        Task PersistCurrentNotificationStateAsync(ClientAppId clientAppId, TransmissionStatus transmissionStatus, CancellationToken ct);

        /// <summary>
        /// Retrieve most recently stored Notification State of a TransactionId, ClientAppId pair.
        /// </summary>
        /// <param name="clientAppId">ClientAppId which the TransmissionState should be notified to.</param>
        /// <param name="transmissionId">TransmissionId to retrieve the state for.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Most recent TransmissionState for a given pair.</returns>
        Task<(TransmissionState? state, string? transmissionFaultReason, DateTimeOffset? lastUpdated)> GetCurrentNotificationStateAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct);

        /// <summary>
        /// Store Notified state for a TransmissionId and ClientAppId pair.
        /// </summary>
        /// <param name="clientAppId">ClientAppId which the TransmissionState was notified to.</param>
        /// <param name="transmissionStatus">The status of the notification.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Task.</returns>
        Task PersistNotifiedStateAsync(ClientAppId clientAppId, TransmissionStatus transmissionStatus, CancellationToken ct);

        /// <summary>
        /// Get Notified state for a TransmissionId and ClientAppId pair.
        /// </summary>
        /// <param name="clientAppId">ClientAppId which the TransmissionState was notified to.</param>
        /// <param name="transmissionId">The id of transmission to get state for.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Task.</returns>
        Task<TransmissionState?> GetNotifiedStateAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct);

        /// <summary>
        /// Persists a subscriber to a TransmissionStatus.
        /// </summary>
        /// <param name="clientAppId">ClientAppId which the TransmissionState should be notified to.</param>
        /// <param name="transmissionId">Transmission id subscription update is for.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Task.</returns>
        Task PersistSubscriberAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct);

        /// <summary>
        /// Gets all subscribers for given transmission ids.
        /// </summary>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Returns a  List of ClientAppId and TransmissionId pairs.</returns>
        Task<List<(ClientAppId clientAppId, TransmissionId transmissionId)>> GetSubscribersAsync(CancellationToken ct);

        /// <summary>
        /// Removes a subscriber from a transmissionId.
        /// </summary>
        /// <param name="clientAppId">ClientAppId which the TransmissionState should be notified to.</param>
        /// <param name="transmissionId">Transmission id subscription update is for.</param>
        /// <param name="ct">CancellationToken.</param>
        /// <returns>Task.</returns>
        Task RemoveSubscriberAsync(ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct);

        /// <summary>
        /// Requeues the given transmission data unit.
        /// </summary>
        /// <param name="newTime">The time to requeue the item at.</param>
        /// <param name="item">TransmissionDataUnit to be persisted.</param>
        /// <param name="ct">CancellationToken.</param>
        Task RequeueItemAsync(DateTimeOffset newTime, TransmissionDataUnit item, CancellationToken ct);
    }
}
