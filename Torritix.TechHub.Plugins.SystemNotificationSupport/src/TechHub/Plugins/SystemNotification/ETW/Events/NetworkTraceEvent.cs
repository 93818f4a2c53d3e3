/*
 * Describes one network trace record for a process: its name and id, received and sent byte
 * totals, and destination and source IP addresses.
 */
using System;
using System.Net;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Events
{
    public class NetworkTraceEvent : BaseEvent
    { 
        public string ProcessName { get; }

        public int ProcessId { get; }

        public int ReceivedTotalInBytes { get; }

        public int SentTotalInBytes { get; }

        public IPAddress DestinationAddress { get; }

        public IPAddress SourceAddress { get; }

        /// <summary>
        /// OccurrenceTime comes from the caller's time argument, not from DateTime.UtcNow as in the
        /// other trace events. inBytes becomes ReceivedTotalInBytes and outBytes becomes
        /// SentTotalInBytes.
        /// </summary>
        internal NetworkTraceEvent(string procName,int pid, int inBytes, int outBytes, DateTime time, IPAddress destAddr, IPAddress srcAddr)
            : base(nameof(NetworkTraceEvent),
                  "Network Trace Event",
                  new Guid("a44e0ea9-0897-497f-a0d7-384b9df84cc3"))
        {
            ProcessName = procName;
            ProcessId = pid;
            ReceivedTotalInBytes = inBytes;
            SentTotalInBytes = outBytes;
            OccurrenceTime = time;
            DestinationAddress = destAddr;
            SourceAddress = srcAddr;
        }
    }
}
