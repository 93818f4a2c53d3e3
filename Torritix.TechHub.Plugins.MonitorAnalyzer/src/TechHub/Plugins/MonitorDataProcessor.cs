/*
 * Collects size readings for one monitor and summarizes them on demand. The constructor copies the
 * monitor's identity into a single MonitorAnalysis that is reused. Each Process call appends one
 * record with its timestamp, and each read of Result recomputes the statistics from all records
 * gathered so far.
 */
using System;
using System.Collections.Generic;
using Torritix.TechHub.AnalyticsDatatypes;
using System.Linq;
using Torritix.TechHub.Datatypes;
namespace Torritix.TechHub.Plugins
{
    internal class MonitorDataProcessor
    {
        private readonly MonitorAnalysis _result = new();
        public void Process(MonitorInfo monitor, DateTimeOffset timestamp) => _thisMonitor.Add(new(monitor.VerticalResolution.Value, monitor.HorizontalResolution.Value, (float)monitor.DiagonalInInches.Value, timestamp));

        private record MonitorRecord(uint vertical, uint horizontal, float diagonal, DateTimeOffset timestamp);
        private List<MonitorRecord> _thisMonitor = new();
        public MonitorAnalysis Result
        {
            get
            {
                // With no records, Result carries only the identity fields. Otherwise each read
                // overwrites the statistics on the same shared object.
                if (_thisMonitor.Any())
                {
                    _result.HorizontalResolution = _thisMonitor.Select(x => x.horizontal).ToNumericalStatistics();
                    _result.VerticalResolution = _thisMonitor.Select(x => x.vertical).ToNumericalStatistics();
                    _result.DiagonalInInches = _thisMonitor.Select(x => x.diagonal).ToNumericalStatistics();

                    // OrderByDescending is stable, so when several records share the newest
                    // timestamp, the one processed first supplies Latest.
                    var latest = _thisMonitor.OrderByDescending(x => x.timestamp).First();
                    _result.HorizontalResolution.Latest = latest.horizontal;
                    _result.VerticalResolution.Latest = latest.vertical;
                    _result.DiagonalInInches.Latest = latest.diagonal;
                }

                return _result;
            }
        }

        public MonitorDataProcessor(MonitorInfo monitorInfo)
        {
            _result.ModelName = monitorInfo.ModelName;
            _result.SerialNumber = monitorInfo.SerialNumber;
            _result.IsInternalMonitor = monitorInfo.IsInternalMonitor;
        }
    }
}
