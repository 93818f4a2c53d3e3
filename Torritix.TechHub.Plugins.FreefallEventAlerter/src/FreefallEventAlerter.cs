/*
 * Turns freefall sensor readings with the Started status into one alert per distinct start
 * timestamp, optionally limited to one item. The alert method receives its readings through the
 * nested dependencies record and logs counts from the filtering pass.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

[DtpPlugin(Id, Name, Description)]
public class FreefallEventAlerter : BaseAlerterPlugin
{
    private const string Id = "{7cdb09fd-caf2-4024-879d-fe5a63d157cf}";
    private const string Name = "Freefall Event Alerter";
    private const string LogId = "FfEventAlerter";
    private const string Description = "Freefall Event Alerter Plugin";

    public FreefallEventAlerter(IAgent agent) : base(LogId)
    {
    }

    [AlertMethod]
    public List<AlertDatatypeItem<FreefallEventAlert>> CheckFreefallEventAlert(ItemId itemId,
        FreefallEventAlertParameters parameters,
        FreefallDependencies dependencies, CancellationToken ct)
    {
        // check for cancellation
        ct.ThrowIfCancellationRequested();
        
        // An empty sequence throws instead of returning no alerts, so missing data is reported
        // differently from no events.
        if (!dependencies.ReadingItems.Any())
        {
            throw new InsufficientAnalyticsDependenciesException("Lack of data");
        }

        var allItems = itemId == ItemId.All;
        var startedReadingCount = 0;
        var readingsCount = 0;
        // The counters change inside the lazy filter, so they only hold their totals after ToList
        // runs it; they count Started readings from every item, because the item check comes last.
        var startedReadings = dependencies.ReadingItems.Where(sample =>
        {
            readingsCount += 1;
            if (sample.Data.Status != FreefallSensorStatus.Started)
            {
                return false;
            }

            startedReadingCount += 1;
            return allItems || sample.ItemId == itemId;
        }).ToList();

        if (!startedReadings.Any())
        {
            return [];
        }

        // DistinctBy keeps the first reading for each timestamp: readings A@t1, B@t1, A@t2 give
        // two alerts, A@t1 and A@t2, so B's start is dropped.
        var actualFreefallEvents = startedReadings.DistinctBy(r => r.Data.Timestamp)
            .Select(sample => new AlertDatatypeItem<FreefallEventAlert>(
                new FreefallEventAlert
                {
                    Start = sample.Data.Timestamp
                }, sample.ItemId, DateTimeOffset.UtcNow)
            ).ToList();

        _log.Debug($"{readingsCount} sensor reading dependencies with {actualFreefallEvents.Count} distinct {nameof(FreefallSensorStatus.Started)} out of {startedReadingCount}");
        return actualFreefallEvents;
    }

    [AlertDependencies]
    public record FreefallDependencies(IEnumerable<CollectionSample<FreefallSensorReading>> ReadingItems);
}
