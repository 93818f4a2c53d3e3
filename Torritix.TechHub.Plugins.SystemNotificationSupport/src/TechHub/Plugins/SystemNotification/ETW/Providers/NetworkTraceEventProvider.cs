/*
 * Captures TCP and UDP send and receive traffic over IPv4 and IPv6 from a kernel ETW session. Each
 * such event is delivered as one NetworkTraceEvent, with the size placed in the received slot for
 * receives and in the sent slot for sends. Activate builds the session and attaches the handlers,
 * then runs Source.Process on a background thread and waits for that thread to signal that it has
 * started. StopSession, reached from Deactivate and OnStop, stops the session, waits briefly for
 * the thread and disposes everything. A one-count semaphore keeps Activate and StopSession from
 * overlapping.
 */
using Torritix.TechHub.Plugins.SystemNotification.ETW.Events;
using Torritix.TechHub.Plugins.SystemNotification.Providers;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Microsoft.Diagnostics.Tracing;
using Microsoft.Diagnostics.Tracing.Parsers;
using Microsoft.Diagnostics.Tracing.Parsers.Kernel;
using Microsoft.Diagnostics.Tracing.Session;
using System.Diagnostics;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Providers
{
    /// <summary>
    /// provider to get ETW event of network situation
    /// </summary>
    [DefaultProvider]
    internal class NetworkTraceEventProvider : BaseEventNotificationProvider<NetworkTraceEvent>
    {
        /// <summary>
        /// the instance of <see cref="TraceEventSession"/>. Only one instance need to be created for one type of ETW events
        /// </summary>
        private TraceEventSession? _session;

        /// <summary>
        /// Runs Source.Process, which blocks until the session stops; StopSession joins this
        /// thread.
        /// </summary>
        private Thread? _processThread;

        private readonly IDtpLog _log = Shared.Log;

        /// <summary>
        /// A count of 1 admits one holder at a time; Activate and StopSession each hold it for
        /// their whole body through a using declaration.
        /// </summary>
        private readonly SemaphoreSlim _sem = new SemaphoreSlim(1);

        private Disposable GetScopeLock()
        {
            return _sem.DisposableWait();
        }

        public override uint DefaultMaximumCachedEventNumber => 100;

        public override void Activate()
        {
            using var scopeLock = GetScopeLock();

            TraceEventSession? newSession = null;
            try
            {
                newSession = new TraceEventSession("DtpKernalSession", TraceEventSessionOptions.Create);
                // Only the TCP/IP kernel keyword is enabled, with no stack capture.
                newSession.EnableKernelProvider(KernelTraceEventParser.Keywords.NetworkTCPIP, KernelTraceEventParser.Keywords.None);
                var source = newSession.Source;
                // IPV4 receive
                source.Kernel.TcpIpRecv += (TcpIpTraceData data) =>
                {
                    DeliverEvent(new NetworkTraceEvent(data.ProcessName, data.ProcessID, data.size, 0, data.TimeStamp, data.daddr, data.saddr));
                };
                // IPV6 receive
                source.Kernel.TcpIpRecvIPV6 += (TcpIpV6TraceData data) =>
                {
                    DeliverEvent(new NetworkTraceEvent(data.ProcessName, data.ProcessID, data.size, 0, data.TimeStamp, data.daddr, data.saddr));
                };
                // UDP receive
                source.Kernel.UdpIpRecv += (UdpIpTraceData data) =>
                {
                    DeliverEvent(new NetworkTraceEvent(data.ProcessName, data.ProcessID, data.size, 0, data.TimeStamp, data.daddr, data.saddr));
                };
                // UDP V6 receive
                source.Kernel.UdpIpRecvIPV6 += (UpdIpV6TraceData data) =>
                {
                    DeliverEvent(new NetworkTraceEvent(data.ProcessName, data.ProcessID, data.size, 0, data.TimeStamp, data.daddr, data.saddr));
                };
                // TCP out
                source.Kernel.TcpIpSend += (TcpIpSendTraceData data) =>
                {
                    DeliverEvent(new NetworkTraceEvent(data.ProcessName, data.ProcessID, 0, data.size, data.TimeStamp, data.daddr, data.saddr));
                };
                // TCP V6 out
                source.Kernel.TcpIpSendIPV6 += (TcpIpV6SendTraceData data) =>
                {
                    DeliverEvent(new NetworkTraceEvent(data.ProcessName, data.ProcessID, 0, data.size, data.TimeStamp, data.daddr, data.saddr));
                };
                // UDP out
                source.Kernel.UdpIpSend += (UdpIpTraceData data) =>
                {
                    DeliverEvent(new NetworkTraceEvent(data.ProcessName, data.ProcessID, 0, data.size, data.TimeStamp, data.daddr, data.saddr));
                };
                // UDP V6 out
                source.Kernel.UdpIpSendIPV6 += (UpdIpV6TraceData data) =>
                {
                    DeliverEvent(new NetworkTraceEvent(data.ProcessName, data.ProcessID, 0, data.size, data.TimeStamp, data.daddr, data.saddr));
                };
            }
            catch (Exception)
            {
                // On any setup failure the partly built session is disposed and the exception
                // rethrown, so _session is never assigned a half-built session.
                newSession?.Source?.Dispose();
                newSession?.Dispose();
                throw;
            }

            // Assigned only after every handler is attached and before the processing thread reads
            // it.
            this._session = newSession;
            using var threadStarted = new AutoResetEvent(false);

            void ProcessEtwSession()
            {
                try
                {
                    // Signalled before Process because Process does not return until the session
                    // stops.
                    threadStarted.Set();
                    this._session.Source.Process();
                }
                catch (Exception ex)
                {
                    // A processing failure is logged and the thread ends; nothing else is raised
                    // for it.
                    _log.Error("error process of ETW TraceEventSession").Debug(ex);
                }
            }

            this._processThread = new Thread(ProcessEtwSession)
            {
                IsBackground = true,
                Name = "EtwSession_NetworkEvent"
            };
            this._processThread.Start();

            // Activate fails if the thread has not signalled within 3 seconds; _session stays
            // assigned, so StopSession can still release it.
            if (!threadStarted.WaitOne(TimeSpan.FromSeconds(3)))
            {
                throw new InvalidOperationException("failed to start thread for ETW session process");
            }
        }

        /// <summary>
        /// destroy the ETW session
        /// </summary>
        public override void Deactivate()
        {
            StopSession();
        }

        private void StopSession()
        {
            using var scopeLock = GetScopeLock();

            if (_session is null)
            {
                return;
            }

            try
            {
                // Stopping the session lets Process return so the thread can finish; with false, a
                // failure to stop throws.
                _session.Stop(false);
                // A thread still running after 1 second is only logged, and disposal continues
                // anyway.
                if (_processThread?.Join(TimeSpan.FromSeconds(1)) == false)
                {
                    _log.Error($"cannot stop process in ETW {nameof(TraceEventSession)}. It took too long");
                }

                _session?.Source?.Dispose();
                _session?.Dispose();
            }
            finally
            {
                // Cleared even if stopping throws, so a later call returns early at the null
                // check.
                _session = null;
            }
        }

        public override void OnStop()
        {
            StopSession();
        }
    }
}
