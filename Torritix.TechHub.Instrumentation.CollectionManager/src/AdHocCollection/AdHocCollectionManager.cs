/*
 * Routes an ad hoc datatype record from a client app to the started collector plugin that handles
 * that datatype. RecordAdHocCollectionDatatypeAsync first validates its arguments. It then asks
 * the restriction checker whether the datatype is allowed, locates the collector through
 * GetCollector, and forwards the record to it. Each refusal or failed lookup is logged as an error
 * before the exception is thrown.
 */
using Torritix.TechHub.Common.AdHocCollection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Instrumentation.AdHocCollection;

/// <inheritdoc/>
public class AdHocCollectionManager : IAdHocCollectionManager
{
    public const string LogId = "AdHocColMgr";

    private readonly IDtpLog _logger;
    private readonly IStartedPluginsHolder<ICollector> _pluginsHolder;
    private readonly IAdHocCollectionDatatypeRestrictionChecker _datatypeRestrictionChecker;

    public AdHocCollectionManager(
        IDtpLog logger,
        IStartedPluginsHolder<ICollector> pluginsHolder,
        IAdHocCollectionDatatypeRestrictionChecker datatypeRestrictionChecker)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _pluginsHolder = pluginsHolder ?? throw new ArgumentNullException(nameof(pluginsHolder));
        _datatypeRestrictionChecker = datatypeRestrictionChecker ?? throw new ArgumentNullException(nameof(datatypeRestrictionChecker));
    }

    public async Task RecordAdHocCollectionDatatypeAsync(
        ClientAppId clientAppId,
        AdHocCollectionDatatypeRecord record,
        CancellationToken cancellationToken = default)
    {
        // The token is checked here at entry and is then passed on to the collector.
        cancellationToken.ThrowIfCancellationRequested();

        ArgumentNullException.ThrowIfNull(clientAppId);
        // The null-conditional makes this one check cover both a null record and a record with a
        // null Datatype.
        ArgumentNullException.ThrowIfNull(record?.Datatype);

        var datatype = record.Datatype;

        _logger.Trace("Checking if ad hoc collection is allowed for the datatype.");

        // The allow check runs before the collector lookup, so a disallowed datatype throws
        // DatatypeAdHocRecordingRestrictionException even when no collector handles it.
        if (!_datatypeRestrictionChecker.IsAdHocCollectionAllowed(datatype.Metadata))
        {
            _logger.Error($"Client app {clientAppId} is trying to ad-hoc record {datatype.Metadata.Name} data type which has been disabled for ad-hoc collection.");

            throw new DatatypeAdHocRecordingRestrictionException(
                $"Ad-hoc collection is disabled for {datatype.Metadata.Name} datatype.");
        }

        _logger.Trace($"{clientAppId} ad hoc collection is allowed.");

        var collector = GetCollector(datatype.Metadata);

        _logger.Trace($"Collector found for {datatype.Metadata.Name} datatype.");

        await collector.RecordAdHocCollectionDatatypeAsync(
            clientAppId,
            record,
            cancellationToken)
            .ConfigureAwait(false);

        _logger.Debug($"Ad hoc collection for {datatype.Metadata.Name} data type has been recorded successfully.");
    }

    /// <summary>
    /// Gets the corresponding collector that processes collection data of the given datatype.
    /// </summary>
    /// <param name="metadata"> The collection datatype.</param>
    /// <returns>The collector. </returns>
    /// <exception cref="AdHocCollectionException"></exception>
    private IAdHocCollectionDatatypeCollector GetCollector(ICollectionDatatypeMetadata metadata)
    {
        // Picks the first started plugin whose reported metadata contains the datatype id, so
        // plugin order decides when several collectors report the same id. A null StartedPlugins
        // yields null and lands in the not-found branch below.
        var collector = _pluginsHolder.StartedPlugins
            ?.Cast<ICollector>()
            ?.FirstOrDefault(
                collector => collector.GetDatatypeMetadata()
                    .Any(dtm => dtm.DatatypeId == metadata.DatatypeId));

        if (collector is null)
        {
            var errMsg = $"There was no identified collector to handle the given {metadata.Name} datatype.";

            _logger.Error(errMsg);

            throw new AdHocCollectionException(errMsg);
        }

        // A collector that handles the datatype but lacks the ad hoc interface is a separate case
        // from having no collector, though both throw AdHocCollectionException.
        if (collector is not IAdHocCollectionDatatypeCollector result)
        {
            var errMsg = $"The collector plugin that handles the {metadata.Name} data type is not supporting ad-hoc collection data type recording.";

            _logger.Error(errMsg);

            throw new AdHocCollectionException(errMsg);
        }

        _logger.Trace($"Collector for {metadata.Name} data type identified.");

        return result;
    }
}
