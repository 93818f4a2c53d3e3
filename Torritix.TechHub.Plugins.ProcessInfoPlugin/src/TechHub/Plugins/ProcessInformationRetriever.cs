/*
 * Samples per-process statistics on Windows. It lists the instances of the "Process" performance
 * category and maps each one to its PID through "ID Process" counters. It keeps a cache of
 * per-process entries holding CPU, elapsed time, I/O, pool and working-set counters, plus module
 * and version details. The constructor opens three PDH queries and starts a background task that
 * builds the first set of counters and takes a baseline sample; GetAllProcessInformation waits for
 * that task, then on every call reconciles the cache with the live instance list, collects new
 * values and fills the shared ProcessInformation objects. Network byte totals arrive through a
 * NetworkTraceEvent handler registered by Activate, add up per PID under a lock, and are copied
 * and cleared once per sample. GPU and NPU engine counters are tracked by instance name, parsed
 * into PID, LUID, physical and engine ids, and attached to a process when their LUID matches a
 * device found under the accelerator class GUIDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.ETW.Events;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using PInvoke;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Sampling and disposal are serialized by _sem, while the network totals dictionary has its own
/// lock because the event handler writes to it without taking that semaphore.
/// </summary>
public class ProcessInformationRetriever : DebugExProperty, IProcessInformationRetriever, IDisposable
{
    /// <summary>
    ///     Performance counter source
    /// </summary>
    private const string PerformanceCategoryName = "Process";

    private readonly IDtpLog _log;

    /// <summary>
    /// May be null; Activate and Deactivate then only log an error, and no network totals are ever
    /// recorded.
    /// </summary>
    private readonly ISystemNotificationSupport? _sns;

    /// <summary>
    ///     The known access error instance list
    /// </summary>
    private readonly HashSet<string> KnownAccessErrorInstanceList = ["Idle", "Registry", "System", "Memory Compression"];

    /// <summary>
    ///     Minimal sampling time. PerfMon recommended min sampling is 1 sec
    /// </summary>
    private readonly TimeSpan MinimalPerformanceSampleTime = TimeSpan.FromSeconds(1);

    /// <summary>
    /// Holds the per-process metric counters created in BuildProcessInformationExtension, so one
    /// CollectData call refreshes every process at once. Stays null if opening it failed.
    /// </summary>
    private IPdhQuery? _query;
    /// <summary>
    /// Holds only the "ID Process" counters used to map instance names to PIDs.
    /// InitialDataCollectAsync sets it to null when the instance names cannot be listed, after
    /// which GetAllInstanceNames returns an empty set.
    /// </summary>
    private IPdhQuery? _pidQuery;
    /// <summary>
    /// Set once in the constructor; GetAllProcessInformation blocks on it so no sample runs before
    /// the baseline and the GPU counters exist.
    /// </summary>
    private Task? _initialTask;
    /// <summary>
    /// Keyed by instance name and PID together. If an instance name later reports a different PID,
    /// the new pair becomes a fresh entry and the old one is dropped as inactive.
    /// </summary>
    private Dictionary<(string InstanceName, int Pid), ProcessInformationExtension> _allProcessEx = new();
    /// <summary>
    /// Maps each instance name to its "ID Process" counter; an entry is disposed and removed once
    /// its name leaves the live instance list.
    /// </summary>
    private Dictionary<string, IPdhCounter> _allProcessIdCounter = new();
    /// <summary>
    /// Cache from PID to a comma-separated list of service names, rebuilt from WMI whenever a
    /// lookup misses.
    /// </summary>
    private readonly Dictionary<uint, string> _serviceName = new();

    /// <summary>
    ///     Stores cumulative add-up of network usage of different processes
    /// </summary>
    private readonly Dictionary<string, NetworkCounterData> _processNetworkCounterData = new();

    /// <summary>
    /// Initial count of 1, so only one of GetAllProcessInformation or Dispose runs at a time.
    /// </summary>
    private readonly SemaphoreSlim _sem = new(1);

    /// <summary>
    ///     Timestamp for the most recent sampling
    /// </summary>
    private DateTime _lastSampleTimestamp = DateTime.MinValue;

    #region GPU Engine

    /// <summary>
    ///     Performance counter source
    /// </summary>
    private const string GpuEngineCategoryName = "GPU Engine";

    /// <summary>
    ///     Elapsed Time performance counter
    /// </summary>
    private const string GpuElapsedTimeCounterName = "Running Time";

    /// <summary>
    ///     GPU utilization performance counter
    /// </summary>
    private const string GpuUtilizationCounterName = "Utilization Percentage";

    /// <summary>
    ///     LUID to device instance id map
    /// </summary>
    private Dictionary<ulong, string> _deviceInstanceIds = new();

    /// <summary>
    ///     All GPU engine PDH query
    /// </summary>
    private IPdhQuery? _gpuEngineQuery;

    /// <summary>
    ///     All GPU engine instance name and counters mapping
    /// </summary>
    private readonly Dictionary<string, GpuEngineInformationExtension> _allGpuEngineEx = new();

    /// <summary>
    /// Device class GUIDs of the accelerators, used to map LUIDs to device instance ids
    /// </summary>
    private readonly List<(AcceleratorType Type, string Guid)> GuidList =
    [
        (AcceleratorType.Npu, "{f01a9d53-3ff6-48d2-9f97-c8a7004be10c}"),
        (AcceleratorType.Gpu, "{4d36e968-e325-11ce-bfc1-08002be10318}")
    ];

    #endregion

    /// <summary>
    /// Each query is opened in its own try, so one failure leaves only that field null and the
    /// others usable. The background task is started last, after all three fields are set.
    /// </summary>
    public ProcessInformationRetriever(IDtpLog log, ISystemNotificationSupport? sns) : base(log)
    {
        _log = log;
        _sns = sns;
        try
        {
            // create an empty query
            //
            _query = PdhQuery.OpenQuery();
        }
        catch (Exception ex)
        {
            _log.Error(ex, "failed to open PdhQuery for _query");
        }

        try
        {
            // create an empty query for Process ID counter
            //
            _pidQuery = PdhQuery.OpenQuery();
        }
        catch (Exception ex)
        {
            _log.Error(ex, "failed to open PdhQuery for _pidQuery");
        }

        try
        {
            // create a query for GPU Engine counter
            //
            _gpuEngineQuery = PdhQuery.OpenQuery();
        }
        catch (Exception ex)
        {
            _log.Error(ex, "failed to open PdhQuery for _gpuEngineQuery");
        }

        // start initial data collection
        //
        _initialTask = InitialDataCollectAsync();
    }

    /// <summary>
    /// Registers OnProcessNetworkDataEvent with the notification support. A null _sns raises an
    /// exception that the catch below only logs, so errors are logged rather than thrown to the
    /// caller.
    /// </summary>
    public void Activate()
    {
        try
        {
            if (_sns is null)
            {
                throw new Exception("System Notification Support is N/A");
            }

            _sns.RegisterEvent<NetworkTraceEvent>(OnProcessNetworkDataEvent);

            _log.Debug($"{nameof(ProcessInformationRetriever)}: event handler is added to ETW session");
        }
        catch (Exception ex)
        {
            _log.Error("ProcessInfoPlugin: failed to register NetworkTraceEvent")
                .Debug(ex);
        }
    }

    /// <summary>
    /// Removes the handler that Activate added; the same method is passed so the delegates compare
    /// equal. Failures are logged rather than thrown.
    /// </summary>
    public void Deactivate()
    {
        try
        {
            if (_sns is null)
            {
                throw new Exception("System Notification Support is N/A");
            }

            _sns.DeregisterEvent<NetworkTraceEvent>(OnProcessNetworkDataEvent);

            _log.Debug($"{nameof(ProcessInformationRetriever)}: event handler is removed from ETW session");
        }
        catch (Exception ex)
        {
            _log.Error($"{nameof(ProcessInformationRetriever)}: failed to deregister NetworkTraceEvent")
                .Debug(ex);
        }
    }

    /// <summary>
    ///     Handler to gather ETW data
    /// </summary>
    /// <param name="etwData"></param>
    private void OnProcessNetworkDataEvent(NetworkTraceEvent etwData)
    {
        // Null events are logged and ignored.
        if (etwData is null)
        {
            _log.Error("OnProcessNetworkDataEvent: EventTraceWindowsArgs is null");
            return;
        }

        // Events with negative totals or no process name are dropped before the casts to ulong
        // below, which would otherwise wrap a negative value into a huge count.
        if (etwData.ReceivedTotalInBytes < 0 || etwData.SentTotalInBytes < 0 ||
            string.IsNullOrEmpty(etwData.ProcessName))
        {
            return;
        }

        try
        {
            lock (_processNetworkCounterData)
            {
                // Entries are keyed by PID text; GetAllProcessInformation builds the same
                // "Process_<pid>" key to read them back.
                var procName = $"Process_{etwData.ProcessId}";

                var networkCounterData = _processNetworkCounterData.TryGetValue(procName, out var value)
                    ? value
                    : new NetworkCounterData();

                // Totals keep adding up across events until ResetNetworkCounterData clears them;
                // for example, receives of 500 and 700 bytes give 1200.
                networkCounterData.ReceivedTotalInBytes += (ulong)etwData.ReceivedTotalInBytes;
                networkCounterData.SentTotalInBytes += (ulong)etwData.SentTotalInBytes;

                // Storing back is needed for the first event of a PID, whose new object is not yet
                // in the dictionary.
                _processNetworkCounterData[procName] = networkCounterData;
            }
        }
        catch (Exception ex)
        {
            _log.Error("Failed to trace counter data").Debug(ex);
        }
    }

    /// <summary>
    ///     Reset Network Due to End of Collection Timer
    /// </summary>
    public void ResetNetworkCounterData()
    {
        // Called at the end of each GetAllProcessInformation, so the next sample reports only
        // traffic seen since this one.
        lock (_processNetworkCounterData)
        {
            _processNetworkCounterData.Clear();
        }
    }

    /// <summary>
    /// Get the module info for the given process
    /// </summary>
    /// <param name="process">The process</param>
    /// <param name="procInfo">Process Info</param>
    /// <param name="instName">The process instance name</param>
    /// <exception cref="Exception"></exception>
    private void GetModuleInfo(Process process, ProcessInformation procInfo, string instName)
    {
        // Only limited query rights are requested, which is all QueryFullProcessImageName needs.
        const uint PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;

        // Collects every failure message in order, one per line, for the exception thrown at the
        // end of a failed path.
        StringBuilder errMessage = new();

        // A zero handle means the open failed; the last Win32 error is then read for the message.
        nint handle = Kernel32.OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, process.Id);

        if (handle != IntPtr.Zero)
        {
            try
            {
                // nameSize is passed by reference. Going in, it is the buffer capacity; on success
                // it holds the number of characters written, which ToString uses to cut the path.
                int nameSize = 1024;
                StringBuilder processName = new(nameSize);

                if (Kernel32.QueryFullProcessImageName(handle, 0, processName, ref nameSize))
                {
                    var modulePath = processName.ToString(0, nameSize);
                    procInfo.ModulePath = modulePath;

                    try
                    {
                        (procInfo.ProductVersion, string err) = FileVersionInfoHelper.GetProductVersion(modulePath);
                        // A product version error is appended to errMessage without stopping; the
                        // remaining version fields below are still read.
                        if (!string.IsNullOrEmpty(err))
                        {
                            AddErrorMsgAndThrow($"Failed to get product version: {err}");
                        }

                        var moduleInfo = FileVersionInfo.GetVersionInfo(modulePath);
                        procInfo.FileDescription = moduleInfo.FileDescription;
                        procInfo.FileVersion = moduleInfo.FileVersion;
                        procInfo.ProductName = moduleInfo.ProductName;

                        // The only normal return, reached when the native path and the version
                        // reads succeed; the finally block still closes the handle.
                        return;
                    }
                    catch (Exception ex)
                    {
                        // A failure here throws out through the finally, so the managed fallback
                        // below is not tried in this case.
                        AddErrorMsgAndThrow($"Failed to find file or get version info of file '{modulePath}'");
                        throw ThrowWithErrorMsg(ex);
                    }
                }
                else
                {
                    // Read right after the failed call so that no other call can overwrite the
                    // last error.
                    var ec = Marshal.GetLastPInvokeError();
                    AddErrorMsgAndThrow($"Failed to read the module info, error code = {ec}");
                }
            }
            finally
            {
                // Runs on every exit from the try, including the early return and thrown
                // exceptions.
                Kernel32.CloseHandle(handle);
            }
        }
        else
        {
            var ec = Marshal.GetLastPInvokeError();
            AddErrorMsgAndThrow($"Failed to open process, error code = {ec}");
        }

        // Reached only when the process could not be opened or its image name could not be
        // queried.
        GetModuleInfoUsingManagedClass();

        // local functions
        //
        void AddErrorMsgAndThrow(string error)
        {
            // Separates messages with a newline, so two errors produce "A", a line break, then
            // "B", and a single error has no leading break.
            if (errMessage.Length > 0)
            {
                errMessage.AppendLine();
            }

            errMessage.Append(error);
        }

        Exception ThrowWithErrorMsg(Exception? ex = null)
        {
            // Throws itself, so the throw in front of each call is never reached. The message
            // carries the PID, the instance name and all collected errors.
            throw new Exception($"error(s) occured on process (PID = {process.Id}, Instance = '{instName}'): {errMessage}",
                ex);
        }

        // the native calls failed to retrieve the process info.
        // use the managed class instead
        //
        void GetModuleInfoUsingManagedClass()
        {
            try
            {
                // Recorded first so the final message shows that the fallback was attempted.
                AddErrorMsgAndThrow("Trying to retrieve module info through managed class instead...");

                // MainModule throws when the process cannot be inspected, for example on denied
                // access; that exception lands in the catch below.
                ProcessModule? procModule = process.MainModule;

                procInfo.ModulePath = procModule?.FileName;

                (procInfo.ProductVersion, string err) = FileVersionInfoHelper.GetProductVersion(procModule?.FileName);
                if (!string.IsNullOrEmpty(err))
                {
                    AddErrorMsgAndThrow($"Failed to get product version: {err}");
                }

                procInfo.FileDescription = procModule?.FileVersionInfo?.FileDescription;
                procInfo.FileVersion = procModule?.FileVersionInfo?.FileVersion;
                procInfo.ProductName = procModule?.FileVersionInfo?.ProductName;

                // Even when every field is filled, the fallback ends by throwing. The catch below
                // then appends its own message and throws again with this exception as the inner
                // one, while fields already set stay on procInfo.
                throw ThrowWithErrorMsg();
            }
            catch (Exception ex)
            {
                AddErrorMsgAndThrow("Failed to access property 'MainModule' of process");
                throw ThrowWithErrorMsg(ex);
            }
        }
    }

    /// <summary>
    ///     Gets all process performance counter names
    /// </summary>
    /// <returns>
    ///     All processes names
    /// </returns>
    private HashSet<string> GetAllInstanceNames()
    {
        // Excludes the "_Total" aggregate instance; with no PID query it returns an empty set
        // rather than null.
        return _pidQuery?.GetInstanceNames(PerformanceCategoryName).Where(n => n != "_Total").ToHashSet() ?? [];
    }

    /// <summary>
    ///     Initial Data Collection - kicked off during the object constructor
    /// </summary>
    private async Task InitialDataCollectAsync()
    {
        // let outer scope do its thing after we call the constructor
        //
        await Task.Yield();

        // Without instance names there are no PID counters to build, so the failure path only logs
        // process names from WMI for diagnosis and ends the task.
        HashSet<string> instanceNameSet;
        try
        {
            // get all process counters
            //
            instanceNameSet = GetAllInstanceNames();
        }
        catch (Exception ex)
        {
            // get all process information through WMI, output to log instead
            //
            _log.Error(ex, "failed to get instance names of performance counters");

            // From here on GetAllInstanceNames returns an empty set, because the query is null.
            _pidQuery = null;

            try
            {
                using DisposableEnumerable<IManagementObjectHelper> processObjects =
                    new SmarterWmiHelper2("root\\cimv2", "Win32_Process").Get();

                const int MAX_SIZE = 1024;
                var names = string.Join(", ", processObjects.Select(obj => obj.GetValueOrDefault<string>("Name")));
                // Caps the logged list at 1024 characters: a 2000-character list keeps its first
                // 1021 characters plus "...", which is exactly 1024.
                if (names.Length > MAX_SIZE)
                {
                    names = names[..(MAX_SIZE - 3)] + "...";
                }

                _log.Debug("all process names from WMI: " + names);
            }
            catch (Exception ex2)
            {
                _log.Error(ex2, "failed to query Win32_Process from WMI");
            }

            return;
        }

        // record instances' counters
        //
        foreach (var instName in instanceNameSet)
        {
            try
            {
                // Counters are only registered here; their values appear after CollectData below.
                var counter = _pidQuery!.CreateCounter(PerformanceCategoryName, "ID Process", instName);
                _allProcessIdCounter.Add(instName, counter);
            }
            catch (Exception ex)
            {
                _log.Error("failed to create PID counter")
                    .Debug(ex.Message);
            }
        }

        try
        {
            // One collection fills every PID counter. On failure the task ends, and no process
            // entries or GPU counters are built here.
            _pidQuery!.CollectData();
        }
        catch (Exception ex)
        {
            _log.Error(ex, "failed to collect counter data");
            return;
        }

        // Shared with BuildProcessInformationExtension, which appends the instances in
        // KnownAccessErrorInstanceList whose module info failed, so they are logged together
        // below.
        List<(string Name, int Pid)> knownErrorOccurrences = [];
        // get the PIDs
        //
        foreach ((string instName, var counter) in _allProcessIdCounter)
        {
            try
            {
                var pid = counter.ReadValue<int>();
                // Also creates the metric counters on _query for this process; null means the PID
                // no longer maps to a running process.
                ProcessInformationExtension? ex = BuildProcessInformationExtension(instName, pid, knownErrorOccurrences);
                if (ex is not null)
                {
                    // Indexer assignment tolerates a repeated name and PID pair.
                    _allProcessEx[(instName, pid)] = ex;
                }
            }
            catch (Exception ex)
            {
                _log.Error("failed to read counter for PID")
                    .Debug(ex.Message);
            }
        }

        if (knownErrorOccurrences.Count > 0)
        {
            _log.Error(
                "the following process(es) got error in reading module info: " +
                string.Join(", ", knownErrorOccurrences.Select(i => $"{i.Name} (PID: {i.Pid})")));
        }

        try
        {
            // The first collection on _query gives rate counters such as % Processor Time a
            // baseline; the timestamp becomes the start of the first sampling interval.
            _query!.CollectData();
            _lastSampleTimestamp = DateTime.Now;

            // Waits the one-second minimum, so the first GetAllProcessInformation, which waits for
            // this task, compares samples at least that far apart.
            await Task.Delay(MinimalPerformanceSampleTime);
        }
        catch
        {
            _log.Error("failed to collect query data");
        }

        // Runs after the process counters whether or not the collection above succeeded.
        InitialGpuEngineDataCollector();
    }

    /// <summary>
    ///     Returns the summary of process performance utilization data.
    /// </summary>
    /// <returns>
    ///     A list of process summary.
    /// </returns>
    public List<ProcessInformation> GetAllProcessInformation()
    {
        // Blocks until the initial collection, including its one-second waits, has finished; an
        // exception from that task would surface here wrapped in an AggregateException.
        _initialTask!.Wait();
        // Held until the method returns, so Dispose cannot release counters in the middle of a
        // sample.
        using var _ = _sem.DisposableWait();

        // get all counter instances again
        //
        HashSet<string> instanceNameSet = GetAllInstanceNames();

        // remove non-exist processes
        //
        foreach (var instName in _allProcessIdCounter.Keys.ToArray())
        {
            // Names no longer listed lose their counter; looping over a copied key array lets the
            // dictionary change during the loop.
            if (!instanceNameSet.Contains(instName))
            {
                _allProcessIdCounter[instName].Dispose();
                _allProcessIdCounter.Remove(instName);
            }
        }

        // add new processes
        //
        foreach (var instName in instanceNameSet)
        {
            if (!_allProcessIdCounter.ContainsKey(instName))
            {
                try
                {
                    IPdhCounter counter = _pidQuery!.CreateCounter(PerformanceCategoryName, "ID Process", instName);
                    _allProcessIdCounter.Add(instName, counter);
                }
                catch (Exception ex)
                {
                    _log.Error("failed to create PID counter")
                        .Debug(ex.Message);
                }
            }
        }

        try
        {
            // Refreshes the PIDs for all names. Unlike the other collection steps, a failure here
            // ends the call with an exception.
            _pidQuery!.CollectData();
        }
        catch (Exception ex)
        {
            throw new Exception("failed to collect data for PID counters: " + ex.Message);
        }

        // reset all to false
        //
        foreach (var procEx in _allProcessEx.Values)
        {
            // Mark and sweep: every entry starts inactive, entries whose name and PID are read
            // again are reactivated below, and the rest are removed.
            procEx.IsActiveProcess = false;
        }

        int addCount = 0;
        List<(string Name, int Pid)> knownErrorOccurrences = [];

        // check existences of known processes
        //
        foreach ((string instName, IPdhCounter counter) in _allProcessIdCounter)
        {
            int pid;
            try
            {
                pid = counter.ReadValue<int>();
            }
            catch (Exception ex)
            {
                _log.Error("failed to read counter for PID")
                    .Debug(ex.Message);
                continue;
            }

            // A known name with the same PID is treated as the same process, so its counters and
            // ProcessInformation object are reused.
            if (_allProcessEx.TryGetValue((instName, pid), out var procEx))
            {
                // this process is found
                // activate it
                //
                procEx.IsActiveProcess = true;
            }
            else
            {
                // this is a new process
                //
                try
                {
                    // New entries start active, so they survive the sweep below.
                    ProcessInformationExtension? ex =
                        BuildProcessInformationExtension(instName, pid, knownErrorOccurrences);
                    if (ex is not null)
                    {
                        _allProcessEx.Add((instName, pid), ex);
                        addCount++;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("failed to read process info form PID")
                        .Debug(ex.Message);
                }
            }
        }

        if (knownErrorOccurrences.Count > 0)
        {
            _log.Error(
                $"the following processes got error in reading module info: " +
                string.Join(", ", knownErrorOccurrences.Select(i => $"{i.Name} (PID: {i.Pid})")));
        }

        // remove all dead processes and their counters
        //
        int oldCount = _allProcessEx.Count;
        // Builds a new dictionary of live entries and disposes the counters of the others inside
        // the filter; ToDictionary makes the filter run exactly once per entry.
        _allProcessEx = _allProcessEx
            .Where(pair =>
            {
                var alive = pair.Value.IsActiveProcess;
                if (!alive)
                {
                    // recycle unused resources
                    //
                    pair.Value.Dispose();
                }

                return alive;
            })
            .ToDictionary(pair => pair.Key, pair => pair.Value);
        // For example, 120 entries before and 117 after gives 3 removed.
        int delCount = oldCount - _allProcessEx.Count;

        _log.Debug($"{addCount} new processes were recorded; {delCount} processes were removed from records");


        // Done after the sweep, so the disposed counters of dead processes are not collected.
        try
        {
            // collect performance data of all instances/counters
            //
            _query!.CollectData();
        }
        catch (Exception ex)
        {
            _log.Error(ex, "failed to collect query process data");
        }

        // Refresh all GPU engine data
        RefreshAllGpuEngineData();

        // update ProcessInformation object in each process info extension
        //
        var now = DateTime.Now;
        // Null when the processor count is not positive, which makes the CPU figure null instead
        // of dividing by zero.
        var procCount = Environment.ProcessorCount > 0 ? Environment.ProcessorCount : (int?)null;

        // No interval before the first sample or if the clock moved backwards; a null interval
        // makes ProcessorTimeInSeconds null.
        var samplingIntervalInSeconds = _lastSampleTimestamp == DateTime.MinValue || _lastSampleTimestamp >= now
            ? null
            : (float?)(now - _lastSampleTimestamp).TotalSeconds;
        // Rebuilt every sample, so devices that appear or vanish are taken into account before GPU
        // data is attached.
        _deviceInstanceIds = GetLuidToDeviceInstanceIdMap();

        foreach (var procEx in _allProcessEx.Values)
        {
            var procInfo = procEx.ProcInfo;

            float? ReadFromCounter(string pcName)
            {
                try
                {
                    // A counter that was never created is reported as null.
                    if (!procEx.PerfCounters.TryGetValue(pcName, out var pc))
                    {
                        return null;
                    }

                    return pc.ReadValue<float>();
                }
                catch (Win32Exception ex)
                {
                    // InvalidValueException counts as no value and is not logged; other Win32
                    // errors are logged. Either way the metric becomes null. Exceptions that are
                    // not Win32Exception are not caught here.
                    if (ex is not PdhCounter.InvalidValueException)
                    {
                        _log.Error($"Failed to retrieve from PerformanceCounter: {pcName} for process {procInfo.Name}")
                            .Debug(ex);
                    }

                    return null;
                }
            }

            var cpuValue = ReadFromCounter("% Processor Time");

            // Normalizes to the capacity of the whole machine: 200 percent on 8 processors gives
            // 200 / 8 / 100 = 0.25, and over a 2-second interval that is 0.5 seconds of processor
            // time.
            var cpu = cpuValue / procCount / 100f;
            procInfo.ProcessorTimeInSeconds = cpu * samplingIntervalInSeconds;

            procInfo.ElapsedTimeInSeconds = ReadFromCounter("Elapsed Time");
            procInfo.DataBytesPerSec = ReadFromCounter("IO Data Bytes/sec");
            // Casting from float drops any fraction; a null reading stays null.
            procInfo.PagedPoolBytes = (ulong?)ReadFromCounter("Pool Paged Bytes");
            procInfo.PoolNonpagedBytes = (ulong?)ReadFromCounter("Pool Nonpaged Bytes");
            procInfo.WorkingSetPrivateInBytes = (ulong?)ReadFromCounter("Working Set - Private");
            procInfo.SamplingIntervalInSeconds = samplingIntervalInSeconds;
            // Only svchost processes started from the system folder get a service name; all others
            // get null.
            procInfo.ServiceName = GetServiceNameHostedBySvchost(procInfo);

            lock (_processNetworkCounterData)
            {
                var id = $"Process_{procInfo.ProcessId}";

                // With no entry for this PID, the network fields are left unchanged.
                if (_processNetworkCounterData.TryGetValue(id, out var nc))
                {
                    procInfo.NetworkReceivedTotalInBytes = nc.ReceivedTotalInBytes;
                    procInfo.NetworkSentTotalInBytes = nc.SentTotalInBytes;
                }
            }

            // Replaces the engine list for this process from the GPU counters refreshed above.
            UpdateGpuEngineData(procInfo);
        }

        // Cleared after copying, so the totals cover one interval.
        ResetNetworkCounterData();
        // Becomes the start of the next interval.
        _lastSampleTimestamp = now;

        // Returns the cached ProcessInformation objects themselves, so the next call updates them
        // in place.
        return [.. _allProcessEx.Values.Select(ex => ex.ProcInfo)];
    }

    /// <summary>
    ///     Build process information extension, and store process informations in cache.
    /// </summary>
    /// <param name="instName">process performance counter name</param>
    /// <param name="pid">process id</param>
    /// <param name="knownErrorOccurrences">The known error occurrences</param>
    /// <returns></returns>
    private ProcessInformationExtension? BuildProcessInformationExtension(string instName, int pid,
        List<(string Name, int Pid)> knownErrorOccurrences)
    {
        // Starts active, so a newly seen process counts as alive in the current sweep.
        ProcessInformationExtension newProcEx = new ProcessInformationExtension { IsActiveProcess = true };

        Process process;
        try
        {
            // GetProcessById fails if the process has already exited; the entry is then skipped by
            // returning null.
            process = Process.GetProcessById(pid);
            newProcEx.ProcInfo = new ProcessInformation { ProcessId = (uint)pid, Name = process.ProcessName };
        }
        catch (Exception ex)
        {
            _log.Error($"failed to get process info (PID = {pid}, Instance = '{instName}')")
                .Debug(ex);
            return null;
        }

        try
        {
            // A module info failure does not stop the build; the entry is kept with those fields
            // unset and its counters are still created.
            GetModuleInfo(process, newProcEx.ProcInfo, instName);
        }
        catch (Exception ex)
        {
            // Instances in KnownAccessErrorInstanceList are collected for one summary line; any
            // other instance logs its own message and its inner exception.
            if (KnownAccessErrorInstanceList.Contains(instName))
            {
                knownErrorOccurrences.Add((instName, pid));
            }
            else
            {
                _log.Error(ex.Message);
                if (ex.InnerException is not null)
                {
                    _log.Debug(ex.InnerException);
                }
            }
        }

        // local functions
        //
        void CreatePerfCounter(string pcName)
        {
            try
            {
                // Add throws for a repeated name, which the catch logs like any other creation
                // failure; a counter that is missing later reads as null.
                newProcEx.PerfCounters.Add(pcName, _query!.CreateCounter(PerformanceCategoryName, pcName, instName));
            }
            catch (Exception ex)
            {
                _log.Error("failed to create Performance Counter")
                    .Debug($"domain: {PerformanceCategoryName}, counter: {pcName}, instance: {instName}, reason: {ex.Message}");
            }
        }

        // These six names are the keys that the reading loop in GetAllProcessInformation looks up.
        CreatePerfCounter("% Processor Time");
        CreatePerfCounter("Elapsed Time");
        CreatePerfCounter("IO Data Bytes/sec");
        CreatePerfCounter("Pool Paged Bytes");
        CreatePerfCounter("Pool Nonpaged Bytes");
        CreatePerfCounter("Working Set - Private");

        return newProcEx;
    }

    public void Dispose()
    {
        // Takes the semaphore, so disposal waits for a running sample; per-process and GPU engine
        // counters are released before their queries.
        using var _ = _sem.DisposableWait();

        foreach (var procEx in _allProcessEx.Values)
        {
            procEx.Dispose();
        }

        _query?.Dispose();

        foreach (var procEx in _allGpuEngineEx.Values)
        {
            procEx.Dispose();
        }
        _gpuEngineQuery?.Dispose();
    }

    /// <summary>
    /// Check if the process is svchost.exe instance and host services
    /// if it is true, the service name will be returned
    /// </summary>
    /// <param name="procInfo">process information</param>
    /// <returns>service hosted by this instance, otherwise null</returns>
    private string? GetServiceNameHostedBySvchost(ProcessInformation procInfo)
    {
        // Service can be running in a svchost process if WMI list out the svchost process
        //
        if (string.IsNullOrEmpty(procInfo.ModulePath)
            || string.IsNullOrEmpty(procInfo.Name)
            || !procInfo.Name.Equals("svchost", StringComparison.OrdinalIgnoreCase)
            || !procInfo.ModulePath.EndsWith(@"C:\Windows\System32\svchost.exe", StringComparison.OrdinalIgnoreCase))
        {
            // Only processes named svchost whose image path ends with the system svchost path are
            // checked, so a process with that name elsewhere gets null.
            return null;
        }

        // return service hosted by svchost which pid equals to process id
        if (!(_serviceName.TryGetValue(procInfo.ProcessId.Value, out var serviceName) &&
              !string.IsNullOrEmpty(serviceName)))
        {
            // clear cache due to start/stop service may be executed
            //
            _serviceName.Clear();

            // DisposableEnumerable is still useful to protect the finalizer. It is OK to just leave it along.
            //
            using DisposableEnumerable<ManagementObject> result = WmiQueryHelper.GetWmiData("root\\CIMV2", "Win32_Service");
            // A null result from the helper is returned as no service name.
            if (result is null)
            {
                return null;
            }

            foreach (ManagementObject obj in result)
            {
                uint pid = obj.GetValueOrDefault<uint>("ProcessId");
                // Services that are not running report PID 0 and are skipped.
                if (pid == 0)
                {
                    continue;
                }

                serviceName = obj.GetValueOrDefault<string>("Name");
                // Several services sharing one host process are joined: a PID of 1234 hosting A
                // and B becomes "A, B".
                if (!_serviceName.TryAdd(pid, serviceName))
                {
                    _serviceName[pid] += ", " + serviceName;
                }
            }

            // Looks the PID up again in the rebuilt cache; a PID hosting no service is logged as
            // an error and gets null.
            serviceName = _serviceName.TryGetValue(procInfo.ProcessId.Value, out var cached)
                ? cached
                : string.Empty;
            if (string.IsNullOrEmpty(serviceName))
            {
                _log.Error($"failed to get service name for PID = {procInfo.ProcessId.Value}");
                return null;
            }
        }

        return serviceName;
    }

    #region GPU Engine

    /// <summary>
    /// Get LUID to Device Instance Id map.
    /// </summary>
    /// <returns>LUID to Device Instance Id map</returns>
    private Dictionary<ulong, string> GetLuidToDeviceInstanceIdMap()
    {
        // Maps each accelerator LUID to its device instance id across the class GUIDs in GuidList.
        Dictionary<ulong, string> result = new();

        foreach ((_, string classGuid) in GuidList)
        {
            List<DeviceEnumeration.DeviceInformation> deviceInfoList = new();
            DeviceEnumeration.GetAllDevInfoForClassGuid(classGuid, deviceInfoList);
            if (deviceInfoList is null)
            {
                continue;
            }

            // Devices from the SWD enumerator are excluded; Add throws if two of the remaining
            // devices share a LUID.
            deviceInfoList
                .Where(d => !d.Enumerator.Equals("SWD", StringComparison.OrdinalIgnoreCase))
                .ForEach(x => result.Add(x.Luid, x.DeviceId));
        }

        return result;
    }

    /// <summary>
    /// Get the instance names of all 3D and Compute GPU engines.
    /// </summary>
    /// <returns>GPU instance name</returns>
    private HashSet<string> GetAllGpuEngineInfo()
    {
        // Keeps only 3D and Compute engines, so an instance like the video processing example in
        // GpuEngineInformationExtension is not tracked.
        return _gpuEngineQuery?
            .GetInstanceNames(GpuEngineCategoryName)
            .Where(n => n.Contains("_engtype_3D") || n.Contains("_engtype_Compute"))
            .ToHashSet()
            ?? [];
    }

    /// <summary>
    /// Get all GPU Engine instance names and their performance counters.
    /// </summary>
    private void InitialGpuEngineDataCollector()
    {
        try
        {
            // get all GPU Engine instance
            //
            var instanceNameSet = GetAllGpuEngineInfo();

            foreach (var instName in instanceNameSet)
            {
                try
                {
                    GpuEngineInformationExtension? result = BuildGpuEngineInformationExtension(instName);
                    if (result is not null)
                    {
                        _allGpuEngineEx[instName] = result;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error($"failed to create GPU engine counter for {instName}")
                        .Debug(ex.Message);
                }
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "failed to get instance names of performance counters");

            // A failure to list engines turns GPU tracking off: UpdateGpuEngineData returns early
            // and GetAllGpuEngineInfo yields an empty set while the query is null.
            _gpuEngineQuery = null;

            return;
        }

        try
        {
            _gpuEngineQuery!.CollectData();

            // Blocks the background task for the minimal sample time, so the next collection is at
            // least one second after this baseline.
            Thread.Sleep(MinimalPerformanceSampleTime);
        }
        catch (Exception ex)
        {
            _log.Error(ex, "failed to collect query GPU engine data");
        }
    }

    /// <summary>
    /// Build a new GPU information extension using the instance name, which contains pid, LUID, physical id and enging id
    /// </summary>
    /// <param name="compositeInfo">GPU Engine instance name</param>
    /// <returns>Created GPU Engine information extension</returns>
    private GpuEngineInformationExtension? BuildGpuEngineInformationExtension(string compositeInfo)
    {
        // Parsing happens in the constructor, so invalid names are rejected before any counter is
        // created.
        GpuEngineInformationExtension result = new GpuEngineInformationExtension(compositeInfo);

        if (!result.IsValid())
        {
            _log.Error($"GPU Engine: incorrect instance name {compositeInfo}");
            return null;
        }

        // Creation failures are logged per counter, so an engine can exist with fewer than two
        // counters.
        CreatePerfCounter(GpuUtilizationCounterName);
        CreatePerfCounter(GpuElapsedTimeCounterName);

        return result;

        // Local functions
        //
        void CreatePerfCounter(string pcName)
        {
            try
            {
                result.GpuEngineCounters.
                    Add(pcName, _gpuEngineQuery!.CreateCounter(GpuEngineCategoryName, pcName, compositeInfo));
            }
            catch (Exception ex)
            {
                _log.Error("failed to create Performance Counter")
                    .Debug($"domain: {GpuEngineCategoryName}, counter: {pcName}, instance: {compositeInfo}, reason: {ex.Message}");
            }
        }
    }

    /// <summary>
    /// Update the GPU engine information of a process.
    /// Every engine of the process with a non-zero running time on a known device
    /// is added with its running time and utilization percentage.
    /// </summary>
    /// <param name="procInfo">Process Information</param>
    private void UpdateGpuEngineData(ProcessInformation procInfo)
    {
        // Returning before the Clear below means the process keeps its previous engine list when
        // GPU tracking is off or no engines are known.
        if (_gpuEngineQuery is null || _allGpuEngineEx is null || !_allGpuEngineEx.Any() || procInfo is null)
        {
            return;
        }

        procInfo.GpuEngineInformationSet?.Clear();

        // Matches engines by the PID parsed from their instance name.
        var targets = _allGpuEngineEx
            .Where(x => x.Value.ProcessId == procInfo.ProcessId);

        foreach (var target in targets)
        {
            var gpuInfo = target.Value;

            float? ReadFromCounter(string pcName)
            {
                try
                {
                    // A counter that was never created throws KeyNotFoundException here, which is
                    // logged and yields null like any other read failure.
                    return gpuInfo.GpuEngineCounters[pcName].ReadValue<float>();
                }
                catch (Exception ex)
                {
                    if (ex is not PdhCounter.InvalidValueException)
                    {
                        _log.Error($"Failed to retrieve from PerformanceCounter: {pcName} for process {procInfo.Name}, LUID: {gpuInfo.Luid}, engine id: {gpuInfo.EngineId}, physical id: {gpuInfo.PhysicalId}")
                            .Debug(ex.Message);
                    }

                    return null;
                }
            }

            // An engine is reported only when its running time is present and not zero and its
            // LUID maps to a known device. The running time is divided by 10,000,000, so
            // 35,000,000 gives 3.5 seconds.
            if (ReadFromCounter(GpuElapsedTimeCounterName) is { } rawEtEngine and not 0 &&
                _deviceInstanceIds.TryGetValue((ulong)gpuInfo.Luid, out var deviceInstanceId))
            {
                procInfo.GpuEngineInformationSet.Add(new GpuEngineInformation()
                {
                    EngineId = (uint)gpuInfo.EngineId,
                    DeviceInstanceId = deviceInstanceId,
                    PhysicalId = (uint)gpuInfo.PhysicalId,
                    ElapsedTimeInSeconds = rawEtEngine / 10000000,
                    UtilizationInPercentage = ReadFromCounter(GpuUtilizationCounterName)
                });
            }
        }
    }

    /// <summary>
    /// Refresh All GPU Engine Information
    /// </summary>
    private void RefreshAllGpuEngineData()
    {
        // Reconciles cached engines with the current instance list in the same way as processes:
        // drop vanished names, build new ones, then collect.
        HashSet<string> currentGpuEngineInfo = GetAllGpuEngineInfo();

        // remove old GPU engine
        if (_allGpuEngineEx?.Keys?.Where(x => !currentGpuEngineInfo.Contains(x)) is {} needToRemove &&
            needToRemove.Any())
        {
            // ToArray runs the lazy filter over Keys to completion before removal, since removing
            // entries while it is being enumerated would throw.
            foreach (string x in needToRemove.ToArray())
            {
                _allGpuEngineEx[x].Dispose();
                _allGpuEngineEx.Remove(x);
            }
        }

        // add new GPU engine
        if (currentGpuEngineInfo is not { Count: > 0 })
        {
            // With no current engines there is nothing to add or collect.
            return;
        }
        foreach (string name in currentGpuEngineInfo)
        {
            if (!_allGpuEngineEx.ContainsKey(name))
            {
                try
                {
                    GpuEngineInformationExtension? result = BuildGpuEngineInformationExtension(name);
                    if (result is not null)
                    {
                        _allGpuEngineEx[name] = result;
                    }
                }
                catch (Exception ex)
                {
                    _log.Error($"failed to create GPU engine counter for {name}")
                        .Debug(ex.Message);
                }
            }
        }

        // Collected data for counters in query
        try
        {
            _gpuEngineQuery?.CollectData();
        }
        catch (Exception ex)
        {
            _log.Error($"failed to collect data for GPU engine counters: {ex.Message}");
        }
    }
    #endregion

    #region classes

    /// <summary>
    ///     Cumulative network traffic of a process
    /// </summary>
    private record NetworkCounterData
    {
        /// <summary>
        /// A record class, so the instance stored in the dictionary is a reference and the
        /// additions in the event handler change it directly.
        /// </summary>
        public ulong ReceivedTotalInBytes;
        public ulong SentTotalInBytes;
    }

    /// <summary>
    ///     ProcessInformationExtension is used for extended info for a process
    /// </summary>
    private class ProcessInformationExtension : IDisposable
    {
        /// <summary>
        /// The same object is returned to callers on every sample and updated in place.
        /// </summary>
        public ProcessInformation ProcInfo;
        /// <summary>
        /// Reset to false at the start of each sample and set true only for processes still seen;
        /// entries left false are disposed and removed.
        /// </summary>
        public bool IsActiveProcess;
        /// <summary>
        /// Keyed by the counter names passed to CreatePerfCounter in
        /// BuildProcessInformationExtension.
        /// </summary>
        public readonly Dictionary<string, IPdhCounter> PerfCounters = new();

        public void Dispose() => PerfCounters.Values.ForEach(counter => counter.Dispose());
    }

    /// <summary>
    /// GPU engine information extension
    /// </summary>
    private class GpuEngineInformationExtension : IDisposable
    {
        public readonly Dictionary<string, IPdhCounter> GpuEngineCounters = new();

        /// <summary>
        /// Parsed as hex from the two LUID parts joined together; it must be positive to pass
        /// IsValid.
        /// </summary>
        public long Luid;
        /// <summary>
        /// -1 remains only for a null or empty name; any failed parse sets the field to 0, as
        /// TryParse does.
        /// </summary>
        public int ProcessId = -1;
        public int PhysicalId = -1;
        public int EngineId = -1;

        /// <summary>
        /// A null or empty name leaves Luid at 0, which IsValid rejects.
        /// </summary>
        public GpuEngineInformationExtension(string compositeInfo)
        {
            if (string.IsNullOrEmpty(compositeInfo))
            {
                return;
            }

            // Example: "pid_7432_luid_0x00000000_0x004634ef_phys_0_eng_3_engtype_VideoProcessing"
            int.TryParse(ExtractValue(compositeInfo, "pid_", "_luid"), NumberStyles.Integer, null, out ProcessId);
            // For the example, the text between "_luid" and "_phys" is "_0x00000000_0x004634ef";
            // removing each "_0x" leaves "00000000004634ef", which is parsed as hex.
            long.TryParse(ExtractValue(compositeInfo, "_luid", "_phys").Replace("_0x", ""), NumberStyles.HexNumber, null, out Luid);
            int.TryParse(ExtractValue(compositeInfo, "phys_", "_eng"), NumberStyles.Integer, null, out PhysicalId);
            // Removing "_0x" has no effect on a plain engine number such as "3".
            int.TryParse(ExtractValue(compositeInfo, "_eng_", "_engtype").Replace("_0x", ""), NumberStyles.Integer, null, out EngineId);

            return;

            // Local function to extract values from the string using regex
            string ExtractValue(string input, string prefixStart, string prefixEnd)
            {
                // Create a regex pattern to match between the start and end prefix
                string pattern = Regex.Escape(prefixStart) + "(.*?)(?=" + prefixEnd + ")";
                // For "pid_" and "_luid" the pattern is pid_(.*?)(?=_luid); the lazy group stops
                // at the first following end marker, so the example yields "7432". Only the start
                // marker is escaped.
                Match match = new Regex(pattern).Match(input);
                // A missing marker gives an empty string, which makes the parse that follows fail.
                return match.Success ? match.Groups[1].Value : string.Empty;  // If match is successful, return the matched value
            }
        }

        public void Dispose()
        {
            // Each counter is disposed in its own try, so one failure does not stop the rest.
            foreach (IPdhCounter counter in GpuEngineCounters.Values)
            {
                try
                {
                    counter.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Requires non-negative ids and a positive LUID; a name missing its LUID part fails here.
        /// </summary>
        public bool IsValid() => ProcessId >= 0 && Luid > 0 && PhysicalId >= 0 && EngineId >= 0;
    }

    #endregion
}
