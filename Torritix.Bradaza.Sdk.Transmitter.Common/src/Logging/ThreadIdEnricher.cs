/*
 * A Serilog enricher that adds the calling thread's managed id to each log event as a four-digit,
 * zero-padded string; for example, thread 7 is written as 0007.
 */
using Serilog.Core;
using Serilog.Events;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Logging
{
    [ExcludeFromCodeCoverage]
    class ThreadIdEnricher : ILogEventEnricher
    {
        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("ThreadId", Thread.CurrentThread.ManagedThreadId.ToString("D4")));
        }
    }
}
