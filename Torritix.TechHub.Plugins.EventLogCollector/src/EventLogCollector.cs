/*
 * Implements a collector plugin that reads Windows event log data for many datatypes and hands it
 * to the base collector as CollectionDatatypeItem lists. Each [CollectionMethod] reads from a
 * per-datatype "last collecting time" kept in a persistent store, limited to the last 7 days. It
 * then converts the events and moves that mark to the current time. Application crash and hang
 * events come from Abi bucketize calls, and most other datatypes go through CollectDataHelper with
 * an EventLogHandler subclass. BSOD events are also matched against dump files on disk. OS uptime
 * data is collected by a background thread each time _signal is set (by a periodic trigger or a
 * resume notification), queued, and drained by CollectOsUptimeInfo. OnStart must set up the system
 * notification plugin before the event-log listeners, because those listeners are created through
 * it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.DeviceQuery;
using Torritix.Serdes.Wevt;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Plugins.EventLog.Common;
using Torritix.TechHub.Plugins.EventLog.Utilities;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Plugins.Utilities;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using TimeExtensions = Google.Protobuf.WellKnownTypes.TimeExtensions;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Registers the plugin with the identity constants declared below and declares a required
    /// plugin by ID and version.
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
    public class EventLogCollector : BaseCollectorPlugin
    {
        private const string Id = "{feba3e40-957a-4852-8d28-03220601e1fe}";

        private const string Name = "EventLog Collector Plugin";

        /// <summary>
        /// Handed to the base class constructor.
        /// </summary>
        private const string LogId = "EventLog";

        private const string Description = "Collect the information of Event Logs";

        private readonly Lazy<IRegistryCrashDumpFinder> _crashDumpFinder = new Lazy<IRegistryCrashDumpFinder>(
            () => new RegistryCrashDumpFinder());
        private readonly IBsodRetriever _bsodRetriever;

        /// <summary>
        /// Shared by CollectBsodData and CollectWERBsodEvent, so those two collections never run at
        /// the same time.
        /// </summary>
        private readonly object _lockForBsod = new object();
        /// <summary>
        /// Each collector holds its own lock across reading its mark, querying and writing the new
        /// mark. Without it, two overlapping calls could read the same start time and return the
        /// same events twice.
        /// </summary>
        private readonly object _lockForApplicationHang = new object();
        private readonly object _lockForApplicationCrash = new object();

        /// <summary>
        /// Largest allowed gap, in milliseconds, between a dump file's last-write time and the bug
        /// check time for that file to count as belonging to the BSOD.
        /// </summary>
        private const double ThirtySecondsInMs = 30 * 1000;

        private readonly IEventLogGetterCreator _getterCreator;

        /// <summary>
        /// Holds one timestamp per datatype, keyed by datatype name plus
        /// LastCollectingTimeKeyPostfix. The same instance is also given to the boot,
        /// restart/shutdown and uptime handlers.
        /// </summary>
        private readonly DateTimePersistentStore _dateTimePersistentStore;

        /// <summary>
        /// Example key: "ApplicationCrashEvent" + this postfix gives
        /// "ApplicationCrashEventLastCollectingTime".
        /// </summary>
        private const string LastCollectingTimeKeyPostfix = @"LastCollectingTime";

        /// <summary>
        /// Logged at error level, with the specific detail chained at debug level.
        /// </summary>
        internal const string ErrorMessage = "Failure during the collection of Events from Windows Event Log.";

        /// <summary>
        /// Created in OnStartOfEventLogChangedEventRegistration and disposed in OnStop. Either one
        /// stays null if registration failed before it was assigned, which is why OnStop uses ?. on
        /// both.
        /// </summary>
        private IEventListener _appHangEventListener;
        private IEventListener _appCrashEventListener;

        private const int PBT_APMRESUMEAUTOMATIC = 18;
        private const int PBT_APMSUSPEND = 4;

        /// <summary>
        /// Null until the auditpol.exe query has finished. It becomes false only when the output
        /// ends in none of the accepted phrases.
        /// </summary>
        private bool? _isProcessCreationEnabled;

        /// <summary>
        /// Set each time the background loop wakes, just before it collects. It is reported as the
        /// change time in the uptime notification.
        /// </summary>
        private DateTime _collectionProcessStartUtcTime;

        /// <summary>
        /// Set by InitializeSuspendResume, which runs first in OnStart.
        /// OnStartOfEventLogChangedEventRegistration creates its listeners through it afterwards.
        /// </summary>
        private ISystemNotificationSupport _sns;

        /// <summary>
        /// Both listeners only wake the background uptime thread through _signal, and only on
        /// resume.
        /// </summary>
        private IEventListener _powerModeEventListener;
        private IEventListener _suspendResumeEventListener;

        /// <summary>
        /// Runs RetrieveOsUptimeInfoInBackground as a background thread.
        /// OnStopOfEventLogSuspendResume joins it after cancelling.
        /// </summary>
        private Thread _retrieveThread;

        #region constructors and destructors ================================================================

        /// <summary>
        /// The base constructor runs first, so _log already exists when the getter factory, time
        /// store and BSOD retriever are built with it.
        /// </summary>
        public EventLogCollector(IAgent agent) : base(LogId)
        {
            _getterCreator = new EventLogGetterCreator(_log);
            _dateTimePersistentStore = new DateTimePersistentStore(_log, new PersistentStore(_log));
            _bsodRetriever = new BsodRetriever(_log);
        }

        #endregion

        /// <summary>
        /// Subscribes to the Application log for one event ID per listener: 1002 goes to the hang
        /// handler and 1000 to the crash handler. Any exception is logged and swallowed, so if the
        /// hang listener starts and the crash listener then fails, only hang notifications stay
        /// live.
        /// </summary>
        private void OnStartOfEventLogChangedEventRegistration()
        {
            try
            {
                _appHangEventListener = _sns.GetEventListener<EventLogChangedEvent>(OnAppHangEvent,
                    new EventLogChangedEvent.UserArgument(EventLogChangedEvent.EventListenType.Application, new List<long>(1)
                        { 1002 }));
                _appHangEventListener.RunAsync();

                _appCrashEventListener = _sns.GetEventListener<EventLogChangedEvent>(OnAppCrashEvent,
                    new EventLogChangedEvent.UserArgument(EventLogChangedEvent.EventListenType.Application, new List<long>(1)
                        { 1000 }));
                _appCrashEventListener.RunAsync();
            }
            catch (Exception exc)
            {
                _log.Error("OnStartOfEventLogChangedEventRegistration: Failed to register event listener")
                    .Debug(exc);
            }
        }

        /// <summary>
        /// Order matters: OnStartOfEventLogSuspendResume sets _sns, and the event-log listener
        /// registration that follows creates its listeners from it.
        /// </summary>
        public override void OnStart()
        {
            using (DebugEx.TraceEntryAndExit($"{nameof(EventLogCollector)}.{nameof(OnStart)}"))
            {
                base.OnStart();

                OnStartOfEventLogSuspendResume();
                OnStartOfEventLogChangedEventRegistration();
            }
        }

        /// <summary>
        /// Carries no data itself. It raises a value-changed notification for the hang datatype
        /// (all items), stamped with the event's occurrence time, so the framework can call
        /// CollectHangData to read the events. The new ApplicationHangEvent instance only supplies
        /// the datatype ID from its metadata.
        /// </summary>
        private void OnAppHangEvent(EventLogChangedEvent e)
        {
            _log.Debug($"{nameof(OnAppHangEvent)}: Received event id {e.EventId}");
            OnDatatypeValueChanged(new DatatypeValueChangedArg(e.OccurrenceTime,
                new ApplicationHangEvent().Metadata.DatatypeId, ItemId.All));
        }

        /// <summary>
        /// Same as OnAppHangEvent, but for the crash datatype, whose data is then read by
        /// CollectCrashData.
        /// </summary>
        private void OnAppCrashEvent(EventLogChangedEvent e)
        {
            _log.Debug($"{nameof(OnAppCrashEvent)}: Received event {e.EventId}");
            OnDatatypeValueChanged(new DatatypeValueChangedArg(e.OccurrenceTime,
                new ApplicationCrashEvent().Metadata.DatatypeId, ItemId.All));
        }

        /// <summary>
        /// Stops the uptime thread and its listeners first, through OnStopOfEventLogSuspendResume,
        /// then disposes the application listeners. The ?. skips any listener that was never
        /// created.
        /// </summary>
        public override void OnStop()
        {
            using (DebugEx.TraceEntryAndExit($"{nameof(EventLogCollector)}.{nameof(OnStop)}"))
            {
                base.OnStop();

                OnStopOfEventLogSuspendResume();

                _appCrashEventListener?.Dispose();
                _appHangEventListener?.Dispose();
            }
        }

        /// <summary>
        /// Duration() makes the check symmetric, so a stored time more than 7 days ahead of now
        /// also falls back. Example: stored 3 days ago, so it is returned; stored 10 days ago, so
        /// now minus 7 days is returned. A stored value far from now, such as a very old default,
        /// gets the same fallback.
        /// </summary>
        private DateTime GetLastCollectingTimeByEvent(string eventName)
        {
            var lastCollectingTime = _dateTimePersistentStore.GetTimeInfo(eventName + LastCollectingTimeKeyPostfix);

            if ((DateTime.UtcNow - lastCollectingTime).Duration() < TimeSpan.FromDays(7))
            {
                _log.Trace($"{nameof(GetLastCollectingTimeByEvent)}: Last collecting time is {lastCollectingTime}");
                return lastCollectingTime;
            }

            _log.Trace($"{nameof(GetLastCollectingTimeByEvent)}: Last collecting time is {lastCollectingTime} which is over 7 days from now, return default value 7 days instead.");
            return DateTime.UtcNow.AddDays(-7);
        }

        /// <summary>
        /// Writes the mark under the same key GetLastCollectingTimeByEvent reads, so the next
        /// collection starts from collectingTime.
        /// </summary>
        private void SetLastCollectingTimeByEvent(string eventName, DateTime collectingTime)
        {
            _dateTimePersistentStore.SetTimeInfo(eventName + LastCollectingTimeKeyPostfix, collectingTime);
        }

        /// <summary>
        /// Copies the bucketized crash record into an ApplicationCrashEvent, then adds icon and
        /// file version details for the faulting process and module. Version lookup failures are
        /// logged and leave those fields unset instead of throwing. Severity stays at its default
        /// when the event level has no entry in SeverityLUT.
        /// </summary>
        private ApplicationCrashEvent CreateApplicationCrashEvent(
            AppCrashEventType sample)
        {
            var ret = new ApplicationCrashEvent
            {
                EventTime = sample.System.TimeCreated.SystemTime
            };

            // The event level is narrowed to a byte because SeverityLUT is keyed by byte.
            if (EventLogHandler<ApplicationCrashEvent>.SeverityLUT.TryGetValue(
                    (byte)sample.System.Level,
                    out var severity))
            {
                ret.Severity = severity;
            }

            ret.OriginalRecordId = sample.System.EventRecordID;
            ret.Name = sample.AppName;
            ret.AppVersion = sample.AppVersion;
            ret.AppTimeStamp = sample.AppTimeStamp;
            ret.ModuleName = sample.ModuleName;
            ret.ModuleVersion = sample.ModuleVersion;
            ret.ModuleTimeStamp = sample.ModuleTimeStamp;
            ret.ExceptionCode = sample.ExceptionCode;
            // Hex without a prefix: an offset of 6699 becomes "1a2b".
            ret.FaultOffset = $"{sample.FaultingOffset:x}";
            // Hex with a "0x" prefix: process ID 4660 becomes "0x1234".
            ret.ProcessId = $"0x{sample.ProcessId:x}";
            ret.AppStartTimeStamp = sample.ProcessCreationTime;
            ret.FaultingProcessName = sample.AppPath;
            ret.FaultingModuleName = sample.ModulePath;
            ret.ReportId = sample.IntegratorReportId;
            ret.PackageName = sample.PackageFullName;
            ret.PackageAppId = sample.PackageRelativeAppId;
            ret.Occurrence = sample.Occurrence;
            // The bias is the negated local UTC offset at the event's own instant, so daylight
            // saving at that time counts. Example: UTC+9 gives -540 and UTC-5 gives 300.
            ret.EventTimeBiasInMin = -1 * Convert.ToInt32(TimeZoneInfo.Local
                .GetUtcOffset(ret.EventTime.ToDateTime()).TotalMinutes);
            ret.ExceptionString = NtStatusCodes.GetErrorString(sample.ExceptionCode);

            string faultingSoftwarePath = ret.FaultingProcessName;

            if (!string.IsNullOrWhiteSpace(faultingSoftwarePath))
            {
                // Runs outside the try below, so an exception from IconUtil.GetIcon propagates to
                // CollectCrashData's per-event catch.
                ret.Base64Icon = IconUtil.GetIcon(faultingSoftwarePath, _log);

                try
                {
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(faultingSoftwarePath);
                    ret.FaultingProcessVersion = versionInfo.FileVersion;
                    ret.FaultingProcessDescription = versionInfo.FileDescription;
                    ret.FaultingProcessProductName = versionInfo.ProductName;
                    (ret.FaultingProcessProductVersion, string versionInfoException) =
                        FileVersionInfoHelper.GetProductVersion(faultingSoftwarePath);

                    // GetProductVersion returns a version and an error text. A non-empty error is
                    // only logged, and the version fields set just before are kept.
                    if (!string.IsNullOrEmpty(versionInfoException))
                    {
                        _log.Error(ErrorMessage).Debug($"CollectCrashData: {versionInfoException}");
                    }
                }
                catch (FileNotFoundException fileNotFoundException)
                {
                    // Fields assigned before the exception keep their values; the rest stay unset.
                    _log.Error(ErrorMessage).Debug(fileNotFoundException, $"Unable to locate file info for \"{faultingSoftwarePath}\"");
                }
                catch (Exception versionInfoException)
                {
                    _log.Error(ErrorMessage).Debug(versionInfoException, $"While obtaining file info for \"{faultingSoftwarePath}\"");
                }
            }

            // The faulting module gets the same version lookup as the process, but no icon.
            string faultingModulePath = ret.FaultingModuleName;

            if (!string.IsNullOrWhiteSpace(faultingModulePath))
            {
                try
                {
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(faultingModulePath);
                    ret.FaultingModuleVersion = versionInfo.FileVersion;
                    ret.FaultingModuleDescription = versionInfo.FileDescription;
                    ret.FaultingModuleProductName = versionInfo.ProductName;
                    (ret.FaultingModuleProductVersion, string versionInfoException) =
                        FileVersionInfoHelper.GetProductVersion(faultingModulePath);

                    if (!string.IsNullOrEmpty(versionInfoException))
                    {
                        _log.Error(ErrorMessage).Debug($"CollectCrashData: {versionInfoException}");
                    }
                }
                catch (FileNotFoundException fileNotFoundException)
                {
                    _log.Error(ErrorMessage).Debug(fileNotFoundException, $"Unable to locate file info for \"{faultingModulePath}\"");
                }
                catch (Exception versionInfoException)
                {
                    _log.Error(ErrorMessage).Debug(versionInfoException, $"While obtaining file info for \"{faultingModulePath}\"");
                }
            }

            return ret;
        }

        /// <summary>
        /// Under its lock, reads crash events between the stored mark and now, and numbers them by
        /// position as "ApplicationCrashEvent_0", "_1", and so on. IDs are positional within this
        /// window, so the same ID can name a different event in another call. A failed conversion
        /// is logged and only that event is dropped.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<ApplicationCrashEvent>> CollectCrashData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            lock (_lockForApplicationCrash)
            {
                var idx = 0;
                var ret = new List<CollectionDatatypeItem<ApplicationCrashEvent>>();
                var lastCollectingTime = GetLastCollectingTimeByEvent(nameof(ApplicationCrashEvent));
                var curTime = DateTime.UtcNow;

                // Both window bounds are converted with ToNanoTime before the query. curTime is
                // taken before the query, so events after it fall into the next window.
                var wevtLogs = Abi.BucketizeAppCrashEvents(lastCollectingTime.ToNanoTime(), curTime.ToNanoTime());

                foreach (var match in wevtLogs.Events)
                {
                    try
                    {
                        // idx is incremented before the filter, so IDs stay positional even when a
                        // specific item is requested. Example: asking for "_2" skips events 0 and
                        // 1 but still numbers them.
                        var curItemId = new ItemId($"{nameof(ApplicationCrashEvent)}_{idx++}");

                        if (itemId != ItemId.All && itemId != curItemId)
                        {
                            continue;
                        }

                        var data = CreateApplicationCrashEvent(match);

                        if (data != null)
                        {
                            ret.Add(new CollectionDatatypeItem<ApplicationCrashEvent>(data, curItemId, curTime));
                        }
                    }
                    catch (Exception exc)
                    {
                        _log.Error(exc, ErrorMessage);
                    }
                }

                // The mark moves even for a specific-item request or an empty result, so events
                // skipped by the filter are not returned by later calls.
                SetLastCollectingTimeByEvent(nameof(ApplicationCrashEvent), curTime);

                return ret;
            }
        }

        /// <summary>
        /// Hang counterpart of CreateApplicationCrashEvent. It has no icon, time bias, exception
        /// text or module lookup; only the application path gets version details.
        /// </summary>
        private ApplicationHangEvent CreateApplicationHangEvent(AppHangEventType sample)
        {
            var ret = new ApplicationHangEvent
            {
                EventTime = sample.System.TimeCreated.SystemTime
            };

            if (EventLogHandler<ApplicationHangEvent>.SeverityLUT.TryGetValue(
                (byte)sample.System.Level,
                    out var severity))
            {
                ret.Severity = severity;
            }

            ret.OriginalRecordId = sample.System.EventRecordID;
            ret.Name = sample.AppName;
            ret.AppVersion = sample.AppVersion;
            ret.ProcessId = $"0x{sample.ProcessId:x}";
            ret.StartTime = sample.StartTime;
            ret.TerminationTime = sample.TerminationTime;
            ret.ApplicationPath = sample.ExeFileName;
            ret.ReportId = sample.ReportId;
            ret.FaultingPackageName = sample.PackageFullName;
            ret.FaultingPackageRelativeId = sample.PackageRelativeAppId;
            ret.Occurrence = sample.Occurrence;

            string faultingSoftwarePath = ret.ApplicationPath;

            if (!string.IsNullOrWhiteSpace(faultingSoftwarePath))
            {
                try
                {
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(faultingSoftwarePath);
                    ret.FaultingProcessVersion = versionInfo.FileVersion;
                    ret.FaultingProcessDescription = versionInfo.FileDescription;
                    ret.FaultingProcessProductName = versionInfo.ProductName;
                    (ret.FaultingProcessProductVersion, string versionInfoException) =
                        FileVersionInfoHelper.GetProductVersion(faultingSoftwarePath);

                    if (!string.IsNullOrEmpty(versionInfoException))
                    {
                        _log.Error(ErrorMessage).Debug($"CollectCrashData: {versionInfoException}");
                    }
                }
                catch (FileNotFoundException fileNotFoundException)
                {
                    _log.Error(ErrorMessage).Debug(fileNotFoundException, $"Unable to locate file info for \"{faultingSoftwarePath}\"");
                }
                catch (Exception versionInfoException)
                {
                    _log.Error(ErrorMessage).Debug(versionInfoException, $"While obtaining file info for \"{faultingSoftwarePath}\"");
                }
            }

            return ret;
        }

        /// <summary>
        /// Same windowing, positional IDs, per-event error handling and mark update as
        /// CollectCrashData, applied to hang events under _lockForApplicationHang.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<ApplicationHangEvent>> CollectHangData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            lock (_lockForApplicationHang)
            {
                var idx = 0;
                var ret = new List<CollectionDatatypeItem<ApplicationHangEvent>>();
                var lastCollectingTime = GetLastCollectingTimeByEvent(nameof(ApplicationHangEvent));
                var curTime = DateTime.UtcNow;

                var wevtLogs = Abi.BucketizeAppHangEvents(lastCollectingTime.ToNanoTime(), curTime.ToNanoTime());

                foreach (var match in wevtLogs.Events)
                {
                    try
                    {
                        var curItemId = new ItemId($"{nameof(ApplicationHangEvent)}_{idx++}");

                        if (itemId != ItemId.All && itemId != curItemId)
                        {
                            continue;
                        }

                        var data = CreateApplicationHangEvent(match);

                        if (data != null)
                        {
                            ret.Add(new CollectionDatatypeItem<ApplicationHangEvent>(data, curItemId, curTime));
                        }
                    }
                    catch (Exception exc)
                    {
                        _log.Error(exc, ErrorMessage);
                    }
                }

                SetLastCollectingTimeByEvent(nameof(ApplicationHangEvent), curTime);

                return ret;
            }
        }

        /// <summary>
        /// Pattern shared by the handler-based collectors. The handler is built with the stored
        /// mark, CollectDataHelper reads and filters, and then the mark moves to the current time.
        /// If CollectDataHelper throws, for example for an unknown specific item, the mark is not
        /// moved.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BsodEventList>> CollectBsodEventList(ItemId itemId,
            CancellationToken cancellationToken)
        {
            var collectedData = CollectDataHelper<BsodEventList, BsodEventListHandler>(
                new BsodEventListHandler(_log, GetLastCollectingTimeByEvent(nameof(BsodEventList))),
                itemId,
                cancellationToken);

            SetLastCollectingTimeByEvent(nameof(BsodEventList), DateTime.UtcNow);

            return collectedData;
        }

        /// <summary>
        /// Same handler pattern as CollectBsodEventList, for diagnostic performance events.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<DiagnosticPerformanceEvent>> CollectDiagnosticPerformanceData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            var collectedData = CollectDataHelper<DiagnosticPerformanceEvent, DiagnosticPerformanceHandler>(
                new DiagnosticPerformanceHandler(_log, GetLastCollectingTimeByEvent(nameof(DiagnosticPerformanceEvent))),
                itemId,
                cancellationToken);

            SetLastCollectingTimeByEvent(nameof(DiagnosticPerformanceEvent), DateTime.UtcNow);

            return collectedData;
        }

        /// <summary>
        /// Same handler pattern, for unexpected shutdown events.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<UnexpectedShutdownEvent>> CollectUnexpectedShutdownData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            var collectedData = CollectDataHelper<UnexpectedShutdownEvent, UnexpectedShutdownHandler>(
                new UnexpectedShutdownHandler(_log, GetLastCollectingTimeByEvent(nameof(UnexpectedShutdownEvent))),
                itemId,
                cancellationToken);

            SetLastCollectingTimeByEvent(nameof(UnexpectedShutdownEvent), DateTime.UtcNow);

            return collectedData;
        }

        /// <summary>
        /// Same handler pattern, for Wi-Fi connect events.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<WiFiConnectEvent>> CollectWifiConnectData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            var collectedData = CollectDataHelper<WiFiConnectEvent, WiFiConnectHandler>(
                new WiFiConnectHandler(_log, GetLastCollectingTimeByEvent(nameof(WiFiConnectEvent))),
                itemId,
                cancellationToken);

            SetLastCollectingTimeByEvent(nameof(WiFiConnectEvent), DateTime.UtcNow);

            return collectedData;
        }

        /// <summary>
        /// Same handler pattern, for wireless security events.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<WirelessSecurityEvent>> CollectWirelessSecurityData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            var collectedData = CollectDataHelper<WirelessSecurityEvent, WirelessSecurityHandler>(
                new WirelessSecurityHandler(_log, GetLastCollectingTimeByEvent(nameof(WirelessSecurityEvent))),
                itemId,
                cancellationToken);

            SetLastCollectingTimeByEvent(nameof(WirelessSecurityEvent), DateTime.UtcNow);

            return collectedData;
        }

        /// <summary>
        /// Same handler pattern, but the handler also gets the persistent time store.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<OsBootInfo>> CollectOSUptimeData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            var collectedData = CollectDataHelper<OsBootInfo, OsBootInfoHandler>(
                new OsBootInfoHandler(_log, GetLastCollectingTimeByEvent(nameof(OsBootInfo)), _dateTimePersistentStore),
                itemId,
                cancellationToken);

            SetLastCollectingTimeByEvent(nameof(OsBootInfo), DateTime.UtcNow);

            return collectedData;
        }

        /// <summary>
        /// Same handler pattern as CollectOSUptimeData; its handler also gets the persistent time
        /// store.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<OsRestartShutdownInfo>> CollectRestartShutdownData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            var collectedData = CollectDataHelper<OsRestartShutdownInfo, OsRestartShutdownInfoHandler>(
                new OsRestartShutdownInfoHandler(_log, GetLastCollectingTimeByEvent(nameof(OsRestartShutdownInfo)),
                    _dateTimePersistentStore),
                itemId,
                cancellationToken);

            SetLastCollectingTimeByEvent(nameof(OsRestartShutdownInfo), DateTime.UtcNow);

            return collectedData;
        }

        /// <summary>
        /// Under _lockForBsod, gets BugCheck events through BsodHandler and picks a dump for each
        /// one: the event's own DumpFilePath if it was written within 30 s before the bug check,
        /// otherwise the closest small memory dump in that range. Details read from the dump take
        /// priority, and gaps are filled from the event. An event with no usable dump is still
        /// returned with its event data. If cancelled, nothing is returned and the mark is not
        /// moved.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<BsodEvent>> CollectBsodData(ItemId itemId,
            CancellationToken cancellationToken)
        {
            lock (_lockForBsod)
            {
                var ret = new List<CollectionDatatypeItem<BsodEvent>>();

                // Read once per call and copied onto every event enriched from a dump.
                string kernelModeCrashDumpSetting = _bsodRetriever.GetKernelModeMemoryDumpSetting();

                // GetSmallMemoryDumpFiles() will return null if SmallMemoryDump folder don't exist
                List<FileInfo> smallMemoryDumpFiles = _bsodRetriever.GetSmallMemoryDumpFiles();

                // Used for the already-processed check inside the loop. The handler below reads
                // the mark again on its own.
                DateTime lastCollectingTime = GetLastCollectingTimeByEvent(nameof(BsodEvent));

                var bsodCollectedData = CollectDataHelper<BsodEvent, BsodHandler>(
                    new BsodHandler(_log, GetLastCollectingTimeByEvent(nameof(BsodEvent))),
                    itemId,
                    cancellationToken);

                foreach (var entry in bsodCollectedData)
                {
                    try
                    {
                        // After cancellation, this throws for every remaining entry. The per-event
                        // catch logs each one, and the check after the loop then returns an empty
                        // list.
                        cancellationToken.ThrowIfCancellationRequested();

                        // Parses the item's serialized blob back into a BsodEvent, so its fields
                        // can be read and DumpFilePath can be replaced.
                        var data = BsodEvent.Parser.ParseFrom(
                            entry.SerializedBlob);

                        if (data == null)
                        {
                            _log.Error("CollectBsodData: parsing BSOD event failed");
                            continue;
                        }

                        // Events with no dump path are logged and left out of the result entirely.
                        if (string.IsNullOrEmpty(data.DumpFilePath))
                        {
                            _log.Error("CollectBsodData: BSOD DumpFilePath null or empty");
                            continue;
                        }

                        // The ID is "BsodEvent_" plus the bug check timestamp's diagnostic text,
                        // with the surrounding quotes and every "Z" removed.
                        ItemId id = new ItemId("BsodEvent_" + data.BugCheckTime.ToDiagnosticString().Trim('"').Replace("Z", ""));

                        // The comparison is strict, so an event stamped exactly at the mark is
                        // still processed.
                        if (TimeExtensions.ToTimestamp(lastCollectingTime) > data.BugCheckTime)
                        {
                            _log.Error($"{nameof(CollectBsodData)}: Skip the ItemId [{id}] since has been processed before");
                            continue;
                        }

                        // TiemExtensions.ToDateTimate() will return UTC
                        var bugCheckTime = data.BugCheckTime.ToDateTime().ToUniversalTime();

                        // Stays empty when no small dump matches. File.Exists returns false for an
                        // empty string, which sends control into the no-small-dump branch below.
                        string smallMemoryDumpFilePath = string.Empty;

                        // Math.Abs(double.MinValue) equals double.MaxValue, so any first file
                        // inside the window beats this starting value.
                        double tMsDiff = double.MinValue;

                        if (smallMemoryDumpFiles != null)
                        {
                            int index = -1;

                            foreach (var smallMemoryDumpFile in smallMemoryDumpFiles)
                            {
                                var smallMemoryDumpLastWriteTime =
                                    smallMemoryDumpFile.LastWriteTimeUtc;

                                var timeDiff =
                                    smallMemoryDumpLastWriteTime.Subtract(bugCheckTime);

                                var timeDiffMs = timeDiff.TotalMilliseconds;

                                // If there are multiple files lying in the time range, pick the closet one
                                if (timeDiffMs <= 0 &&
                                    Math.Abs(timeDiffMs) <= ThirtySecondsInMs &&
                                    Math.Abs(timeDiffMs) < Math.Abs(tMsDiff))
                                {
                                    index = smallMemoryDumpFiles.IndexOf(smallMemoryDumpFile);
                                    smallMemoryDumpFilePath = smallMemoryDumpFile.FullName;
                                    tMsDiff = timeDiffMs;
                                }
                            }

                            // Removing the chosen file after the scan stops a later BSOD event in
                            // this call from claiming the same small dump.
                            if (index != -1)
                            {
                                smallMemoryDumpFiles.RemoveAt(index);
                            }
                        }

                        // This is the path reported by the event, which the comments below refer
                        // to as MEMORY.DMP.
                        var memoryDmpFile = new FileInfo(data.DumpFilePath);

                        // When the file is missing these values are never read, because
                        // isMemoryDmpRecent checks Exists first.
                        DateTime? memoryDmpFileLastWriteTime =
                            memoryDmpFile.Exists
                                ? memoryDmpFile.LastWriteTimeUtc
                                : default;

                        TimeSpan? memoryTimeDiff =
                            memoryDmpFile.Exists
                                ? memoryDmpFileLastWriteTime!.Value.Subtract(bugCheckTime)
                                : default;

                        var tMsDiffForMemoryDmp = memoryDmpFile.Exists ?
                            memoryTimeDiff!.Value.TotalMilliseconds :
                            double.MinValue;

                        // MEMORY.DMP exists and lies in recent range
                        bool isMemoryDmpRecent =
                            memoryDmpFile.Exists &&
                            tMsDiffForMemoryDmp <= 0 &&
                            Math.Abs(tMsDiffForMemoryDmp) <= ThirtySecondsInMs;

                        // Outcomes: no small dump and no event dump returns the event data; no
                        // small dump and an event dump that is not recent also returns the event
                        // data; no small dump and a recent event dump continues with the event's
                        // path; a found small dump replaces the path only when the event's dump is
                        // missing or not recent.
                        if (!File.Exists(smallMemoryDumpFilePath))
                        {
                            // Both MEMORY.DMP and small memory dump not exist.
                            if (!memoryDmpFile.Exists)
                            {
                                _log.Error(
                                    "CollectBsodData: BSOD 'MEMORY.DMP' and 'small memory dump file' not found");

                                ret.Add(new CollectionDatatypeItem<BsodEvent>(data, id, DateTimeOffset.UtcNow));

                                continue;
                            }

                            // MEMORY.DMP exists & considerded a recent dump
                            if (!isMemoryDmpRecent)
                            {
                                _log.Error($"CollectBsodData: {data.DumpFilePath} doesn't belong to this BSOD");

                                ret.Add(new CollectionDatatypeItem<BsodEvent>(data, id, DateTimeOffset.UtcNow));

                                continue;
                            }
                        }
                        // Small memory dump exists
                        else
                        {
                            // Paths are compared ignoring case. If they name the same file, the
                            // event's path is kept as is.
                            if (!smallMemoryDumpFilePath.Equals(data.DumpFilePath, StringComparison.OrdinalIgnoreCase))
                            {
                                // Current MEMORY.DMP doesn't exist or isn't recent,
                                // so the small memory dump file is used instead
                                if (!memoryDmpFile.Exists || !isMemoryDmpRecent)
                                {
                                    data.DumpFilePath = smallMemoryDumpFilePath;
                                }
                            }
                        }

                        // Get the BugCheck description and recommendation
                        // else add one unknown type data to collection.
                        BsodEvent bsod = _bsodRetriever.GetBsodDataFromDump(
                            data.DumpFilePath,
                            data.BugCheckTime);

                        // When the dump yields nothing, the event is still reported, using only
                        // the data from the event log.
                        if (bsod == null)
                        {
                            _log.Error($"CollectBsodData: {data.DumpFilePath} null BSOD dump data");

                            ret.Add(new CollectionDatatypeItem<BsodEvent>(data, id, DateTimeOffset.UtcNow));

                            continue;
                        }

                        // Assign a serverity to differentiate BSOD events
                        // and KDUMP events
                        bsod.Severity = data.Severity;

                        // ??= only fills fields the dump parse left null, so values from the dump
                        // take priority over those from the event.
                        bsod.OriginalRecordId ??= data.OriginalRecordId;

                        bsod.BugCheckCode ??= data.BugCheckCode;
                        bsod.BugCheckDescription ??= data.BugCheckDescription;

                        bsod.BugCheckParam1 ??= data.BugCheckParam1;
                        bsod.BugCheckParam2 ??= data.BugCheckParam2;
                        bsod.BugCheckParam3 ??= data.BugCheckParam3;
                        bsod.BugCheckParam4 ??= data.BugCheckParam4;

                        bsod.BugCheckReportID ??= data.BugCheckReportID;
                        bsod.BugCheckString ??= data.BugCheckString;

                        // Overwrites unconditionally with the setting read once at the top of the
                        // call.
                        bsod.KernelModeCrashDumpSetting = kernelModeCrashDumpSetting;

                        ret.Add(new CollectionDatatypeItem<BsodEvent>(bsod, id, DateTimeOffset.UtcNow));
                    }
                    catch (Exception exc)
                    {
                        // Only the failing entry is dropped. Cancellation also ends up here, once
                        // per remaining entry.
                        _log.Error($"CollectBsodData Unable to get"
                            + " BSOD data from BugCheck event log or"
                            + " Kernel-Mode Memory Dump file").Debug(exc);
                    }
                }

                // Discards everything collected so far and skips the mark update, so the next call
                // reads the same window again.
                if (cancellationToken.IsCancellationRequested)
                {
                    _log.Error("CollectBsodData: The current collection task has been canceled");
                    return new List<CollectionDatatypeItem<BsodEvent>>();
                }

                // The mark is only moved after a full run that was not cancelled.
                SetLastCollectingTimeByEvent(nameof(BsodEvent), DateTime.UtcNow);

                return ret;
            }
        }

        /// <summary>
        /// Shares _lockForBsod with CollectBsodData, then follows the usual handler pattern for WER
        /// BSOD events.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<WERBsodEvent>> CollectWERBsodEvent(ItemId itemId,
            CancellationToken cancellationToken)
        {
            lock (_lockForBsod)
            {
                var collectedData = CollectDataHelper<WERBsodEvent, WERBsodEventHandler>(
                    new WERBsodEventHandler(_log, GetLastCollectingTimeByEvent(nameof(WERBsodEvent))),
                    itemId,
                    cancellationToken);

                SetLastCollectingTimeByEvent(nameof(WERBsodEvent), DateTime.UtcNow);

                return collectedData;
            }
        }

        /// <summary>
        /// Creates a fresh event log getter for each call and disposes it afterwards. A null result
        /// becomes an empty list, and for ItemId.All every entry is returned with the ID and
        /// timestamp the handler assigned. For a specific ID, exactly one matching entry must
        /// exist, or an exception is thrown.
        /// </summary>
        private List<CollectionDatatypeItem<T>> CollectDataHelper<T, H>(H handler,
            ItemId itemId,
            CancellationToken cancellationToken)
            where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
            where H : EventLogHandler<T>
        {
            using (var eventLogGetter = _getterCreator.Create())
            {
                List<KeyValuePair<ItemId, (T Data, DateTimeOffset TimeStamp)>> match = eventLogGetter.GetEventLog<T>(handler);

                if (match == null)
                {
                    return new List<CollectionDatatypeItem<T>>();
                }

                if (itemId.IsAll)
                {
                    return match.Select(
                        e => new CollectionDatatypeItem<T>(e.Value.Data, e.Key, e.Value.TimeStamp)).ToList();
                }

                var ret = match.Where(
                    e => e.Key == itemId).Select(
                    e => new CollectionDatatypeItem<T>(e.Value.Data, e.Key, e.Value.TimeStamp)).ToList();

                // Throws both when nothing matches and when the handler produced duplicate keys,
                // for example two entries with the same ID.
                if (ret.Count != 1)
                {
                    throw new ArgumentOutOfRangeException(
                        $"got no or more than 1 specific data by item ID: {itemId}");
                }

                return ret;
            }
        }

        #region Os uptime and suspend/resume

        /// <summary>
        /// default(DateTime) stands for "use now", so a caller can't set DateTime.MinValue
        /// explicitly.
        /// </summary>
        private void UpdateCollectionProcessStartTime(DateTime now = default)
        {
            _collectionProcessStartUtcTime = now == default ? DateTime.UtcNow : now;
        }

        private DateTime CollectionProcessStartTime => _collectionProcessStartUtcTime;

        /// <summary>
        /// Wakes the background uptime thread only on resume; other notification types are ignored.
        /// </summary>
        private void OnSuspendResumeNotification(SuspendResumeNotificationEvent e)
        {
            if (e.Type == SuspendResumeNotificationEvent.SuspendResumeType.Resume)
            {
                _signal.Set();
            }
        }

        /// <summary>
        /// Same wake-up as OnSuspendResumeNotification, triggered by a power mode change to Resume.
        /// </summary>
        private void OnPowerModeChanged(PowerModeChangedEvent e)
        {
            if (e.Mode == PowerModeChangedEvent.PowerMode.Resume)
            {
                _signal.Set();
            }
        }

        /// <summary>
        /// Looks up the system notification plugin and starts the power mode and suspend/resume
        /// listeners. The PluginNotReadyException thrown when the plugin is missing is caught right
        /// here and logged, so OnStart continues with _sns null.
        /// </summary>
        private void InitializeSuspendResume()
        {
            using (DebugEx.TraceEntryAndExit())
            {
                try
                {
                    _sns = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>();

                    if (_sns is null)
                    {
                        throw new PluginNotReadyException("plugin of ISystemNotificationSupport is not found");
                    }

                    _powerModeEventListener =
                       _sns.GetEventListener<PowerModeChangedEvent>(OnPowerModeChanged);
                    _powerModeEventListener.RunAsync();

                    _suspendResumeEventListener =
                        _sns.GetEventListener<SuspendResumeNotificationEvent>(OnSuspendResumeNotification);
                    // Sets a 20-second delay interval on this listener before it is started.
                    _suspendResumeEventListener.SetDelayInterval(TimeSpan.FromSeconds(20));
                    _suspendResumeEventListener.RunAsync();
                }
                catch (Exception e)
                {
                    _log.Error("failed to subscribe the power mode change event").Debug(e);
                }
            }
        }

        /// <summary>
        /// After a 30 s delay, sets _signal every 30 s. Once 15 minutes have passed since the first
        /// signal, it switches to every 60 minutes. The background loop also switches
        /// _retrievingInterval to phase two after a successful collection, so the longer interval
        /// can start earlier. Cancellation makes Task.Delay throw TaskCanceledException, which ends
        /// the loop with only a debug log.
        /// </summary>
        private async Task PeriodicRetrievingTriggerAsync()
        {
            try
            {
                await Task.Delay(_initialRetrievingDelay, _cancellation.Token);

                var start = DateTime.Now;

                while (!_cancellation.Token.IsCancellationRequested)
                {
                    _signal.Set();

                    if (DateTime.Now - start >= _phaseOneRetrievingDuration)
                    {
                        _retrievingInterval = _phaseTwoRetrievingInterval;
                    }

                    await Task.Delay(_retrievingInterval, _cancellation.Token);
                }
            }
            catch (TaskCanceledException)
            {
                _log.Debug($"task {nameof(PeriodicRetrievingTriggerAsync)} is cancelled");
            }
            catch (Exception exc)
            {
                _log.Error($"unexpected error in {nameof(PeriodicRetrievingTriggerAsync)}").Debug(exc);
            }
        }

        /// <summary>
        /// The audit query and the periodic trigger are started without awaiting, so they run
        /// alongside OnStart. The uptime thread is started last, after the listeners that signal
        /// it.
        /// </summary>
        private void OnStartOfEventLogSuspendResume()
        {
            InitializeSuspendResume();

            UpdateProcessCreationAuditStateAsync();
            PeriodicRetrievingTriggerAsync();

            _retrieveThread = new Thread(RetrieveOsUptimeInfoInBackground) { IsBackground = true, Name = "OsUpTimePollingThread" };
            _retrieveThread.Start();
        }

        /// <summary>
        /// Cancels first, so the trigger and the thread's loop stop. The Set wakes a thread blocked
        /// in WaitOne so it sees the cancellation and returns; without it, Join could wait until
        /// some later signal. Each listener is disposed in its own try, so one failure does not
        /// skip the other.
        /// </summary>
        private void OnStopOfEventLogSuspendResume()
        {
            using (DebugEx.TraceEntryAndExit())
            {
                _cancellation.Cancel();

                _signal.Set();

                _retrieveThread.Join();

                try
                {
                    _powerModeEventListener?.Dispose();
                }
                catch (Exception e)
                {
                    _log.Error("failed to unsubscribe power mode change event").Debug(e);
                }

                try
                {
                    _suspendResumeEventListener?.Dispose();
                }
                catch (Exception e)
                {
                    _log.Error("failed to unsubscribe suspend resume event").Debug(e);
                }
            }
        }

        /// <summary>
        /// Runs auditpol.exe from the system directory and appends each output line with no
        /// separator, so the trimmed text ends with the policy value from the last line. Example:
        /// output ending "Process Creation    Success" gives true, and one ending "No Auditing"
        /// gives false. If the process fails to start, the flag stays null.
        /// </summary>
        private async Task UpdateProcessCreationAuditStateAsync()
        {
            var output = new StringBuilder();

            IAsyncProcess? p =
                await new ProcessRunner(Environment.SystemDirectory).RunProcess(
                    "auditpol.exe",
                    args: "/get /subcategory:\"Process Creation\"",
                    processOutputHandler: (e, outLine) => output.Append(outLine.Data),
                    processExitedHandler: null,
                    cancellationToken: _cancellation.Token);

            if (p is null)
            {
                _log.Error("The ProcessRunner failed to start.");
                return;
            }

            // If the token is cancelled while auditpol.exe runs, the process is killed, which lets
            // the wait below finish. The registration is removed in the finally block.
            var registration = _cancellation.Token.Register(() =>
            {
                _log.Debug("Stopping auditpol.exe");
                p.Kill().GetAwaiter().GetResult();
            });

            try
            {
                // The wait itself has no token; cancellation ends it through the Kill registered
                // above.
                await p.WaitForExitAsync(CancellationToken.None);

                var result = output.ToString().TrimEnd();

                // for Japanese version of Windows
                // The intention is to parse output of auditpol.exe:
                //   Process Creation             成功

                _isProcessCreationEnabled =
                    result.EndsWith("Success and Failure") || result.EndsWith("Success") || result.EndsWith("成功");
            }
            finally
            {
                registration.Dispose();
            }
        }

        /// <summary>
        /// Only the "OperatingSystemUptimeInfo_0" item, or all items, may be requested. Under the
        /// lock the producer also uses, drains every queued batch into one list. Example: queued
        /// batches of 1 and 2 items return 3 items and leave the queue empty. With nothing queued,
        /// it throws only when the audit policy is known to be disabled; an unknown (null) state
        /// returns an empty list.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<OperatingSystemUptimeInfo>> CollectOsUptimeInfo(
            ItemId itemId,
            CancellationToken cancellationToken)
        {
            if (itemId.IsSpecific && itemId != _defaultOSUptimeItemId)
            {
                throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
            }

            lock (_queuedCollectionData)
            {
                var ret = new List<CollectionDatatypeItem<OperatingSystemUptimeInfo>>();

                while (_queuedCollectionData.Any())
                {
                    var entity = _queuedCollectionData.Dequeue();

                    ret.AddRange(entity);
                }

                return ret.Any() 
                    ? ret 
                    : _isProcessCreationEnabled == false
                        ? throw new DtpException("audit policy of 'Process Creation' is disabled")
                        : new List<CollectionDatatypeItem<OperatingSystemUptimeInfo>>();
            }
        }

        /// <summary>
        /// The single item ID used both by the background collection and by the guard in
        /// CollectOsUptimeInfo.
        /// </summary>
        private readonly ItemId _defaultOSUptimeItemId =
            new ItemId("OperatingSystemUptimeInfo_0");

        /// <summary>
        /// Datatype ID sent in the uptime change notification.
        /// </summary>
        private readonly DatatypeId _suspendResumeDatatypeId =
            new OperatingSystemUptimeInfo().Metadata.DatatypeId;

        private static readonly TimeSpan _initialRetrievingDelay = TimeSpan.FromSeconds(30);

        private static readonly TimeSpan _phaseOneRetrievingInterval = TimeSpan.FromSeconds(30);

        /// <summary>
        /// 1 * 60 minutes, so 60 minutes between triggers once phase one ends.
        /// </summary>
        private static readonly TimeSpan _phaseTwoRetrievingInterval = TimeSpan.FromMinutes(1 * 60);

        /// <summary>
        /// With 30 s intervals, phase one gives roughly 30 triggers before the switch to hourly
        /// ones.
        /// </summary>
        private static readonly TimeSpan _phaseOneRetrievingDuration = TimeSpan.FromMinutes(15);

        /// <summary>
        /// Starts at 30 s. It is set to phase two by the trigger after 15 minutes or by the
        /// background loop after a successful collection.
        /// </summary>
        private TimeSpan _retrievingInterval = _phaseOneRetrievingInterval;

        /// <summary>
        /// An AutoResetEvent lets each Set release one WaitOne and then resets. Several Sets before
        /// the thread waits again collapse into a single wake-up.
        /// </summary>
        private readonly AutoResetEvent _signal = new(false);

        /// <summary>
        /// Batches produced by the background thread and consumed by CollectOsUptimeInfo, both
        /// locking on the queue itself.
        /// </summary>
        private readonly Queue<List<CollectionDatatypeItem<OperatingSystemUptimeInfo>>> _queuedCollectionData = new();
        /// <summary>
        /// Shared by the periodic trigger, the auditpol run, the background thread and its handler.
        /// OnStop cancels it.
        /// </summary>
        private readonly CancellationTokenSource _cancellation = new();

        /// <summary>
        /// On each wake-up, records the start time, points the reused handler at the stored mark
        /// and collects the one default item. It then moves the mark, queues the batch and raises a
        /// change notification. Any exception skips all three steps, so the next signal retries
        /// from the same mark.
        /// </summary>
        private void RetrieveOsUptimeInfoInBackground()
        {
            // The handler gets the same signal and token as this loop. Only its _collectedFromTime
            // is updated between iterations.
            OSUptimeInfoHandler handler = new OSUptimeInfoHandler(_log, _dateTimePersistentStore, _signal, _cancellation.Token);

            var token = _cancellation.Token;

            while (!token.IsCancellationRequested)
            {
                _signal.WaitOne();

                if (token.IsCancellationRequested)
                {
                    return;
                }

                UpdateCollectionProcessStartTime();
                handler._collectedFromTime = GetLastCollectingTimeByEvent(nameof(OperatingSystemUptimeInfo));

                try
                {
                    // A specific item ID is passed, so CollectDataHelper throws unless the handler
                    // returns exactly one entry with that ID. The catch below then swallows that
                    // exception.
                    var collectedData = CollectDataHelper<OperatingSystemUptimeInfo, OSUptimeInfoHandler>(
                        handler,
                        _defaultOSUptimeItemId,
                        token);

                    SetLastCollectingTimeByEvent(nameof(OperatingSystemUptimeInfo), DateTime.UtcNow);
                    _retrievingInterval = _phaseTwoRetrievingInterval;

                    lock (_queuedCollectionData)
                    {
                        _queuedCollectionData.Enqueue(collectedData);
                    }

                    OnDatatypeValueChanged(new DatatypeValueChangedArg(CollectionProcessStartTime,
                        _suspendResumeDatatypeId, _defaultOSUptimeItemId));
                }
                catch (Exception)
                {
                    // no-op
                }
            }
        }

        #endregion
    }
}
