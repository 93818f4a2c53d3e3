/*
 * Counts network bytes per process and per local adapter from network trace events, and returns
 * snapshots that reset the counts. Activate subscribes OnProcessNetworkDataEvent and starts a
 * long-running consumer. OnProcessNetworkDataEvent fills a locked queue and signals an auto-reset
 * event, and the consumer drains that queue through ProcessNetworkDataEvent.
 * ProcessNetworkDataEvent matches each event's addresses against the adapter table built in the
 * constructor, caches module details per process ID and adds IPv4 or IPv6 totals per (process,
 * adapter) key under _lock. GetAllNetworkDataUsage takes the same lock, builds one report per
 * adapter that merges counters sharing a module path, logs the failed processes, then clears all
 * per-interval state. Deactivate removes the subscriptions and wakes the consumer so it can exit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.ETW;
using Torritix.TechHub.Plugins.SystemNotification.ETW.Events;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using DotNext.Threading;
using PInvoke;


namespace Torritix.TechHub.Plugins;

/// <summary>
/// Retrieves the NetworkDataUsageInfo data.
/// </summary>
/// <seealso cref="INetworkDataUsageInfoRetriever" />
public partial class NetworkDataUsageInfoRetriever : DebugExProperty, INetworkDataUsageInfoRetriever
{
    #region Private Members
    private readonly IDtpLog _log;
    private readonly ISystemNotificationSupport _sns;
    /// <summary>
    /// Executable identity of one process, filled by GetModuleData and copied into report entries
    /// by GetAppDetail.
    /// </summary>
    internal record ModuleData
    {
        public string Name;
        public string ModulePath;
        public string ProductVersion;
        public string FileDescription;
        public string FileVersion;
        public string ProductName;
    };

    /// <summary>
    /// As a record, equality compares Name and Description by value, so the separate instances made
    /// for each IP of one adapter are equal; the dictionary key of _networkCounterDataList and the
    /// GroupBy in GetAllNetworkDataUsage both rely on this.
    /// </summary>
    internal record AdapterInfo
    {
        public string Name;
        public string Description;
    };

    /// <summary>
    /// Running totals for one (process, adapter) pair; the fields are unsigned, and only
    /// non-negative event counts are ever added.
    /// </summary>
    internal record NetworkCounterData
    {
        public string ModulePath;
        public ulong IPv4ReceivedTotalInBytes;
        public ulong IPv4SentTotalInBytes;
        public ulong IPv6ReceivedTotalInBytes;
        public ulong IPv6SentTotalInBytes;
    }
    /// <summary>
    /// Volatile because the consumer loop reads it on another thread while Activate and Deactivate
    /// write it.
    /// </summary>
    private volatile bool _activated;
    private Task _eventProcessor = null!;

    /// <summary>
    /// Filled at most once per process ID between reports and emptied by GetAllNetworkDataUsage.
    /// </summary>
    private readonly Dictionary<int, ModuleData> _moduleDataList = new(); // <processID, Module>
    private readonly Dictionary<(int, AdapterInfo), NetworkCounterData> _networkCounterDataList = new(); // <<processID, Module>, Data>
    private readonly Dictionary<IPAddress, AdapterInfo> _adapterIpToInfo = new Dictionary<IPAddress, AdapterInfo>();
    /// <summary>
    /// Guards the three dictionaries; _eventQueue and _knownErrorOccurrences are each locked on
    /// themselves instead.
    /// </summary>
    private readonly object _lock = new();

    /// <summary>
    /// Starts unsignalled; several Set calls made before the consumer waits merge into one signal,
    /// which is enough because the consumer drains the whole queue on each pass.
    /// </summary>
    private readonly AsyncAutoResetEvent _waitQueueSync = new(false);
    private readonly Queue<NetworkTraceEvent> _eventQueue = new();
    private CancellationTokenSource _cts = new();

    /// <summary>
    /// Process name and ID pairs whose module lookup threw; their events are dropped until the next
    /// report clears this set.
    /// </summary>
    private readonly HashSet<(string, int)> _knownErrorOccurrences = new();

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="NetworkDataUsageInfoRetriever"/> class.
    /// </summary>
    /// <param name="log">The log.</param>
    /// <param name="sns">The System Notification Support</param>
    public NetworkDataUsageInfoRetriever(IDtpLog log, ISystemNotificationSupport sns) : base(log)
    {
        _log = log;
        _sns = sns;

        // initialize
        GetAdapterInfo().ForEach(x => { _adapterIpToInfo.Add(x.Key, x.Value); });
    }
    #endregion

    /// <summary>
    /// Activates this instance.
    /// </summary>
    public void Activate()
    {
        // Repeated calls return here, so handlers are never subscribed twice.
        if (_activated)
        {
            return;
        }

        try
        {
            // Throwing jumps to the catch below, which logs the failure and leaves the instance
            // inactive.
            if (_sns is null)
            {
                throw new Exception("System Notification Support is N/A");
            }

            NetworkChange.NetworkAddressChanged += IPAddressChangedCallback;
            _sns.RegisterEvent<NetworkTraceEvent>(OnProcessNetworkDataEvent);
            
            _log.Debug("NetworkDataUsageInfoRetriever: event handler is added to ETW session");

            _activated = true;
            // A fresh source is needed on each activation, because Deactivate cancels the previous
            // one and a cancelled source stays cancelled.
            _cts = new CancellationTokenSource();
            CancellationToken token = _cts.Token;

            // StartNew with an async lambda returns an outer task that completes at the lambda's
            // first await; after that the loop runs on continuations of WaitAsync.
            _eventProcessor = Task.Factory.StartNew(async () =>
            {
                List<NetworkTraceEvent>? process = null;

                int queueSize = 0;
                while (_activated)
                {
                    // get queue size
                    lock (_eventQueue)
                    {
                        // The count is read under the same lock the producer uses, so it reflects
                        // every completed enqueue.
                        queueSize = _eventQueue.Count;
                    }

                    // Waiting only on an empty queue loses nothing: an event enqueued between the
                    // count check and the wait has already set the event, so WaitAsync returns at
                    // once.
                    if (queueSize == 0)
                    {
                        // make this thread wait until it receives signal
                        await _waitQueueSync.WaitAsync().ConfigureAwait(false);
                    }

                    // Deactivate sets the event after cancelling, so a woken consumer stops here
                    // without processing what is still queued.
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    // copy events to internal queue
                    lock (_eventQueue)
                    {
                        // Copying and clearing under one lock keeps producers from blocking while
                        // events are processed.
                        process = _eventQueue.Where(x => x != null).ToList();
                        _eventQueue.Clear();
                    }

                    if (process?.Any() == true)
                    {
                        // process copied events
                        foreach (NetworkTraceEvent? e in process)
                        {
                            try
                            {
                                // The try sits inside the loop so that one bad event is logged and
                                // the remaining events still run.
                                ProcessNetworkDataEvent(e);
                            }
                            catch (Exception ex)
                            {
                                _log.Error(ex, $"While processing {e}");
                            }
                        }
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }
        catch (Exception ex)
        {
            _log.Error("NetworkCollector: failed to register NetworkTraceEvent").Debug(ex);
        }
    }

    /// <summary>
    /// Deactivates this instance.
    /// </summary>
    public void Deactivate()
    {
        if (!_activated)
        {
            return;
        }

        try
        {
            if (_sns is null)
            {
                throw new Exception("System Notification Support is N/A");
            }

            // Deregistering first stops new events from reaching the queue before the loop is
            // stopped.
            _sns.DeregisterEvent<NetworkTraceEvent>(OnProcessNetworkDataEvent);
            _log.Debug("NetworkDataUsageInfoRetriever: event handler is removed from ETW session");

            _activated = false;
            _cts.Cancel();

            NetworkChange.NetworkAddressChanged -= IPAddressChangedCallback;
            // Without this Set, a consumer blocked in WaitAsync would never see the cancellation
            // and the loop would stay suspended.
            _waitQueueSync.Set();
        }
        catch (Exception ex)
        {
            _log.Error("NetworkDataUsageInfoRetriever: failed to deregister NetworkTraceEvent").Debug(ex);
        }
    }

    /// <summary>
    /// receive ETW data.
    /// </summary>
    /// <param name="etwData">ETW data</param>
    internal void OnProcessNetworkDataEvent(NetworkTraceEvent? etwData)
    {
        if (etwData is null)
        {
            _log.Error("OnProcessNetworkDataEvent: NetworkTraceEvent is null");
            return;
        }

        lock (_eventQueue)
        {
            _eventQueue.Enqueue(etwData);
        }

        // Signalling after the lock is released lets the consumer take the queue lock straight
        // away.
        _waitQueueSync.Set();
    }

    /// <summary>
    /// process ETW data
    /// </summary>
    /// <param name="etwData">ETW data</param>
    internal void ProcessNetworkDataEvent(NetworkTraceEvent? etwData)
    {
        if (etwData is null)
        {
            _log.Error("ProcessNetworkDataEvent: NetworkTraceEvent is null");
            return;
        }

        // Negative counts are dropped before the ulong casts below, where -1 would otherwise
        // become 18446744073709551615.
        if (etwData.ReceivedTotalInBytes < 0 || etwData.SentTotalInBytes < 0)
        {
            return;
        }
        
        // ignore processes that cannot retrieve module data
        lock (_knownErrorOccurrences)
        {
            if (_knownErrorOccurrences.Contains((etwData.ProcessName, etwData.ProcessId)))
            {
                return;
            }
        }

        try
        {
            lock (_lock)
            {
                IPAddress? ipAddress =
                    _adapterIpToInfo.ContainsKey(etwData.SourceAddress) ? etwData.SourceAddress :
                    _adapterIpToInfo.ContainsKey(etwData.DestinationAddress) ? etwData.DestinationAddress : null;

                if (ipAddress is null)
                {
                    return;
                }

                // save process module
                if (!(_moduleDataList.ContainsKey(etwData.ProcessId)))
                {
                    // GetModuleData can throw; that happens before any counting, so the event is
                    // not counted and the catch below adds the process to the ignore set.
                    _moduleDataList[etwData.ProcessId] = GetModuleData(etwData.ProcessName, etwData.ProcessId);
                }

                // save counter data
                (int, AdapterInfo) key = (etwData.ProcessId, _adapterIpToInfo[ipAddress]);
                // NetworkCounterData is a reference type, so a found entry is updated in place;
                // the store at the end matters only for a new entry.
                NetworkCounterData counterData = _networkCounterDataList.TryGetValue(key, out NetworkCounterData? data) ? data : new NetworkCounterData();
                // The module path is taken from the first event for a key and kept for later
                // events.
                counterData.ModulePath = string.IsNullOrEmpty(counterData.ModulePath) ? _moduleDataList[etwData.ProcessId].ModulePath : counterData.ModulePath;
                // The family comes from the matched local address. For example, 1500 bytes
                // received on a local IPv6 address go only to IPv6ReceivedTotalInBytes.
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    // IPv4
                    counterData.IPv4ReceivedTotalInBytes += (ulong)etwData.ReceivedTotalInBytes;
                    counterData.IPv4SentTotalInBytes += (ulong)etwData.SentTotalInBytes;
                }
                else if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    // IPv6
                    counterData.IPv6ReceivedTotalInBytes += (ulong)etwData.ReceivedTotalInBytes;
                    counterData.IPv6SentTotalInBytes += (ulong)etwData.SentTotalInBytes;
                }
                else
                {
                    _log.Trace($"{nameof(OnProcessNetworkDataEvent)}: The IP {ipAddress} is {ipAddress.AddressFamily} of family");
                    return;
                }

                _networkCounterDataList[key] = counterData;
            }
        }
        catch (Exception ex)
        {
            // add the process to the ignored list
            lock (_knownErrorOccurrences)
            {
                // After this entry is added, the check at the top of the method drops later events
                // from this process until GetAllNetworkDataUsage clears the set.
                if (!(_knownErrorOccurrences.Contains((etwData.ProcessName, etwData.ProcessId))))
                {
                    _knownErrorOccurrences.Add((etwData.ProcessName, etwData.ProcessId));
                }
            }
            _log.Trace("Failed to trace counter data").Debug(ex.Message);
        }
    }

    /// <summary>
    /// Get module information
    /// </summary>
    /// <param name="processName">process name</param>
    /// <param name="processId">process id</param>
    /// <returns>Process module information</returns>
    /// <exception cref="Exception">one or several errors occurred while retrieving process module info</exception>
    private ModuleData GetModuleData(string processName, int processId)
    {
        // Messages from every failed attempt are collected here, one per line, and end up in the
        // single exception that is thrown.
        StringBuilder errMessage = new();
        ModuleData moduleData = new();
        Process? process = null;

        void AppendError(string error)
        {
            if (errMessage.Length > 0)
            {
                errMessage.AppendLine();
            }

            errMessage.Append(error);
        }

        // It is declared to return Exception but it always throws; callers write throw
        // ThrowException(...) so the compiler treats the call as ending the path.
        Exception ThrowException(Exception? ex = null)
        {
            throw new Exception($"error(s) occurred on process (PID = {processId}, ProcessName = {processName}): {errMessage}", ex);
        }

        // Fallback through Process.MainModule, used when the native query fails; any exception
        // here is rethrown with the collected messages. It does not set Name.
        void UseManagedClass()
        {
            try
            {
                AppendError("Trying to retrieve module info through managed class instead...");
                ProcessModule? pmodule = process?.MainModule;
                moduleData.ModulePath = pmodule?.FileName;
                (moduleData.ProductVersion, string? ex1) = FileVersionInfoHelper.GetProductVersion(pmodule?.FileName);
                if (!string.IsNullOrEmpty(ex1))
                {
                    AppendError("Failed to get product version: " + ex1);
                }
                moduleData.FileDescription = pmodule?.FileVersionInfo?.FileDescription;
                moduleData.FileVersion = pmodule?.FileVersionInfo?.FileVersion;
                moduleData.ProductName = pmodule?.FileVersionInfo?.ProductName;
            }
            catch (Exception ex)
            {
                AppendError("Failed to access property 'MainModule' of process");
                throw ThrowException(ex);
            }

        }
        
        // get process
        try
        {
            // This throws when the process has already exited, which happens for short-lived
            // processes whose events are handled after they end.
            process = Process.GetProcessById(processId);
        }
        catch (Exception ex)
        {
            AppendError("failed to get process info because the process does not exist");
            throw ThrowException(ex);
        }

        // get module info (PROCESS_QUERY_LIMITED_INFORMATION)
        IntPtr handle = Kernel32.OpenProcess(0x1000u, false, processId);
        if (handle != IntPtr.Zero)
        {
            try
            {
                // The size is passed in as the buffer capacity in characters, and on success it is
                // replaced by the path length, so ToString(0, size) returns only the path.
                int size = 1024;
                StringBuilder stringBuilder = new StringBuilder(size);
                if (Kernel32.QueryFullProcessImageName(handle, 0, stringBuilder, ref size))
                {
                    string processPath = stringBuilder.ToString(0, size);
                    moduleData.ModulePath = processPath;
                    try
                    {
                        moduleData.Name = process?.ProcessName;
                        (moduleData.ProductVersion, string error) = FileVersionInfoHelper.GetProductVersion(processPath);
                        if (!string.IsNullOrEmpty(error))
                        {
                            AppendError("Failed to get product version: " + error);
                        }

                        // get more info
                        FileVersionInfo info = FileVersionInfo.GetVersionInfo(processPath);
                        moduleData.FileDescription = info.FileDescription;
                        moduleData.FileVersion = info.FileVersion;
                        moduleData.ProductName = info.ProductName;

                        // Success on the native path returns here; the error messages collected so
                        // far are discarded.
                        return moduleData;
                    }
                    catch (Exception ex)
                    {
                        AppendError("Failed to find file or get version info of file '" + processPath + "'");
                        throw ThrowException(ex);
                    }
                }

                // failed to get module info from external source
                int errorCode = Marshal.GetLastPInvokeError();
                AppendError($"Failed to read the module info, error code = {errorCode}");
            }
            finally
            {
                Kernel32.CloseHandle(handle);
            }
        }
        else
        {
            int errorCode = Marshal.GetLastPInvokeError();
            AppendError($"Failed to open process, error code = {errorCode}");
        }

        // This is reached when OpenProcess or the image-name query failed; if the fallback
        // succeeds, its result is returned and the collected errors are dropped.
        UseManagedClass();

        return moduleData;
    }

    /// <summary>
    /// Get all adapter info
    /// </summary>
    /// <returns>A list that contains all adapter info</returns>
    private Dictionary<IPAddress, AdapterInfo> GetAdapterInfo()
    {
        Dictionary<IPAddress, AdapterInfo> result = new Dictionary<IPAddress, AdapterInfo>();

        // Iterate through each network interface
        foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
        {
            try
            {
                // Get the unicast addresses of the adapter
                UnicastIPAddressInformationCollection? addresses = item.GetIPProperties()?.UnicastAddresses;
                // Interfaces without unicast addresses or without a name add nothing to the table.
                if (addresses?.Any() != true || String.IsNullOrEmpty(item.Name))
                {
                    continue;
                }

                // Loopback addresses are left out, so ProcessNetworkDataEvent never counts
                // loopback traffic.
                foreach (IPAddress ipvx in addresses
                             .Where(x => !IsLoopback(x.Address))
                             .Select(x => x.Address))
                {
                    // Add throws if the same IP appears on two interfaces; the catch below then
                    // skips the rest of this interface's addresses.
                    result.Add(ipvx, new AdapterInfo { Name = item.Name, Description = item.Description });
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of Network information.").Debug(ex, nameof(GetAdapterInfo));
            }
        }

        return result;
    }

    /// <summary>
    /// Returns per-adapter usage since the previous call and then resets every counter, so each
    /// call covers one interval.
    /// </summary>
    public List<NetworkDataUsageInfo> GetAllNetworkDataUsage()
    {
        // Get data usage of all of Network Modules
        void UpdateAppDataUsage(NetworkDataUsageInfo result)
        {
            // This lazy query is evaluated again on each enumeration, which is safe because the
            // caller holds _lock.
            IEnumerable<KeyValuePair<(int, AdapterInfo), NetworkCounterData>> adapterCounterData = _networkCounterDataList
                .Where(x => x.Key.Item2.Name == result.AdapterName);

            foreach ((int processId, NetworkCounterData counterData) in adapterCounterData
                         .Where(x => HasValidData(x.Value))
                         .Select(x => new ValueTuple<int, NetworkCounterData>(x.Key.Item1, x.Value)))
            {
                // Counters are merged by module path. For example, PIDs 100 and 200 of the same
                // executable, with 500 and 300 IPv4 bytes received, become one entry of 800 that
                // carries PID 100's module details.
                if (!result.AppDataUsage.Any(x => x.ModulePath == counterData.ModulePath))
                {
                    ApplicationInfoWithNetworkUsage appInfo = GetAppDetail(processId);
                    // This loop also sums all-zero entries with the same path, which adds nothing.
                    foreach (NetworkCounterData d
                             in adapterCounterData
                                 .Where(x => x.Value.ModulePath == counterData.ModulePath)
                                 .Select(x => x.Value))
                    {
                        // combine counter data with the same module path
                        appInfo.IPv4ReceivedTotalInBytes += d.IPv4ReceivedTotalInBytes;
                        appInfo.IPv4SentTotalInBytes += d.IPv4SentTotalInBytes;
                        appInfo.IPv6ReceivedTotalInBytes += d.IPv6ReceivedTotalInBytes;
                        appInfo.IPv6SentTotalInBytes += d.IPv6SentTotalInBytes;
                    }
                    result.AppDataUsage.Add(appInfo);
                }
            }
        }

        ApplicationInfoWithNetworkUsage GetAppDetail(int processId)
        {
            // If no module data exists for the PID, the entry is blank apart from its counters.
            if (!_moduleDataList.ContainsKey(processId))
            {
                return new ApplicationInfoWithNetworkUsage();
            }

            ModuleData moduleData = _moduleDataList[processId];
            return new ApplicationInfoWithNetworkUsage
            {
                Name = moduleData.Name,
                ModulePath = moduleData.ModulePath,
                ProductVersion = moduleData.ProductVersion,
                FileDescription = moduleData.FileDescription,
                FileVersion = moduleData.FileVersion,
                ProductName = moduleData.ProductName
            };
        }

        List<NetworkDataUsageInfo> networkList = new();
        lock (_lock)
        {
            // Grouping by the record value collapses an adapter's several IP entries into one
            // AdapterInfo.
            foreach (AdapterInfo adapterInfo in _adapterIpToInfo.GroupBy(x => x.Value).Select(x => x.Key))
            {
                NetworkDataUsageInfo result = new NetworkDataUsageInfo
                {
                    AdapterName = adapterInfo.Name,
                    Description = adapterInfo.Description
                };

                UpdateAppDataUsage(result);

                // Adapters with no counted traffic are left out of the result.
                if (result.AppDataUsage.Any())
                {
                    networkList.Add(result);
                }
            }


            lock (_knownErrorOccurrences)
            {
                if (_knownErrorOccurrences.Count > 0)
                {
                    _log.Error("the following process(es) got error in reading module info: " + string.Join(", ", _knownErrorOccurrences.Select(i => $"{i.Item1} (PID: {i.Item2})")));
                    _knownErrorOccurrences.Clear();    
                }
            }
            
            // The dictionaries are cleared under the same lock as the read, so no event falls
            // between the report and the reset; module details are fetched again in the next
            // interval.
            _moduleDataList.Clear();
            _networkCounterDataList.Clear();
            return networkList;
        }
    }

    /// <summary>
    /// Check if the IP is a loopback IP.
    /// </summary>
    /// <param name="ip">IP</param>
    /// <returns>True: the IP is a loopback IP, false: not</returns>
    internal static bool IsLoopback(IPAddress ip) =>
        ip.Equals(IPAddress.Loopback) || ip.Equals(IPAddress.IPv6Loopback);

    /// <summary>
    /// Check if the NetworkCounterData contains valid network data.
    /// </summary>
    /// <param name="d">NetworkCounterData</param>
    /// <returns>Ture: contains at least one network data, false: network data are all 0</returns>
    internal static bool HasValidData(NetworkCounterData d)
    {
        // Any non-zero counter qualifies, so an entry with, for example, only 10 IPv6 bytes sent
        // is reported.
        return (d.IPv4SentTotalInBytes > 0 || d.IPv4ReceivedTotalInBytes > 0) ||
               (d.IPv6SentTotalInBytes > 0 || d.IPv6ReceivedTotalInBytes > 0);
    }
}
