using Torritix.TechHub.Plugins.SystemNotification.ETW.Events;
using Torritix.TechHub.Plugins.SystemNotification.Providers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Microsoft.Diagnostics.Tracing;
using Microsoft.Diagnostics.Tracing.Session;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Providers
{
    /// <summary>
    /// Providing detailed power related information
    /// The best way to gain insight into why your PC wakes from Modern Standby on Windows 8.1 or later, 
    /// or exits DRIPS on Windows 10 version 1703 and later, is to use Windows Sleep Study. 
    /// You can use Sleep Study reports to determine the exact apps and background tasks that kept your 
    /// PC awake and consuming power
    /// </summary>
    [DefaultProvider]
    internal class PowerSleepStudyTraceEventProvider : BaseEventNotificationProvider<PowerSleepStudyTraceEvent>
    {
        public const string PowerSleepStudy = "Microsoft.Windows.Power.SleepStudy";

        public const string PowerSleepStudyTargetEventName = "SleepStudyTopOffenders";

        /// <summary>
        /// the instance of <see cref="TraceEventSession"/>. Only one instance need to be created for one type of ETW events
        /// </summary>
        private TraceEventSession? _session;

        public Guid PowerSleepStudyGuid = new Guid("30caae83-8eb3-4b59-b67e-e688f6f92e56");

        private readonly IDtpLog _log = Shared.Log;

        private void OnTraceEvent(TraceEvent eventData)
        {
            // Only top-offender events from the sleep study provider are forwarded; the session
            // delivers every event from the enabled provider.
            if (eventData.EventName != PowerSleepStudyTargetEventName || eventData.ProviderName != PowerSleepStudy)
            {
                return;
            }

            // Missing or mistyped payloads turn into null or 0 rather than dropping the record.
            var @event = new PowerSleepStudyTraceEvent(new PowerSleepStudyTraceEvent.TopOffender(name: eventData.GetPayloadOrDefaultByName<string>("name"),
                                                                                                           eventTime: eventData.TimeStamp,
                                                                                                           type: eventData.GetPayloadOrDefaultByName<int>("type"),
                                                                                                           activeTimeInHundredNs: eventData.GetPayloadOrDefaultByName<long>("activeTimeInHundredNs"),
                                                                                                           segmentDurationInUs: eventData.GetPayloadOrDefaultByName<long>("segmentDurationInUs"),
                                                                                                           csSessionId: eventData.GetPayloadOrDefaultByName<long>("csSessionId")));
            this._log.Debug($"TopOffender got:\n{@event}");
            DeliverEvent(@event);
        }

        /// <summary>
        /// start the ETW session to subscribe <see cref="PowerSleepStudyGuid"/> for Windows home spot finding
        /// </summary>
        public override void Activate()
        {
            void ConstructSession()
            {
                this._session = new TraceEventSession("DtpSleepStudySession", TraceEventSessionOptions.Create);
                // Passing ulong.MaxValue turns on every keyword of the provider at Informational
                // level.
                this._session.EnableProvider(PowerSleepStudyGuid, TraceEventLevel.Informational, ulong.MaxValue, null);

                this._session.Source.Dynamic.All += OnTraceEvent;

                void ProcessEtwSession()
                {
                    try
                    {
                        this._session.Source.Process();
                    }
                    catch (Exception ex)
                    {
                        _log.Error("exception in the process of ETW TraceEventSession").Debug(ex);
                    }
                }

                // The processing thread is not kept. DisposeSession relies on disposing the source
                // to end Process() on that thread.
                new Thread(ProcessEtwSession)
                {
                    IsBackground = true,
                    Name = "EtwSession_SleepStudy"
                }.Start();
            }

            ConstructSession();
        }

        private void DisposeSession()
        {
            if (_session is null)
            {
                return;
            }
            // The handler is removed and the provider is disabled before disposal, so no callback
            // runs against a session that is being disposed.
            this._session.Source.Dynamic.All -= OnTraceEvent;
            this._session.DisableProvider(PowerSleepStudyGuid);
            this._session.Source.Dispose();
            this._session.Dispose();

            // With the field cleared, a second Deactivate or OnStop call does nothing.
            this._session = null;
        }

        /// <summary>
        /// destroy the ETW session
        /// </summary>
        public override void Deactivate()
        {
            DisposeSession();
        }

        public override void OnStop()
        {
            DisposeSession();
        }
    }
}
