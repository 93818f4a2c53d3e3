/*
 * Samples Windows memory performance counters through a PDH query and returns them with a UTC
 * timestamp. Init opens the query, adds five counters under the Memory object and takes a first
 * sample. Init must run before GetMemoryDynamicInfo, which throws while the query is null. When
 * any counter cannot be created, Init writes the same values from WMI to the debug log for
 * diagnosis. A failure in a single counter is logged and leaves its field null rather than
 * aborting.
 */
using System.Management;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins;

internal class MemoryDynamicInfoRetriever : IMemoryDynamicInfoRetriever
{
    private readonly IDtpLog _log;
    private IPdhCounter? _counterAvailableBytes;
    private IPdhCounter? _counterPagesPerSec;
    private IPdhCounter? _counterFaultsPerSec;
    private IPdhCounter? _counterCommittedBytes;
    private IPdhCounter? _counterCommittedBytesRatio;
    private IPdhQuery? _pdhQuery;

    public MemoryDynamicInfoRetriever(IDtpLog log)
    {
        _log = log;
    }

    public void Init()
    {
        Try(
            () =>
            {
                // Try swallows the exception, so a failed open leaves _pdhQuery null and is caught
                // by the check below; ??= keeps an already open query on a repeated Init.
                _pdhQuery ??= PdhQuery.OpenQuery();
            }, "failed to create the query for PDH counters");

        if (_pdhQuery is null)
        {
            throw new DtpException("cannot initialize PDH performance counters for reading MemoryDynamicInfo");
        }

        // The local PdhCounter function captures both tallies and increments them; if only
        // 'Pages/sec' fails, for example, they end at 4 and 5 and the WMI dump below runs.
        int numActualCounter = 0;
        int numExpectedCounters = 0;

        PdhCounter("Available Bytes", ref _counterAvailableBytes);
        PdhCounter("Pages/sec", ref _counterPagesPerSec);
        PdhCounter("Page Faults/sec", ref _counterFaultsPerSec);
        PdhCounter("Committed Bytes", ref _counterCommittedBytes);
        PdhCounter("% Committed Bytes in Use", ref _counterCommittedBytesRatio);

        // PDH derives rate counters such as Pages/sec from two samples, so this first sample lets
        // the first later read yield a value.
        Try(() => { _pdhQuery!.CollectData(); }, "failed to collect the first samples for PDH performance counters");

        // This branch is diagnostic only: the WMI values go to the debug log, and a WMI failure is
        // logged without affecting the counters.
        if (numActualCounter != numExpectedCounters)
        {
            try
            {
                string className = "Win32_PerfFormattedData_PerfOS_Memory";

                using (WmiHelper wmiCommunications = new WmiHelper("ROOT\\CIMV2", className))
                {
                    ManagementObject? obj = wmiCommunications.Collection?.OfType<ManagementObject>().FirstOrDefault();

                    if (obj == null)
                    {
                        throw new Exception("got no objects from " + className);
                    }

                    void wmiValues<T>(string fieldName)
                    {
                        // Logs the field's value, or the type's default when the field is absent.
                        _log.Debug(className + ": " + fieldName + ": " + "+ " + obj!.GetValueOrDefault<T>(fieldName, default!)?.ToString());
                    }

                    _log.Debug($"actual/expected number of created counters: {numActualCounter}/{numExpectedCounters}");
                    wmiValues<ulong>("AvailableBytes");
                    wmiValues<ulong>("PagesPersec");
                    wmiValues<ulong>("PageFaultsPersec");
                    wmiValues<ulong>("CommittedBytes");
                    wmiValues<uint>("PercentCommittedBytesInUse");
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex, "failed to query Win32_PerfFormattedData_PerfOS_Memory from WMI");
            }
        }

        void Try(Action action, string err)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                _log.Error(ex, err);
            }
        }

        void PdhCounter(string name, ref IPdhCounter? counter)
        {
            numExpectedCounters++;
            try
            {
                counter = _pdhQuery!.CreateCounter("Memory", name);
                numActualCounter++;
            }
            catch (Exception ex)
            {
                _log.Error(ex, $"failed to create performance counter for '{name}'");
            }
        }
    }

    public (MemoryDynamicInfo info, DateTimeOffset ct) GetMemoryDynamicInfo()
    {
        if (_pdhQuery is null)
        {
            throw new DtpException("cannot read MemoryDynamicInfo from PDH performance counters");
        }
        // Takes a new sample; unlike the counter reads, a failure here propagates to the caller.
        _pdhQuery.CollectData();

        MemoryDynamicInfo msg = new MemoryDynamicInfo();
        // A counter that failed to be created is null here, so ?. leaves its field null.
        Try(() => { msg.AvailableMemoryInBytes = _counterAvailableBytes?.ReadValue<ulong>(); });
        Try(() => { msg.PagesPerSecond = _counterPagesPerSec?.ReadValue<float>(); });
        Try(() => { msg.PageFaultsPerSecond = _counterFaultsPerSec?.ReadValue<float>(); });

        // Derived after the read above; for 8,589,934,592 available bytes this gives 8,388,608,
        // and null stays null.
        msg.FreeMemoryInKiloBytes = msg.AvailableMemoryInBytes / 1024;
        msg.OBSOLETEAvailableMemoryInBytes = msg.AvailableMemoryInBytes;

        Try(() => { msg.CommittedBytesInBytes = _counterCommittedBytes?.ReadValue<ulong>(); });
        Try(() => { msg.CommittedBytesInPercentage = _counterCommittedBytesRatio?.ReadValue<float>(); });

        return (msg, DateTimeOffset.UtcNow);

        // Logs only the exception message and leaves the field unset.
        void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
            }
        }
    }
}
