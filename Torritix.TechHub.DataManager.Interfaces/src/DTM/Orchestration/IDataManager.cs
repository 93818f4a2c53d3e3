using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

namespace Torritix.DTM.Orchestration;

/// <inheritdoc cref="IDataManagement"/>
/// <inheritdoc cref="IRegistrationSupport"/>
/// <inheritdoc cref="IInitializationNotificationSupport"/>
/// <inheritdoc cref="IStreamingSupport"/>
public interface IDataManager : IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport, IDataManagement
{
    /// <summary>
    /// Create bundle transmission record.
    /// </summary>
    /// <param name="bundleTransmissionRecord">Bundle transmission record.</param>
    /// <param name="ct">Cancellation token.</param>
    Task CreateBundleTransmissionRecordAsync(BundleTransmissionRecord bundleTransmissionRecord, CancellationToken ct);

    /// <summary>
    /// Retrieves bundle transmission records.
    /// </summary>
    /// <param name="bundleType">Bundle Type.</param>
    /// <param name="bundleId">Bundle Id.</param>
    /// <param name="ct">Cancellation token.</param>
    Task<IEnumerable<BundleTransmissionRecord>> RetrieveBundleTransmissionRecordsAsync(BundleType bundleType, BundleId bundleId, CancellationToken ct);

    /// <summary>
    /// Retrieves bundle transmission records.
    /// </summary>
    /// <param name="timeRange">Time range.</param>
    /// <param name="ct">Cancellation token.</param>
    Task<IEnumerable<BundleTransmissionRecord>> RetrieveBundleTransmissionRecordsAsync(TimeRange timeRange, CancellationToken ct);

    /// <summary>
    /// Update bundle transmission record.
    /// </summary>
    /// <param name="updateBundleTransmissionRecord">Update bundle transmission record.</param>
    /// <param name="ct">Cancellation token.</param>
    Task UpdateBundleTransmissionRecordAsync(UpdateBundleTransmissionRecord updateBundleTransmissionRecord, CancellationToken ct);

    /// <summary>
    /// Delete bundle transmission record.
    /// </summary>
    /// <param name="transmissionId">Transmission Id.</param>
    /// <param name="ct">Cancellation token.</param>
    Task DeleteBundleTransmissionRecordAsync(TransmissionId transmissionId, CancellationToken ct);
}
