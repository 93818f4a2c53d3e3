/*
 * Answers a collection request for all peripherals by fetching their records from a retriever and
 * wrapping each record's data and item ID in a collection item. The retriever is built only on the
 * first call. Requests for a specific item ID are rejected with an exception. Every item from one
 * call gets the same UTC timestamp.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

[DtpPlugin(Id, "PeripheralInfoCollector Plugin", "PeripheralInfo")]
public class PeripheralCollector : BaseCollectorPlugin
{
    private const string Id = "{3e12aad1-e677-4706-bfe1-3a1b45bac2af}";
    private const string Name = "PeripheralInfoCollector Plugin";
    private const string LogId = "PeriColl";
    private const string Version = "1.0.0.0";
    private const string Description = "PeripheralInfo";


    /// <summary>
    /// The retriever and its logger are built on first use of Value, not in the constructor.
    /// </summary>
    private Lazy<IPeripheralRetriever> _peripheralRetriever;
    internal const string ErrorMessage = "Failure during the collection of peripheral information.";

    public PeripheralCollector(IAgent agent)
        : base(LogId)
    {
        this._peripheralRetriever = new Lazy<IPeripheralRetriever>(() => new PeripheralRetriever(_log));
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<PeripheralInfo>> CollectionPeripheralInfo(
        ItemId itemId, CancellationToken ct)
    {
        // Only whole-set queries are served; a specific ID throws rather than filtering.
        if (itemId.IsSpecific)
        {
            throw new UnsupportedItemIdException($"{nameof(CollectionPeripheralInfo)} does not support" +
                                                 $" query by item ID: {itemId}");
        }

        var peripheralInfo = _peripheralRetriever.Value.GetAllPeripheralData();

        // A null result becomes an empty list, so callers never receive null.
        if (peripheralInfo == null)
        {
            return [];
        }

        // Taken once, before the projection, so each returned item shares one scan time.
        var scanTime = DateTimeOffset.UtcNow;

        return peripheralInfo?
            .Select(peripheralInfo => new CollectionDatatypeItem<PeripheralInfo>(peripheralInfo.Data,
                new ItemId($"{peripheralInfo.ItemId}"),
                scanTime))
            .ToList();
    }
}
