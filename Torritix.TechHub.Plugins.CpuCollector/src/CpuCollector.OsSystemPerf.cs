/*
 * Provides the single OSSystemPerf item from the OS-wide "System" PDH counters, kept in a query
 * separate from the per-processor one. OnStart_OSSystemPerf opens _osPerfQuery, creates one
 * counter per PerfCounterIndex into _counterMap and takes a first sample. If any creation fails,
 * it logs a WMI snapshot of the same values; if all fail, it drops the query. CollectOSSystemPerf
 * triggers the deferred startup, takes one sample per call and reads each counter back, and a
 * missing or failing counter becomes null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Newtonsoft.Json;

namespace Torritix.TechHub.Plugins
{
    public partial class CpuCollector : BaseCollectorPlugin
    {
        /// <summary>
        /// Null until startup opens it, and reset to null when no counter could be created;
        /// CollectOSSystemPerf treats null as an error.
        /// </summary>
        private IPdhQuery? _osPerfQuery;
        /// <summary>
        /// The only item this datatype exposes.
        /// </summary>
        public static readonly ItemId OsPerfItemId = new ItemId("OSSystemPerf");

        #region method CollectOSSystemPerf
        /// <summary>
        /// This method collects OS system performance information. <see cref="BaseCollectorPlugin"/> contains special [CollectionMethod] 
        /// attribute, so that the function will be "overloaded", and dynamically parsed when message arrives
        /// Methods signature can be as follows:
        /// public / private / protected
        /// if the name ends with:
        /// DATA - the method will return the exact datatype
        /// LITE - will return the exact datatype version containing most important values (e.g. DisplayData and DisplayDataLite)
        /// private and protected works also, but the  [CollectionMethod] attribute must be present
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<OSSystemPerf>> CollectOSSystemPerf(ItemId itemId, CancellationToken cancellationToken)
        {
            // Runs the shared deferred startup on first use. The first call therefore also pays
            // for the other startup steps, including the one-second wait in
            // BuildAllPerformanceCounters.
            KickDelayedOnStart();

            // this datatype only supports this one item, so let's make sure itemid is right
            if (itemId.IsSpecific && itemId != OsPerfItemId)
            {
                // IsAll and the exact "OSSystemPerf" ID pass; any other specific ID is rejected.
                throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
            }

            if (_osPerfQuery == null)
            {
                throw new DtpException("cannot read OSSystemPerf from PDH performance counters");
            }

            // Takes one sample per call; the reads below return values from this sample.
            _osPerfQuery.CollectData();

            // Widens a nullable counter reading to ulong? and keeps null, e.g. a uint 42 becomes
            // 42UL and a failed read stays null.
            static ulong? toUint64<T>(T? value) where T : struct => value != null ? Convert.ToUInt64(value) : null;

            // Always a one-element list stamped with the current UTC time; fields whose counter is
            // missing are null.
            return new List<CollectionDatatypeItem<OSSystemPerf>>()
            {
                new CollectionDatatypeItem<OSSystemPerf>(new()
                {
                    ProcessorQueueLength = toUint64(ReadCounterValue<uint>(PerfCounterIndex.ProcessorQueueLength)),
                    Threads = toUint64(ReadCounterValue<uint>(PerfCounterIndex.Threads)),
                    Processes = toUint64(ReadCounterValue<uint>(PerfCounterIndex.Processes)),
                    SystemUpTimeInSeconds = ReadCounterValue<ulong>(PerfCounterIndex.SystemUpTime),
                    FileReadBytesPerSec = ReadCounterValue<ulong>(PerfCounterIndex.FileReadBytesPerSec),
                    FileReadOperationsPerSec = toUint64(ReadCounterValue<uint>(PerfCounterIndex.FileReadOperationsPerSec)),
                    FileWriteBytesPerSec = ReadCounterValue<ulong>(PerfCounterIndex.FileWriteBytesPerSec),
                    FileWriteOperationsPerSec = toUint64(ReadCounterValue<uint>(PerfCounterIndex.FileWriteOperationsPerSec))
                }, OsPerfItemId, DateTimeOffset.UtcNow)
            };
        }







        /// <summary>
        /// Keys of _counterMap; OnStart_OSSystemPerf pairs each value with a System counter name.
        /// </summary>
        private enum PerfCounterIndex
        {
            ProcessorQueueLength,
            Threads,
            Processes,
            SystemUpTime,
            FileReadBytesPerSec,
            FileReadOperationsPerSec,
            FileWriteBytesPerSec,
            FileWriteOperationsPerSec
        }

        /// <summary>
        /// Holds only the counters that were created successfully.
        /// </summary>
        private readonly Dictionary<PerfCounterIndex, IPdhCounter> _counterMap = [];

        /// <summary>
        /// A missing key (creation failed) and a failing read both throw inside the try, are logged
        /// and give null. It overloads the IPdhCounter version by parameter type.
        /// </summary>
        private T? ReadCounterValue<T>(PerfCounterIndex index) where T : struct
        {
            try
            {
                return _counterMap[index].ReadValue<T>();
            }
            catch (Exception ex)
            {
                _log.Error($"failed to read value from counter '{index}': {ex.Message}");
                return null!;
            }
        }

        /// <summary>
        /// Builds the OSSystemPerf counters. If opening the query fails, it returns before any
        /// counter is created and _osPerfQuery stays null.
        /// </summary>
        private void OnStart_OSSystemPerf()
        {
            const string categoryName = "System";
            var noInstance = string.Empty;

            // "Threads" = Threads + PhysicalDisks? + Volumes? (The way  it is calculated is not suitable for us)
            var counterNames = new Dictionary<PerfCounterIndex, string>
            {
                { PerfCounterIndex.ProcessorQueueLength, "Processor Queue Length" },
                { PerfCounterIndex.Threads, "Threads" },
                { PerfCounterIndex.Processes, "Processes" },
                { PerfCounterIndex.SystemUpTime, "System Up Time" },
                { PerfCounterIndex.FileReadBytesPerSec, "File Read Bytes/sec" },
                { PerfCounterIndex.FileReadOperationsPerSec, "File Read Operations/sec" },
                { PerfCounterIndex.FileWriteBytesPerSec, "File Write Bytes/sec" },
                { PerfCounterIndex.FileWriteOperationsPerSec, "File Write Operations/sec" },
            };
            try
            {
                _osPerfQuery = _osPerfQuery ?? PdhQuery.OpenQuery(null, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                _log.Error(ex, "failed to create PHD query for datatype OSSystemPerf");
                return;
            }

            // Counts failed counter creations. A partial failure keeps the query, and the affected
            // fields read as null.
            int iFailures = 0;
            foreach (var (idx, counterName) in counterNames)
            {
                try
                {
                    _counterMap[idx] = _osPerfQuery.CreateCounter(categoryName, counterName, noInstance);
                }
                catch (Exception ex)
                {
                    iFailures++;
                    _log.Error($"failed to create PDH perf counter: {categoryName}/{counterName}: {ex.Message}");
                    continue;
                }
            }

            // PDH counters of 'System' are not the same as XML schema above
            // So we read from them from WMI if any of PDH perf counter creation fails.
            if (iFailures > 0)
            {
                try
                {
                    // The WMI values are only written to the debug log; collection still uses
                    // whichever PDH counters were created.
                    using var objs = new SmarterWmiHelper2(@"root\cimv2", @"Win32_PerfFormattedData_PerfOS_System").Get();
                    // An empty WMI result throws here and is logged by the catch below.
                    var system = objs.FirstOrDefault() ?? throw new Exception("WMI Win32_PerfFormattedData_PerfOS_System returns 0 object");
                    OSSystemPerf osSystemPerf = new()
                    {
                        ProcessorQueueLength = system.GetValueOrDefault<uint>("ProcessorQueueLength"),
                        Threads = system.GetValueOrDefault<uint>("Threads"),
                        Processes = system.GetValueOrDefault<uint>("Processes"),
                        SystemUpTimeInSeconds = system.GetValueOrDefault<ulong>("SystemUpTime"),
                        FileReadBytesPerSec = system.GetValueOrDefault<ulong>("FileReadBytesPerSec"),
                        FileReadOperationsPerSec = system.GetValueOrDefault<uint>("FileReadOperationsPerSec"),
                        FileWriteBytesPerSec = system.GetValueOrDefault<ulong>("FileWriteBytesPerSec"),
                        FileWriteOperationsPerSec = system.GetValueOrDefault<uint>("FileWriteOperationsPerSec"),
                    };

                    _log.Debug($"OSSystemPerf from WMI Win32_PerfFormattedData_PerfOS_System: {JsonConvert.SerializeObject(osSystemPerf.ToExpandoObject())}");
                }
                catch (Exception ex)
                {
                    _log.Error(ex, "failed to query Win32_PerfFormattedData_PerfOS_System from WMI");
                }
            }

            // When all eight creations failed, the query is dropped, so CollectOSSystemPerf throws
            // instead of returning an all-null item.
            if (iFailures == counterNames.Count)
            {
                _osPerfQuery = null;
                return;
            }

            try
            {
                // Takes a first sample right after creation, so the first collection call has an
                // earlier sample to compute rate counters from.
                _osPerfQuery.CollectData();
            }
            catch (Exception ex)
            {
                _log.Error("failed to collect the first samples for PDH perf counter: " + ex.Message);
            }
        }



        #endregion
    }
}
