/*
 * Turns energy estimation records from the Microsoft-Windows-Energy-Estimation-Engine ETW provider
 * into EnergyEstimationTraceEvent notifications. Activate opens a real-time TraceEventSession that
 * enables only event ID 37, attaches OnTraceEvent, and runs the session's Process loop on a
 * background thread. OnTraceEvent drops records whose RecordMeasured or RecordFlags payload does
 * not match the target constants, and delivers the rest through the base provider. DisposeSession
 * undoes Activate in reverse order, and Deactivate and OnStop both call it. The _session and
 * _sessionThread fields are only read or written under the _sync lock.
 */
using Torritix.TechHub.Plugins.SystemNotification.ETW.Events;
using Torritix.TechHub.Plugins.SystemNotification.Providers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Microsoft.Diagnostics.Tracing;
using Microsoft.Diagnostics.Tracing.Session;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Providers
{
    [DefaultProvider]
    internal class EnergyEstimationTraceEventProvider : BaseEventNotificationProvider<EnergyEstimationTraceEvent>
    {
        /// <summary>
        /// EnableProvider and DisableProvider both use this name, so a change here must keep them
        /// matching.
        /// </summary>
        public const string EnergyEstimationProviderName = "Microsoft-Windows-Energy-Estimation-Engine";
        /// <summary>
        /// This is the only event ID passed in EventIDsToEnable, so the session receives no other
        /// events from the provider.
        /// </summary>
        public const int QueryStatsEnergyEstimate37 = 37;

        /// <summary>
        /// OnTraceEvent delivers an event only when its RecordMeasured payload equals this value
        /// and its RecordFlags payload equals TargetRecordFlags. For example, a record with
        /// RecordMeasured 2048 and RecordFlags 0x08 is delivered, and the same record with
        /// RecordFlags 0x04 is dropped.
        /// </summary>
        public const uint TargetRecordMeasured = 2048;
        public const uint TargetRecordFlags = 0x08;

        private readonly IDtpLog _log = Shared.Log;
        private TraceEventSession? _session;
        private Thread? _sessionThread;
        /// <summary>
        /// This lock keeps Activate and DisposeSession from running together, so a session cannot
        /// be torn down while it is still being set up.
        /// </summary>
        private object _sync = new object();

        /// <summary>
        /// Runs on the processing thread started in Activate, once for each event that
        /// Source.Process dispatches.
        /// </summary>
        private void OnTraceEvent(TraceEvent eventData)
        {
            EnergyEstimationTraceEvent processedEvent;

            // if data is not correct - ignore event
            if (eventData.GetPayloadOrDefaultByName<int>("RecordMeasured") != TargetRecordMeasured
                || eventData.GetPayloadOrDefaultByName<int>("RecordFlags") != TargetRecordFlags)
            {
                return;
            }

            processedEvent = new EnergyEstimationTraceEvent(
                    eventData.GetPayloadOrDefaultByName<string>("AppName"),
                    eventData.TimeStamp,
                    eventData.GetPayloadOrDefaultByName<ulong>("CpuEnergy"),
                    eventData.GetPayloadOrDefaultByName<ulong>("SocEnergy"),
                    eventData.GetPayloadOrDefaultByName<ulong>("DisplayEnergy"),
                    eventData.GetPayloadOrDefaultByName<ulong>("DiskEnergy"),
                    eventData.GetPayloadOrDefaultByName<ulong>("NetworkEnergy"),
                    eventData.GetPayloadOrDefaultByName<ulong>("MbbEnergy")
                );

            _log.Debug($"EnergyEstimationTraceEventProvider got:\n{processedEvent}");
            // The payload fields are passed in the constructor's order: application name,
            // timestamp, then the CPU, SoC, display, disk, network and Mbb energy values.
            DeliverEvent(processedEvent);
        }

        public override void Activate()
        {
            TraceEventSession? session;

            lock (_sync)
            {
                session = null;

                try
                {
                    session = new TraceEventSession("DtpEnergyEstimationSession", TraceEventSessionOptions.Create);
                    // Verbose level and every keyword bit (ulong.MaxValue) let the event ID list
                    // be the only filter.
                    session.EnableProvider(EnergyEstimationProviderName
                        , TraceEventLevel.Verbose
                        , ulong.MaxValue
                        , new TraceEventProviderOptions() { EventIDsToEnable = new List<int>() { QueryStatsEnergyEstimate37 } });
                    // The handler is attached before Process starts, so no events dispatched at
                    // startup are lost.
                    session.Source.Dynamic.All += OnTraceEvent;
                }
                //sonar C# ignore rule for broad exception catching as per https://rules.sonarsource.com/csharp/RSPEC-2221/
                catch //NOSONAR
                {
                    // If setup fails, any part of the session that was created is disposed and the
                    // exception is rethrown, so _session and _sessionThread keep their earlier
                    // values.
                    session?.Source?.Dispose();
                    session?.Dispose();
                    throw;
                }

                // The thread signals this event before calling Process. The wait below therefore
                // confirms only that the thread is running, not that processing has succeeded.
                using (var threadStartedEvent = new AutoResetEvent(false))
                {
                    // The thread is a background thread, so it does not keep the host process
                    // alive on exit.
                    Thread th = new Thread(() =>
                    {
                        try
                        {
                            threadStartedEvent.Set();

                            // Process blocks until the source is disposed, so this thread lives
                            // until DisposeSession runs.
                            session.Source.Process();
                        }
                        catch (Exception e) // normal situation when :Dispose();
                        {
                            // Disposing the source during DisposeSession can end Process with an
                            // exception. Any exception is logged here and the thread then exits
                            // without rethrowing.
                            _log.Error("error process of ETW TraceEventSession").Debug(e);
                        }
                    })
                    { IsBackground = true, Name = "EtwSession_E3" };

                    th.Start();

                    // If the thread has not signalled within 3 seconds, the session is disposed
                    // and Activate throws, leaving the fields unset.
                    if (!threadStartedEvent.WaitOne(TimeSpan.FromSeconds(3)))
                    {
                        session?.Source?.Dispose();
                        session?.Dispose();
                        throw new InvalidOperationException("failed to start thread for ETW session process");
                    }

                    // The fields are assigned only after setup has fully succeeded.
                    _session = session;
                    _sessionThread = th;
                }
            }
        }

        /// <summary>
        /// A second call returns at the null check, so calling Deactivate and then OnStop is
        /// harmless.
        /// </summary>
        private void DisposeSession()
        {
            lock (_sync)
            {
                if (_session == null)
                {
                    return;
                }

                try
                {
                    _session.Source.Dynamic.All -= OnTraceEvent;

                    _session.DisableProvider(EnergyEstimationProviderName);
                    // Disposing the source makes Process return, which lets the thread end before
                    // the Join below.
                    _session.Source.Dispose();
                    _session.Dispose();
                    _session = null;

                    // If there is no thread, the comparison is null against false, which is false,
                    // so nothing is logged. If the join times out, an error is logged but the
                    // method does not throw.
                    if(_sessionThread?.Join(TimeSpan.FromSeconds(1)) == false)
                    {
                        _log.Error("cannot stop process in ETW TraceEventSession. It took too long");
                    }
                }
                finally
                {
                    // The fields are cleared even if a disposal step throws, so later calls see no
                    // session and return early.
                    _session = null;
                    _sessionThread = null;
                }
            }
        }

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
