/*
 * Raises alerts for failed EPSA scans that are newer than the last check. The constructor builds a
 * persistent time store on the plugin's logger, and the attributed alert method uses it on every
 * call. That method gets the log samples as dependencies and reads the stored last-check time. It
 * keeps the most recent failing entries stamped after that time, turns each into an alert item,
 * and then saves the current UTC time. Because of that saved time, the next call reports only
 * later failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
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

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Generate alert from Epsa Logs.
    /// </summary>
    [DtpPlugin("{165b7d7d-54b5-4349-8f33-3f1902dc05b6}", "Epsa Failure Alerter", "Epsa Failure Alerter")]
    public class EpsaFailureAlerter : BaseAlerterPlugin
    {
        private const string Id = "{165b7d7d-54b5-4349-8f33-3f1902dc05b6}";
        private const string Name = "Epsa Failure Alerter";
        private const string LogId = "EpsaAlrt";
        private const string Description = "Epsa Failure Alerter";

        private readonly DateTimePersistentStore _dateTimePersistentStore;
        /// <summary>
        /// The key for the stored last-check time; renaming it makes the store read and write a
        /// different entry.
        /// </summary>
        private const string _regKeyName = "EpsaScanFailureAlertLastCheckingTime";

        /// <summary>
        /// Constructor of the Epsa Failure Alerter Plugin.
        /// </summary>
        /// <param name="agent">Torritix Client Framework Agent.</param>
        public EpsaFailureAlerter(IAgent agent)
            : base(LogId)
        {
            var dateTimePersistentStoreLogger = _log; 
            _dateTimePersistentStore = new DateTimePersistentStore(dateTimePersistentStoreLogger, new PersistentStore(dateTimePersistentStoreLogger));
        }

        [BaseAlerter.AlertMethod]
        private List<AlertDatatypeItem<EpsaScanFailureAlert>> EpsaScanFailureAlerter(
            ItemId itemId,
            EpsaScanFailureAlertParameters parameters,
            EpsaScanFailureDependencies dependencies,
            CancellationToken ct)
        {
            // An empty sample set throws here, before the stored time is updated, so a run without
            // data does not move the check window forward.
            if (!dependencies.EpsaLog.Any())
            {
                throw new InsufficientAnalyticsDependenciesException("Lack of EpsaLog data");
            }

            var lastTime = _dateTimePersistentStore.GetTimeInfo(_regKeyName);

            // An entry passes only if it is the most recent log, its test failed, and its
            // timestamp is strictly later than lastTime.
            var failures = dependencies.EpsaLog.Where(e => e.Flag == RetrievalOptions.MostRecentLog &&
                e.Data.TestPass == false && lastTime < e.Data.Timestamp.ToDateTime()).Select(
                e => new AlertDatatypeItem<EpsaScanFailureAlert>(
                    new()
                    {
                        Timestamp = e.Data.Timestamp,
                        Description = e.Data.Description,
                        ErrorCode = e.Data.ErrorCode,
                        ErrorCodeInHexadecimal = $"{e.Data.ErrorCode >> 16:X4}:{e.Data.ErrorCode & 0xFFFF:X4}",
                        ValidationCode = e.Data.ValidationCode,
                        DiagnosticVersion = e.Data.DiagnosticVersion
                    },
                    e.ItemId,
                    DateTimeOffset.UtcNow)).ToList();

            // ToList above has already run the filter against the old time, so overwriting it here
            // cannot change the returned list.
            _dateTimePersistentStore.SetTimeInfo(_regKeyName, DateTime.UtcNow);
            return failures;
        }

        /// <summary>
        /// Marks this record as the dependency set that the alert method receives; its EpsaLog
        /// sequence is the only input that is checked.
        /// </summary>
        [BaseAlerter.AlertDependencies]
        private record EpsaScanFailureDependencies(
            IEnumerable<CollectionSample<EpsaLog>> EpsaLog);
    }
}
