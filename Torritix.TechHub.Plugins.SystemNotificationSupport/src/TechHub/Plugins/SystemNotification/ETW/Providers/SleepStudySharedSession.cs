/*
 * Shares one real-time ETW session among any number of callbacks. The first Subscribe creates the
 * session, enables the providers with an event-ID filter chosen by OS build, and starts a
 * background thread that pumps events. Every event goes to each current callback, together with
 * the Windows 11 flag. The handler set is copy-on-write under _lock, so the pumping thread can
 * enumerate it without locking. When the last callback leaves, Unsubscribe tears the session down,
 * and a later Subscribe builds a fresh session and thread.
 */
using System;
using System.Collections.Generic;
using Microsoft.Diagnostics.Tracing;
using Microsoft.Diagnostics.Tracing.Session;
using Torritix.TechHub.Plugins.SystemNotification.ETW.Events;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Providers
{
    // provider "Microsoft-Windows-Kernel-Power"
    // provider "Microsoft-Windows-SleepStudy"
    internal class SleepStudySharedSession
    {
        /// <summary>
        /// Built eagerly when the type initializes; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static SleepStudySharedSession _instance = new();

        /// <summary>
        /// Build numbers at or above 22000 select the Windows 11 provider setup; for example, build
        /// 19045 uses the Kernel-Power-only branch.
        /// </summary>
        private const int FirstBuildVersionOfWin11 = 22000;

        public static SleepStudySharedSession Instance => _instance;

        private SleepStudySharedSession() { }

        private object _lock = new();

        private readonly IDtpLog _log = Shared.Log;

        private readonly bool _isWin11 = Environment.OSVersion.Version.Build >= FirstBuildVersionOfWin11;

        /// <summary>
        /// This set is always replaced, never changed in place, so a foreach already running on the
        /// processing thread keeps its own snapshot.
        /// </summary>
        private HashSet<Action<TraceEvent, bool>> _callbackHandlers = [];

        /// <summary>
        /// Non-null only between the first Subscribe and the last Unsubscribe.
        /// </summary>
        private TraceEventSession _session;

        public void Subscribe(Action<TraceEvent, bool> handler)
        {
            lock (_lock)
            {
                var handlers = new HashSet<Action<TraceEvent, bool>>(_callbackHandlers);
                // The duplicate check runs on the copy before it replaces the live set, so a
                // rejected call leaves the set unchanged.
                if (!handlers.Add(handler))
                    throw new ArgumentException($"the handler is already subscribed: {handler}");
                _callbackHandlers = handlers;

                // A count of 1 after adding means the set was empty, so only the first subscriber
                // starts the session; later subscribers share it.
                if (_callbackHandlers.Count == 1)
                {
                    const string sessionName = "DtpMsbSession";

                    _session = new(sessionName, TraceEventSessionOptions.NoPerProcessorBuffering);

                    // On Windows 11 the scenario start/stop IDs 8 and 9 come from the SleepStudy
                    // provider. On earlier builds Kernel-Power's IDs 515 and 516 are enabled
                    // instead. IDs 506 and 507 come from Kernel-Power in both branches.
                    if (_isWin11)
                    {
                        const string kernelPowerProvider = "Microsoft-Windows-Kernel-Power";

                        // A keyword mask of all ones passes every keyword, so EventIDsToEnable
                        // alone decides which events arrive.
                        _session.EnableProvider(kernelPowerProvider, TraceEventLevel.Verbose, matchAnyKeywords: ulong.MaxValue, new TraceEventProviderOptions
                        {
                            EventIDsToEnable = [
                                (int)SleepStudyEvent.TarceEventId.CSEnterReason,
                                (int)SleepStudyEvent.TarceEventId.CSExitReason,
                            ]
                        });

                        const string sleepStudyProvider = "Microsoft-Windows-SleepStudy";

                        _session.EnableProvider(sleepStudyProvider, TraceEventLevel.Verbose, matchAnyKeywords: ulong.MaxValue,
                            new TraceEventProviderOptions
                            {
                                EventIDsToEnable = [
                                (int)SleepStudyEvent.TarceEventId.ScenarioStartReason,
                                (int)SleepStudyEvent.TarceEventId.ScenarioStopReason,
                            ]
                            });
                    }
                    else
                    {
                        _session.EnableProvider(
                            SleepStudyEvent.KernelPowerProvider,
                            TraceEventLevel.Verbose,
                            matchAnyKeywords: ulong.MaxValue,
                            new TraceEventProviderOptions()
                            {
                                EventIDsToEnable = [
                                    (int)SleepStudyEvent.TarceEventId.CSEnterReason,
                                    (int)SleepStudyEvent.TarceEventId.CSExitReason,
                                    (int)SleepStudyEvent.TarceEventId.SpmScenarioStart,
                                    (int)SleepStudyEvent.TarceEventId.SpmScenarioStop
                                ]
                            });
                    }

                    // Runs on the processing thread and walks the handler set without taking the
                    // lock, while Subscribe and Unsubscribe replace that set with a changed copy under the lock.
                    _session.Source.Dynamic.All += (TraceEvent e) => {
                        // _callbackHandlers is read once when the loop starts, so a handler added
                        // or removed meanwhile takes effect from the next event.
                        foreach (var handler in _callbackHandlers)
                        {
                            // Each handler has its own try/catch, so one failing callback is
                            // logged and the rest still receive the event.
                            try
                            {
                                handler.Invoke(e, _isWin11);
                            }
                            catch (Exception ex)
                            {
                                _log.Error(ex, $"failures from calling callback '{handler}'");
                            }
                        }
                    };

                    // Process blocks while the session delivers events, so it runs on a dedicated
                    // thread. IsBackground keeps that thread from holding the process open.
                    new System.Threading.Thread(() =>
                    {
                        try
                        {
                            _session.Source.Process();
                        }
                        catch (Exception ex)
                        {
                            _log
                            .Error("exception in the process of ETW TraceEventSession")
                            .Debug(ex);
                        }
                    })
                    {
                        IsBackground = true,
                        Name = "EtwSession_MSB"
                    }.Start();
                }
            }
        }

        public void Unsubscribe(Action<TraceEvent, bool> handler)
        {
            lock (_lock)
            {
                var handlers = new HashSet<Action<TraceEvent, bool>>(_callbackHandlers);
                // Removing an unknown handler throws before the live set is touched.
                if (!handlers.Remove(handler))
                    throw new ArgumentException($"the handler does not exist: {handler}");
                _callbackHandlers = handlers;

                // A count of 0 means the last subscriber has left, so the session is torn down.
                if (_callbackHandlers.Count == 0)
                {
                    if (_session is null)
                        return;

                    // Only Kernel-Power is disabled by name; the SleepStudy provider enabled on
                    // Windows 11 is not disabled separately before the session is disposed.
                    _session.DisableProvider("Microsoft-Windows-Kernel-Power");

                    // The source is disposed before the session it reads from, and the field is
                    // cleared so the next first Subscribe builds a new session.
                    _session.Source.Dispose();
                    _session.Dispose();
                    _session = null;
                }
            }
        }
    }
}
