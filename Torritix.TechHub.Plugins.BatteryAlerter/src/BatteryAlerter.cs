/*
 * Raises battery alerts from collected battery samples. Six [AlertMethod] methods each take an
 * item id, a parameters object, a dependencies record of static and/or dynamic battery sample
 * collections and a cancellation token, and return a list of alert items stamped with the current
 * UTC time; empty dependency data throws InsufficientAnalyticsDependenciesException. Four of them
 * split samples with GroupSamplesByItemId and compare values within each key's group, by timestamp
 * or by capacity. The permanent and soft failure evaluators instead scan dynamic samples for a
 * manufacturer access code pattern. They share a date-time persistent store, keyed per alert type,
 * that skips further runs on the same local day once alerts were produced.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Battery Alerter.
/// </summary>
[DtpPlugin(Id, Name, Description)]
public class BatteryAlerter : BaseAlerterPlugin
{
    /// <summary>
    /// Battery Alerter ID.
    /// </summary>
    private const string Id = "{794b8d5d-7e06-4123-8b92-15eef48dc7e2}";

    /// <summary>
    /// Alerter display name.
    /// </summary>
    private const string Name = "Battery Alerter";

    /// <summary>
    /// Log Identifier.
    /// </summary>
    private const string LogId = "BattAlrt";

    /// <summary>
    /// The description of the Battery Alerter.
    /// </summary>
    private const string Description = Name;

    /// <summary>
    /// Date time persistent store.
    /// </summary>
    private readonly DateTimePersistentStore _dateTimePersistentStore;

    /// <summary>
    /// Initializes a new instance of the <see cref="BatteryAlerter"/> class.
    /// </summary>
    /// <param name="agent">TechHub agent.</param>
    public BatteryAlerter(IAgent agent)
        : base(LogId)
    {
        // The two failure evaluators share this store and lock on it; it is built on a
        // PersistentStore that logs through the base class's _log.
        _dateTimePersistentStore = new DateTimePersistentStore(_log, new PersistentStore(_log));
    }

    /// <summary>
    /// Get registry key name.
    /// </summary>
    /// <param name="datatype">datatype</param>
    /// <returns>key name string.</returns>
    private string GetRegKeyName(Type datatype)
    {
        // Each alert type gets its own stored time, e.g. typeof(BatterySoftFailureAlert) gives
        // "BatterySoftFailureAlertLastCheckingTime", so the two throttled alerts never block each
        // other.
        return datatype.Name + "LastCheckingTime";
    }

    /// <summary>
    /// Check if there is a generated alert today
    /// </summary>
    /// <param name="datatype">Alert datatype</param>
    /// <returns>true if the alert has been generated today.</returns>
    private bool HasAlertBeenGeneratedToday(Type datatype)
    {
        // The lock serializes reads and writes of the store within this instance, pairing with the
        // lock in SetLastAlertGenerationDateTime.
        lock (_dateTimePersistentStore)
        {
            var timeInfo = _dateTimePersistentStore.GetTimeInfo(GetRegKeyName(datatype));

            // Only the calendar day is kept, so a time stored at 23:59 counts as yesterday one
            // minute later.
            var lastTime = timeInfo.Date;

            // The comparison uses local time, matching the DateTime.Now value written by
            // SetLastAlertGenerationDateTime.
            if (lastTime.Equals(DateTime.Now.Date))
            {
                _log.Debug(datatype.Name + " has been generated today.");
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Set last alert generation time.
    /// </summary>
    /// <param name="datatype">Alert datatype</param>
    private void SetLastAlertGenerationDateTime(Type datatype)
    {
        lock (_dateTimePersistentStore)
        {
            // The local time written here is what HasAlertBeenGeneratedToday later reduces to a
            // date.
            _dateTimePersistentStore.SetTimeInfo(GetRegKeyName(datatype), DateTime.Now);
        }
    }

    /// <summary>
    /// Battery large drop capacity alert registration.
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<BatteryLargeDropCapacityAlert>> BatteryLargeDropCapacityAlerter(
        ItemId itemId,
        BatteryLargeDropCapacityAlertParameters parameters,
        BatteryLargeDropCapacityDependencies dependencies,
        CancellationToken ct)
    {
        // Check the dependency.
        if (dependencies.BatteryStaticData.Any() == false)
        {
            // Both collections must be non-empty, or the evaluation stops with an exception and no
            // alerts are returned.
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.BatteryStaticData));
        }

        if (dependencies.BatteryDynamicData.Any() == false)
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.BatteryDynamicData));
        }

        var ret = new List<AlertDatatypeItem<BatteryLargeDropCapacityAlert>>();

        // Samples without data or with a zero or negative full charge capacity are dropped before
        // grouping, so they can never be the earliest or latest sample.
        var dynamicDataPerItemId = GroupSamplesByItemId(dependencies.BatteryDynamicData.Where(x =>
            x.Data is not null && x.Data.FullChargeCapacityInmAh > 0).ToList());

        foreach (var sample in dynamicDataPerItemId)
        {
            // Only samples with data and a positive full charge capacity reach here, so both ends
            // are non-null and each group has at least one sample. With a single sample earliest
            // and latest are the same and the drop is zero.
            var earliest = sample.Value.OrderBy(x => x.Timestamp).FirstOrDefault();
            var latest = sample.Value.OrderBy(x => x.Timestamp).LastOrDefault();

            // A window of exactly two days is still analysed; a longer one logs an error and skips
            // that item with no alert.
            if ((latest.Timestamp - earliest.Timestamp) > TimeSpan.FromDays(2))
            {
                _log.Error("BatteryLargeDropCapacityAlerter: analysis duration should not exceed 2 days.");
                continue;
            }

            // A positive diff means capacity fell; e.g. earliest 5000 and latest 4200 give 800,
            // which alerts when LargeDropInmAh is 500 or less. A rise gives a negative diff and
            // never alerts.
            var diff = (earliest.Data.FullChargeCapacityInmAh - latest.Data.FullChargeCapacityInmAh);

            if (diff >= parameters.LargeDropInmAh)
            {
                // Static data comes from the ungrouped list, taking the first sample with this
                // item id in collection order; with no match, SerialNumber and EPPID are null.
                var staticData = dependencies.BatteryStaticData.FirstOrDefault(s => s.ItemId == sample.Key)?.Data;

                ret.Add(new AlertDatatypeItem<BatteryLargeDropCapacityAlert>
                    (new BatteryLargeDropCapacityAlert() { FirstFullChargeCapacityInmAh = earliest.Data.FullChargeCapacityInmAh,
                    LastFullChargeCapacityInmAh = latest.Data.FullChargeCapacityInmAh, SerialNumber = staticData?.SerialNumber,
                    EPPID = staticData?.Eppid },
                        sample.Key, DateTimeOffset.UtcNow));
            }
        }

        // Items that fail the window or threshold add nothing, so the list may be empty.
        return ret;
    }

    /// <summary>
    /// Battery low remaining capacity alert registration.
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<BatteryLowRemainingCapacityAlert>> BatteryLowRemainingCapacityAlerter(
    ItemId itemId,
    BatteryLowRemainingCapacityAlertParameters parameters,
    BatteryLowRemainingCapacityDependencies dependencies,
    CancellationToken ct)
    {
        // Check the dependency.
        if (dependencies.BatteryStaticData?.Any() != true)
        {
            // Unlike the large-drop check, a null collection is handled here and treated the same
            // as an empty one.
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.BatteryStaticData));
        }

        if (dependencies.BatteryDynamicData?.Any() != true)
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.BatteryDynamicData));
        }

        // The pattern matches only non-null data with a design capacity above zero, so every
        // grouped static sample has a usable design value.
        var staticDataBatteryPerItemId = GroupSamplesByItemId(
            dependencies.BatteryStaticData.Where(x => x.Data is { DesignCapacityInmAh: > 0 }).ToList());

        var dynamicDataPerItemId = GroupSamplesByItemId(
            dependencies.BatteryDynamicData.Where(x => x.Data is { FullChargeCapacityInmAh: > 0 }).ToList());

        var ret = new List<AlertDatatypeItem<BatteryLowRemainingCapacityAlert>>();

        // Groups with a null or empty sample list are skipped without logging.
        foreach (var sample in dynamicDataPerItemId.Where(x => x.Value?.Any() == true))
        {
            // This takes the sample with the lowest full charge capacity, not the latest: readings
            // 4800, 4100 and 4500 yield 4100 and the timestamp of that reading. Ties keep the
            // first in group order.
            var (minDataTimeStamp, lastDataInmAh) = sample.Value.Select(x => (x.Timestamp, x.Data.FullChargeCapacityInmAh))
                .OrderBy(x => x.FullChargeCapacityInmAh).First();

            // Without a static group for this key (no positive design capacity), control falls
            // through to the error log below.
            if (staticDataBatteryPerItemId.TryGetValue(sample.Key, out var staticData))
            {
                var designCapacities = staticData.Select(x => (x.Timestamp, x.Data.DesignCapacityInmAh)).ToList();

                if (designCapacities is not null)
                {
                    // Prefers the latest design capacity recorded strictly before the lowest
                    // reading; if none exists, LastOrDefault gives a default tuple whose capacity
                    // is null, and ?? falls back to the latest design capacity of any time.
                    var lastDesignData =
                        designCapacities.Where(x => x.Timestamp < minDataTimeStamp).OrderBy(x => x.Timestamp)
                            .LastOrDefault().DesignCapacityInmAh ??
                        designCapacities.OrderBy(x => x.Timestamp).LastOrDefault().DesignCapacityInmAh;

                    // Scaling by 100 lets the check compare percentages without dividing: an alert
                    // fires when fullCharge * 100 < design * minimumPercentage.
                    var fullChargePercentage = lastDataInmAh * 100f;
                    // E.g. design 5000 with a minimum of 80 gives 400000; a full charge of 3900
                    // gives 390000 and alerts, while 4000 gives 400000 and does not. A null design
                    // value makes the product null, and the comparison is then false.
                    var designCapabilityMinimumPercentage = ((long?)lastDesignData) * parameters.DesignCapabilityMinimumPercentage;

                    if (fullChargePercentage < designCapabilityMinimumPercentage)
                    {
                        // EPPID is read from the first unfiltered static sample for this item,
                        // which may differ from the sample that supplied the design capacity.
                        ret.Add(new AlertDatatypeItem<BatteryLowRemainingCapacityAlert>
                            (new BatteryLowRemainingCapacityAlert()
                            {
                                DesignCapacityInmAh = lastDesignData,
                                FullChargeCapacityInmAh = lastDataInmAh,
                                EPPID = dependencies.BatteryStaticData.FirstOrDefault(s => s.ItemId == sample.Key)?.Data.Eppid,
                            },
                            sample.Key, DateTimeOffset.UtcNow));
                    }

                    // Once the item was evaluated, the continue skips the error log whether or not
                    // an alert was raised.
                    continue;
                }
            }

            // Reached only for items with full charge data but no static sample with a positive
            // design capacity.
            _log.Error("DesignCapacityInmAh in BatteryStaticData is empty or zero");
        }

        return ret;
    }

    /// <summary>
    /// Battery module change alert registration.
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<BatteryModuleChangeAlert>> BatteryModuleChangeAlerter(
        ItemId itemId,
        BatteryModuleChangeAlertParameters parameters,
        BatteryModuleChangeDependencies dependencies,
        CancellationToken ct)
    {
        // Check the dependency.
        if (dependencies.BatteryStaticData.Any() == false)
        {
            // Only static data is needed; a missing dynamic collection does not matter here.
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.BatteryStaticData));
        }
        var ret = new List<AlertDatatypeItem<BatteryModuleChangeAlert>>();

        foreach (var sample in GroupSamplesByItemId(dependencies.BatteryStaticData.ToList()))
        {
            var data = sample.Value.OrderBy(x => x.Timestamp);

            // The earliest name is the baseline; every sample is expected to carry Data, as it is
            // dereferenced without a check.
            var previousDeviceName = data.FirstOrDefault().Data.Name;

            foreach (var item in data.Select(x => x.Data.Name))
            {
                // Names differing only in case count as equal: X, x, Y, y, Z yields two alerts, X
                // to Y and Y to Z.
                if (!string.Equals(item, previousDeviceName, StringComparison.OrdinalIgnoreCase))
                {
                    ret.Add(new AlertDatatypeItem<BatteryModuleChangeAlert>
                        (new BatteryModuleChangeAlert()
                        {
                            PreviousName = previousDeviceName,
                            CurrentName = item,
                        },
                        sample.Key, DateTimeOffset.UtcNow));

                    // Moving the baseline reports each transition once, and a return to an earlier
                    // name (X, Y, X) is reported again.
                    previousDeviceName = item;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Battery permanent failure alert registration.
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<BatteryPermanentFailureAlert>> EvaluatePermanentFailureAlert(
        ItemId itemId,
        BatteryPermanentFailureAlertParameters parameters,
        BatteryPermanentFailureAlertDependencies dependencies,
        CancellationToken ct)
    {
        // The daily check runs before the dependency checks, so a throttled call returns an empty
        // list even when data is missing.
        if (HasAlertBeenGeneratedToday(typeof(BatteryPermanentFailureAlert)))
        {
            return new List<AlertDatatypeItem<BatteryPermanentFailureAlert>>();
        }

        // Check the dependency.
        if (dependencies.DynamicData?.Any() != true)
        {
            throw new InsufficientAnalyticsDependenciesException($"Lack of {nameof(dependencies.DynamicData)} data");
        }

        if (dependencies.StaticData?.Any() != true)
        {
            throw new InsufficientAnalyticsDependenciesException($"Lack of {nameof(dependencies.StaticData)} data");
        }

        // Only samples flagged Dynamic are checked; the mask keeps the third hex digit from the
        // right, so 0x1934 matches (0x0900) and 0x1A34 does not. Each matching sample, not each
        // item, yields its own alert.
        var ret = dependencies.DynamicData.Where(d => d.Flag == RetrievalOptions.Dynamic &&
             ((d.Data.ManufacturerAccessCode & 0x0F00) == 0x0900)).Select(d =>
                new AlertDatatypeItem<BatteryPermanentFailureAlert>(new BatteryPermanentFailureAlert()
                {
                    ManufacturerAccessCode = d.Data.ManufacturerAccessCode,
                    Eppid = dependencies.StaticData.FirstOrDefault(s => object.Equals(s.ItemId, d.ItemId))?.Data.Eppid
                },
                    d.ItemId, DateTimeOffset.UtcNow)).ToList(); ;

        // The time is stored only when alerts were produced, so days without alerts keep being
        // evaluated on every call.
        if (ret?.Any() == true)
        {
            SetLastAlertGenerationDateTime(typeof(BatteryPermanentFailureAlert));
        }
        
        return ret;
    }

    /// <summary>
    /// Battery serial number change alert registration.
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<BatterySerialNumberChangeAlert>> BatterySerialNumberChangeAlerter(
        ItemId itemId,
        BatterySerialNumberChangeAlertParameters parameters,
        BatterySerialNumberChangeDependencies dependencies,
        CancellationToken ct)
    {
        // Check the dependency.
        if (dependencies.BatteryStaticData.Any() == false)
        {
            throw new InsufficientAnalyticsDependenciesException(nameof(dependencies.BatteryStaticData));
        }
        var ret = new List<AlertDatatypeItem<BatterySerialNumberChangeAlert>>();

        foreach (var sample in GroupSamplesByItemId(dependencies.BatteryStaticData.ToList()))
        {
            var data = sample.Value.OrderBy(x => x.Timestamp);

            // As with module names, the earliest sample's value is the baseline and Data must be
            // present.
            var previousSerialNumber = data.FirstOrDefault().Data.SerialNumber;

            foreach (var item in data.Select(x => x.Data.SerialNumber))
            {
                // Unlike the module-name check, this comparison is not told to ignore case, so any
                // difference counts; two null serial numbers compare equal.
                if (item != previousSerialNumber)
                {
                    ret.Add(new AlertDatatypeItem<BatterySerialNumberChangeAlert>
                        (new BatterySerialNumberChangeAlert()
                        {
                            PreviousSerialNumber = previousSerialNumber,
                            CurrentSerialNumber = item,
                        },
                        sample.Key, DateTimeOffset.UtcNow));

                    // Updating the baseline means a serial that flips A, B, A gives two alerts.
                    previousSerialNumber = item;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Battery soft failure alert registration.
    /// </summary>
    [AlertMethod]
    private List<AlertDatatypeItem<BatterySoftFailureAlert>> EvaluateSoftFailureAlert(
        ItemId itemId,
        BatterySoftFailureAlertParameters parameters,
        BatterySoftFailureAlertDependencies dependencies,
        CancellationToken ct)
    {
        // Uses its own stored time, so a permanent-failure alert earlier today does not suppress
        // this check.
        if (HasAlertBeenGeneratedToday(typeof(BatterySoftFailureAlert)))
        {
            return new List<AlertDatatypeItem<BatterySoftFailureAlert>>();
        }

        // Check the dependency.
        if (dependencies.DynamicData?.Any() != true)
        {
            throw new InsufficientAnalyticsDependenciesException($"Lack of {nameof(dependencies.DynamicData)} data");
        }

        if (dependencies.StaticData?.Any() != true)
        {
            throw new InsufficientAnalyticsDependenciesException($"Lack of {nameof(dependencies.StaticData)} data");
        }

        // The same digit as the permanent-failure check is tested, here for A or B: 0x0B12 gives
        // 0x0B00 and alerts. Only Dynamic-flagged samples count.
        var ret = dependencies.DynamicData.Where(d => d.Flag == RetrievalOptions.Dynamic &&
        (((d.Data.ManufacturerAccessCode & 0x0F00) == 0x0A00) || 
        ((d.Data.ManufacturerAccessCode & 0x0F00) == 0x0B00))).Select(d =>
                new AlertDatatypeItem<BatterySoftFailureAlert>(new BatterySoftFailureAlert()
                {
                    ManufacturerAccessCode = d.Data.ManufacturerAccessCode,
                    Eppid = dependencies.StaticData.FirstOrDefault(s => object.Equals(s.ItemId, d.ItemId))?.Data.Eppid
                },
                    d.ItemId, DateTimeOffset.UtcNow)).ToList();;

        if (ret?.Any() == true)
        {
            // Recording today's time blocks further soft-failure runs until the local date
            // changes.
            SetLastAlertGenerationDateTime(typeof(BatterySoftFailureAlert));
        }

        // The list is empty when no sample matched, and the stored time is then left unchanged.
        return ret;
    }

    /// <summary>
    /// Dependencies of BatteryLargeDropCapacityAlerter. </summary>
    [AlertDependencies]
    private record BatteryLargeDropCapacityDependencies(
    IEnumerable<CollectionSample<BatteryStaticData>> BatteryStaticData,
    IEnumerable<CollectionSample<BatteryDynamicData>> BatteryDynamicData);

    /// <summary>
    /// Dependencies of BatteryLowRemainingCapacityAlerter. </summary>
    [AlertDependencies]
    private record BatteryLowRemainingCapacityDependencies(
    IEnumerable<CollectionSample<BatteryStaticData>> BatteryStaticData,
    IEnumerable<CollectionSample<BatteryDynamicData>> BatteryDynamicData);

    /// <summary>
    /// Dependencies of BatteryModuleChangeAlerter. </summary>
    [AlertDependencies]
    private record BatteryModuleChangeDependencies(
   IEnumerable<CollectionSample<BatteryStaticData>> BatteryStaticData);

    /// <summary>
    /// Dependencies of EvaluatePermanentFailureAlert. </summary>
    [AlertDependencies]
    private record BatteryPermanentFailureAlertDependencies(
   IEnumerable<CollectionSample<BatteryDynamicData>> DynamicData,
   IEnumerable<CollectionSample<BatteryStaticData>> StaticData);

    /// <summary>
    /// Dependencies of BatterySerialNumberChangeAlerter. </summary>
    [AlertDependencies]
    private record BatterySerialNumberChangeDependencies(
   IEnumerable<CollectionSample<BatteryStaticData>> BatteryStaticData);

    /// <summary>
    /// Dependencies of EvaluateSoftFailureAlert. </summary>
    [AlertDependencies]
    private record BatterySoftFailureAlertDependencies(
   IEnumerable<CollectionSample<BatteryDynamicData>> DynamicData,
   IEnumerable<CollectionSample<BatteryStaticData>> StaticData);
}
