/*
 * Raises alerts when the set or states of cables differ from the previous evaluation. Each call
 * turns the samples flagged as current into a snapshot string and compares it with the last
 * snapshot. The last snapshot is kept in a field and in a persistent store, so comparison can
 * continue across instances. When the snapshots differ, the stored string is parsed back into
 * cable records. Alerts are then produced for cables whose state changed, cables newly present and
 * cables no longer present.
 */
namespace Torritix.TechHub.Plugins
{
    using Client.Framework.Interfaces;

    using Common;
    using Common.Attributes;
    using Common.Utilities.BaseClasses;

    using Torritix.TechHub.AnalyticsDatatypes;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Exceptions;
    using Torritix.TechHub.Metadata.Interfaces;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

    /// <summary>
    ///     Cable Alerter derives from the <see cref="BaseAlerterPlugin" /> type.
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    public class CableAlerter : BaseAlerterPlugin
    {
        private readonly ICableInfoPersistentStore _cableInfoPersistentStore;

        /// <summary>
        /// Last snapshot string; empty means it has not yet been loaded from the store in this
        /// instance.
        /// </summary>
        private string                             _lastCableInfoString;

        private const string Id          = "{336a68bb-fb11-4b21-9c5a-b48eeee9cdbc}";
        private const string Name        = "Cable Alerter";
        private const string LogId       = "CablAlrt";
        private const string Description = "Cable Alerter";

        /// <summary>
        ///     Initializes a new instance of the <see cref="CableAlerter" /> class.
        /// </summary>
        /// <param name="agent">DCF Framework agent.</param>
        public CableAlerter(IAgent agent)
            : base(LogId)
        {
            _lastCableInfoString = string.Empty;
            // Uses _log from the base constructor, so it must run after base(LogId).
            _cableInfoPersistentStore = new CableInfoPersistentStore(_log, new PersistentStore(_log));
        }

        [AlertDependencies]
        private record CableStatusChangeDependencies(
            IEnumerable<CollectionSample<CableInfo>> CableInfoData);

        [AlertMethod]
        private List<AlertDatatypeItem<CableStatusChangeAlert>> EvaluateCableStatusChangeAlert(
            ItemId itemId,
            CableStatusChangeAlertParameters parameters,
            CableStatusChangeDependencies dependencies,
            CancellationToken ct)
        {
            // An empty dependency set throws instead of being read as "all cables removed".
            if (!dependencies.CableInfoData.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(nameof(CableInfo));
            }

            var currentCableInfo = dependencies.CableInfoData.Where(x => x.Flag == RetrievalOptions.Current);

            // Sorting by name makes the string independent of sample order, so the same cables in
            // the same states always yield an equal string and no alert.
            var currentCableInfoString = string.Join(";",
                currentCableInfo.OrderBy(x => x.Data.Name).Select(x => $"{nameof(CableInfo.Name)}:{x.Data.Name},{nameof(CableInfo.CurrentState)}:{x.Data.CurrentState}"));

            // The store is read lazily, only while the field is empty. If the store is also empty,
            // the current snapshot becomes the baseline and no alerts are raised.
            if (string.IsNullOrEmpty(_lastCableInfoString))
            {
                _lastCableInfoString = _cableInfoPersistentStore.GetCableInfo();

                if (string.IsNullOrEmpty(_lastCableInfoString))
                {
                    _cableInfoPersistentStore.SetCableInfo(currentCableInfoString);
                    _lastCableInfoString = currentCableInfoString;
                    return new List<AlertDatatypeItem<CableStatusChangeAlert>>();
                }
            }

            // An unchanged snapshot returns early and skips all parsing below.
            if (string.Equals(_lastCableInfoString, currentCableInfoString, StringComparison.OrdinalIgnoreCase))
            {
                return new List<AlertDatatypeItem<CableStatusChangeAlert>>();
            }

            var previousData = new List<CableInfo>();

            // Each semicolon-separated segment is split into comma fields. Fields are found by
            // prefix, so their order within a segment does not matter.
            foreach (var parts in _lastCableInfoString.Split(';').Select(s => s?.Split(',')))
            {
                var nameString = parts?.FirstOrDefault(p => p.StartsWith($"{nameof(CableInfo.Name)}:", StringComparison.OrdinalIgnoreCase));
                var currentStateString = parts?.FirstOrDefault(p => p.StartsWith($"{nameof(CableInfo.CurrentState)}:", StringComparison.OrdinalIgnoreCase));
                // A segment with a missing field or an unparsable value is logged at debug level
                // and dropped. Such a cable then counts as newly present below.
                try
                {
                    previousData.Add(new CableInfo
                    {
                        Name = Enum.Parse<CableName>(nameString?.Split(':')[1]),
                        CurrentState = Enum.Parse<CableState>(currentStateString?.Split(':')[1])
                    });
                }
                catch (Exception ex)
                {
                    _log.Debug(ex, $"Parsing {nameString?.Split(':')[1]},{currentStateString?.Split(':')[1]}");
                }
            }

            var utcNow = DateTimeOffset.UtcNow;

            // An inner join on name keeps only cables present in both snapshots. An alert is made
            // only where their states differ.
            var stateChangedCollections = currentCableInfo
               .Join(previousData,
                     current => current.Data.Name,
                     previous => previous.Name,
                     (current, previous) => new { current, previous })
               .Where(x => x.current.Data.CurrentState != x.previous.CurrentState)
               .Select(x => new AlertDatatypeItem<CableStatusChangeAlert>(
                           new CableStatusChangeAlert() { Name = x.current.Data.Name, PreviousState = x.previous.CurrentState, CurrentState = x.current.Data.CurrentState },
                           x.current.ItemId,
                           utcNow));

            // Current cables with no previous record get an alert with only the current state set.
            var newCollections = currentCableInfo
               .Where(x => !previousData.Any(y => y.Name == x.Data.Name))
               .Select(x => new AlertDatatypeItem<CableStatusChangeAlert>(
                           new CableStatusChangeAlert() { Name = x.Data.Name, CurrentState = x.Data.CurrentState },
                           x.ItemId,
                           utcNow));

            // Previously known cables with no current sample get an alert with only the previous
            // state set. Because no sample exists to supply an ItemId, one is built from the name.
            var alerts = (from previousItem in previousData
                          where !currentCableInfo.Any(x => x.Data.Name == previousItem.Name)
                          select new AlertDatatypeItem<CableStatusChangeAlert>(new CableStatusChangeAlert { Name = previousItem.Name, PreviousState = previousItem.CurrentState },
                                new ItemId($"Cable_{previousItem.Name}"),
                                utcNow)).ToList();

            // The new snapshot is saved before returning, so the next call compares against it.
            _cableInfoPersistentStore.SetCableInfo(currentCableInfoString);
            _lastCableInfoString = currentCableInfoString;

            // Result order is state changes, then new cables, then removed cables.
            return (stateChangedCollections?.ToList() ?? new List<AlertDatatypeItem<CableStatusChangeAlert>>()).Concat(
                newCollections?.ToList() ?? new List<AlertDatatypeItem<CableStatusChangeAlert>>()).Concat(alerts)?.ToList();
        }
    }
}
