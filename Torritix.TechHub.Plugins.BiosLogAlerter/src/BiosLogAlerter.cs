/*
 * Raises alerts from BIOS log collection samples through two checks. One reports each updated LED
 * BIOS log entry stamped after a persisted last-check time, then moves that time forward. The
 * other counts power BIOS log events with thermal shutdown codes and raises one alert once the
 * count reaches a configured threshold. Both checks throw an insufficient-dependencies exception
 * when their sample list is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Plugins;

[DtpPlugin("{45aa5bca-99e7-4795-a56b-a30ef43ddf11}", "BIOS Log Alerter", "BIOS Log Alerter")]
public class BiosLogAlerter : BaseAlerterPlugin
{
    /// <summary>
    /// Key under which the last check time is kept between runs.
    /// </summary>
    private const string _regKeyName = "BiosLedBiosLogAlertLastCheckingTime";
    private readonly DateTimePersistentStore _dateTimePersistentStore;

    private const string Id = "{45aa5bca-99e7-4795-a56b-a30ef43ddf11}";

    private const string Name = "BIOS Log Alerter";

    private const string LogId = "BiosAlrt";

    private const string Description = "BIOS Log Alerter";

    [AlertMethod]
    private List<AlertDatatypeItem<BiosLedBiosLogAlert>> CheckLedBiosLogAlert(ItemId itemId,
        BiosLedBiosLogAlertParameters parameters, BiosLedBiosLogAlertDependencies dependencies, CancellationToken ct)
    {
        // A null sequence and an empty one are both treated as missing data.
        if (!(dependencies.BiosLedBiosLog?.Any() ?? false))
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.BiosLedBiosLog));
        }

        // The time read here was stored by the previous run of this check.
        var lastTime =  _dateTimePersistentStore.GetTimeInfo(_regKeyName);
        
        // An entry whose attribute timestamp is null is left out, because comparing against a null
        // nullable value yields false. Sample timestamps set the order, not entry timestamps.
        var list = dependencies.BiosLedBiosLog.Where(x => x.Flag == RetrievalOptions.Updated && x.Data != null &&  lastTime < x.Data.Attributes?.Timestamp?.ToDateTime())
            .OrderBy(x => x.Timestamp).Select(x => new AlertDatatypeItem<BiosLedBiosLogAlert>(new BiosLedBiosLogAlert()
            {
                BiosLedBiosLogPeriodicData = x.Data!
            }, x.ItemId, DateTimeOffset.UtcNow))
            .ToList();
        
        // The check time is saved after the list is built and even when it is empty. It is the
        // newest sample's collection time, so an entry stamped after that collection is reported
        // by the next run, which holds the sample that collects it.
        _dateTimePersistentStore.SetTimeInfo(_regKeyName, dependencies.BiosLedBiosLog.Max(x => x.Timestamp).UtcDateTime);
        
        return list;
    }

    public BiosLogAlerter(IAgent agent) : base(LogId)
    {
        // The store is built over the logger from the base class.
        _dateTimePersistentStore = new DateTimePersistentStore(_log,new PersistentStore(_log));
    }

    /// <summary>
    /// Only these three thermal codes count as forced shutdowns. Every other code returns false.
    /// </summary>
    private bool IsForcedShutDown(PowerEventCode code)
    {
        return code switch
        {
            PowerEventCode.ForceThermal => true,
            PowerEventCode.ThermalPoll => true,
            PowerEventCode.ThermalTrip => true,
            _ => false
        };
    }

    [AlertMethod]
    private List<AlertDatatypeItem<HighForcedShutDownAlert>> EvaluateHighForcedShutDownAlert(ItemId itemId,
        HighForcedShutDownAlertParameters parameters, HighForcedShutDownAlertDependencies dependencies, CancellationToken ct)
    {
        if (!(dependencies.BiosLog?.Any() ?? false))
        {
            throw new InsufficientAnalyticsDependenciesException("Lack of PowerBiosLog data");
        }
        
        // The query is deferred, so it is evaluated once for the count and again when the events
        // are copied into the alert.
        var eventList = dependencies.BiosLog.Where(b => IsForcedShutDown(b.Data.EventCode));

        // With a threshold of 3, two matching events return an empty list and three raise the
        // alert. A threshold of zero or below raises the alert even when no events match.
        if (eventList.Count() < parameters.ForcedShutDownThreshold)
            return new List<AlertDatatypeItem<HighForcedShutDownAlert>>();

        // A single alert carries every matching event and is attributed to the item of the first
        // sample.
        return new List<AlertDatatypeItem<HighForcedShutDownAlert>>()
        {
            new (new HighForcedShutDownAlert()
                {
                    ForceShutdownEvent =
                    {
                        eventList.Select(e=> e.Data)
                    },
                    AlertThresholdForcedShutdown = parameters.ForcedShutDownThreshold
                }, dependencies.BiosLog.First().ItemId,
                DateTimeOffset.UtcNow)
        };
    }

    /// <summary>
    /// These are the samples the LED log check reads.
    /// </summary>
    [AlertDependencies]
    private record BiosLedBiosLogAlertDependencies(IEnumerable<CollectionSample<BiosLedBiosLog>> BiosLedBiosLog);

    /// <summary>
    /// These are the power BIOS log samples the forced-shutdown check counts.
    /// </summary>
    [AlertDependencies]
    private record HighForcedShutDownAlertDependencies(IEnumerable<CollectionSample<PowerBiosLog>> BiosLog);
}
