/*
 * Turns event-log samples of four kinds (BSOD, WER BSOD, application crash and application hang)
 * into alert items. Each alert method receives a dependencies record holding one sample
 * collection. If that collection is null or empty, the method throws
 * InsufficientAnalyticsDependenciesException. Otherwise it keeps only samples flagged
 * RetrievalOptions.FromCache, sorts them by timestamp and wraps each sample's data in an alert
 * carrying the sample's ItemId and the current UTC time. The methods share no state, and the
 * constructor only hands the log id to the base class.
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
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using DTEventsAnalyticsDatatypes = Torritix.TechHub.Datatypes;
using RetOptions = Torritix.TechHub.Metadata.Interfaces.RetrievalOptions;

namespace Torritix.GalveVex.Plugins
{
    /// <summary>
    ///     EventLogAlerter.
    /// </summary>
    [DtpPlugin(Id, Name, "Event Logs Alerter")]
    public class EventLogAlerter : BaseAlerterPlugin
    {
        /// <summary>
        /// Id and Name feed the DtpPlugin attribute above the class, so they must stay compile-time
        /// constants, since attribute arguments cannot be computed at run time.
        /// </summary>
        private const string Id = "{7795974e-044a-43c1-8177-2172e0531193}";
        private const string Name = "EventLog Alerter Plugin";
        /// <summary>
        /// Passed to the BaseAlerterPlugin constructor as this plugin's log identifier.
        /// </summary>
        private const string LogId = "ELogAlrt";
        private const string Description = "Event Logs Alerter";

        /// <summary>
        /// Carries the BSOD samples for CheckBsodAlert. The property name BsodEvent is the same
        /// text that method puts in its exception when the collection is null or empty, so renaming
        /// one without the other makes the error message disagree with the record.
        /// </summary>
        [AlertDependencies]
        private record BsodAlertDependencies(
            IEnumerable<CollectionSample<DTEventsAnalyticsDatatypes.BsodEvent>> BsodEvent);

        /// <summary>
        /// Same shape as the BSOD record but for WER BSOD samples. The distinct record type lets
        /// the second CheckBsodAlert overload be chosen by parameter types.
        /// </summary>
        [AlertDependencies]
        private record WERBsodAlertDependencies(
            IEnumerable<CollectionSample<DTEventsAnalyticsDatatypes.WERBsodEvent>> WERBsodEvent);

        /// <summary>
        /// Holds application crash samples. CheckApplicationCrashAlert also filters these by the
        /// name inside each sample's data.
        /// </summary>
        [AlertDependencies]
        private record ApplicationCrashAlertDependencies(
            IEnumerable<CollectionSample<DTEventsAnalyticsDatatypes.ApplicationCrashEvent>> ApplicationCrashEvent);

        /// <summary>
        /// Holds application hang samples for CheckApplicationHangAlert, filtered by name in the
        /// same way as crash samples.
        /// </summary>
        [AlertDependencies]
        private record ApplicationHangAlertDependencies(
            IEnumerable<CollectionSample<DTEventsAnalyticsDatatypes.ApplicationHangEvent>> ApplicationHangEvent);

        #region Constructor

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="agent">Agent</param>
        public EventLogAlerter(IAgent agent) : base(LogId)
        {
        }

        #endregion

        #region Alert Analytics

        /// <summary>
        /// A null or empty BsodEvent collection throws. A non-empty collection with no FromCache
        /// samples returns an empty list instead. For example, given samples at 10:05 (FromCache),
        /// 10:00 (FromCache) and 10:02 (another flag), the result is two alerts, the 10:00 one
        /// first. The alert timestamp is not the sample's: DateTimeOffset.UtcNow is read for each
        /// item while ToList runs, so all alerts from one call carry near-identical times.
        /// </summary>
        [AlertMethod]
        private List<AlertDatatypeItem<BsodAlert>> CheckBsodAlert(ItemId                   x,
                                                                  BsodAlertParameters      parameters,
                                                                  BsodAlertDependencies    dependencies,
                                                                  CancellationToken        ct) =>
            dependencies.BsodEvent?.Any() != true
                ? throw new InsufficientAnalyticsDependenciesException("BsodEvent")
                : dependencies.BsodEvent.Where(x => x.Flag == RetOptions.FromCache)
                                        .OrderBy(x => x.Timestamp)
                                        .Select(al => new AlertDatatypeItem<BsodAlert>(new BsodAlert
                                                                                       {
                                                                                           BsodPeriodicData = al.Data
                                                                                       },
                                                                                       al.ItemId,
                                                                                       DateTimeOffset.UtcNow))
                                        .ToList();

        /// <summary>
        /// Overloads the name CheckBsodAlert and is told apart only by its WER parameter and
        /// dependency types. It applies the same rules as the BSOD method: throw on a null or empty
        /// collection, keep FromCache samples, order them by timestamp, and stamp each alert with
        /// the current UTC time.
        /// </summary>
        [AlertMethod]
        private List<AlertDatatypeItem<WERBsodAlert>> CheckBsodAlert(ItemId                      x,
                                                                     WERBsodAlertParameters      parameters,
                                                                     WERBsodAlertDependencies    dependencies,
                                                                     CancellationToken           ct) =>
            dependencies.WERBsodEvent?.Any() != true
                ? throw new InsufficientAnalyticsDependenciesException("WERBsodEvent")
                : dependencies.WERBsodEvent.Where(x => x.Flag == RetOptions.FromCache)
                                          .OrderBy(x => x.Timestamp)
                                          .Select(al => new AlertDatatypeItem<WERBsodAlert>(new WERBsodAlert
                                                                                            {
                                                                                                WERBsodPeriodicData = al.Data
                                                                                            },
                                                                                            al.ItemId,
                                                                                            DateTimeOffset.UtcNow))
                                          .ToList();

        /// <summary>
        ///     CheckApplicationCrashAlert.
        /// </summary>
        [AlertMethod]
        private List<AlertDatatypeItem<ApplicationCrashAlert>>
            CheckApplicationCrashAlert(ItemId                      x,
                                       ApplicationCrashAlertParameters parameters,
                                       ApplicationCrashAlertDependencies dependencies,
                                       CancellationToken              ct) =>
            dependencies.ApplicationCrashEvent?.Any() != true
                ? throw new InsufficientAnalyticsDependenciesException("ApplicationCrashEvent")
                : dependencies.ApplicationCrashEvent.Where(x => x.Flag == RetOptions.FromCache && !string.IsNullOrEmpty(x.Data?.Name))
                                                   .OrderBy(x => x.Timestamp)
                                                   .Select(al => new AlertDatatypeItem<ApplicationCrashAlert>(new ApplicationCrashAlert
                                                                                                              {
                                                                                                                  AppCrashPeriodicData = al.Data
                                                                                                              },
                                                                                                              al.ItemId,
                                                                                                              DateTimeOffset.UtcNow))
                                                   .ToList();



        /// <summary>
        /// Like the crash method above, this also drops samples whose Data is null or whose Name is
        /// null or empty. Data?.Name makes a null Data fail the filter quietly rather than throw.
        /// The emptiness check runs before filtering, so a collection holding only nameless or
        /// non-cached samples yields an empty list, not an exception.
        /// </summary>
        [AlertMethod]
        private List<AlertDatatypeItem<ApplicationHangAlert>>
            CheckApplicationHangAlert(ItemId                    x,
                                      ApplicationHangAlertParameters parameters,
                                      ApplicationHangAlertDependencies dependencies,
                                      CancellationToken             ct) =>
            dependencies.ApplicationHangEvent?.Any() != true
                ? throw new InsufficientAnalyticsDependenciesException("ApplicationHangEvent")
                : dependencies.ApplicationHangEvent.Where(x => x.Flag == RetOptions.FromCache && !string.IsNullOrEmpty(x.Data?.Name))
                                                  .OrderBy(x => x.Timestamp)
                                                  .Select(al => new AlertDatatypeItem<ApplicationHangAlert>(new ApplicationHangAlert
                                                                                                            {
                                                                                                                AppHangPeriodicData = al.Data
                                                                                                            },
                                                                                                            al.ItemId,
                                                                                                            DateTimeOffset.UtcNow))
                                                  .ToList();

        #endregion
    }
}
