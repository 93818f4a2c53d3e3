/*
 * A Serilog enricher that adds the current process id to each log event. It looks the id up once
 * per enricher instance and reuses the same property after that.
 */
using Serilog.Core;
using Serilog.Events;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Logging
{
    [ExcludeFromCodeCoverage]
    public class ProcessIdEnricher : ILogEventEnricher
    {
        private LogEventProperty? _cachedProperty;

        public const string ProcessIdPropertyName = "ProcessId";

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            // The first call builds the property and later calls reuse it, so the process is
            // queried only once.
            _cachedProperty = _cachedProperty ?? propertyFactory.CreateProperty(ProcessIdPropertyName, GetProcessId());

            logEvent.AddPropertyIfAbsent(_cachedProperty);
        }

        private static int GetProcessId()
        {
            using (var process = System.Diagnostics.Process.GetCurrentProcess())
            {
                return process.Id;
            }
        }
    }
}
