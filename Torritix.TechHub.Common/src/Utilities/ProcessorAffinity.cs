using System.Runtime.InteropServices;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using static PInvoke.Kernel32;

namespace Torritix.TechHub.Common.Utilities;

/// <summary>
/// One logical processor, named by its Windows group and single-bit mask, plus the socket, core and
/// thread numbers read from CPUID on that processor.
/// </summary>
public class ProcessorAffinity : IProcessorAffinity
{
    private ushort _group;
    private ulong  _mask;
    private string _brandName;
    private uint   _familyId;
    private uint   _modelId;
    private uint   _siliconStepping;

    public uint    SocketId { get; private set; }
    public string  CoreId { get; internal set; }
    public uint    ThreadId { get; private set; }

    /// <summary>
    /// Runs the action on a new thread pinned to this processor and blocks until it ends; an
    /// exception thrown inside is rethrown on the caller's thread.
    /// </summary>
    public void Run(Action action)
    {
        Exception exception = null;

        Thread thread = new Thread(() =>
        {
            try
            {
                // Affinity is set on the new thread only, so the caller's own affinity is left
                // unchanged.
                GROUP_AFFINITY grActivate = new GROUP_AFFINITY { Group = _group, Mask = (nuint)_mask };
                nint thisThread = GetCurrentThread();

                if (thisThread == 0 ||
                    !SetThreadGroupAffinity(thisThread, ref grActivate, out _))
                {
                    throw new Exception($"failed to set thread group affinity: group = {_group}, mask = {_mask:X}h");
                }

                string info = $"processor '{_brandName ?? "N/A"}', " +
                              $"{_familyId:X2}_{_modelId:X2}H, Stepping {_siliconStepping}";

                // Other code on this thread can read the processor description from the
                // "ProcessorDescription" named data slot.
                Thread.SetData(Thread.GetNamedDataSlot("ProcessorDescription"), 
                               info);

                action();
            }
            catch (Exception e) { exception = e; }
        })
        { Name = "ProcessorAffinityThread" };

        thread.Start();
        thread.Join();

        if (exception is not null)
        {
            throw exception;
        }
    }

    private static List<IProcessorAffinity> _allProcessorAffinities = null;
    private static object                   _staticSync             = new object();

    /// <summary>
    /// The list is built once, on the first call, under a lock; later calls return the same list
    /// and ignore the log passed to them.
    /// </summary>
    public static List<IProcessorAffinity> GetAllProcessorAffinities(IDtpLog log)
    {
        lock (_staticSync)
        {
            return _allProcessorAffinities ??= ReadAllProcessorAffinities(log);
        }
    }

    /// <summary>
    /// Visits each processor group and each of its 64 mask bits, pins a worker thread to that
    /// processor and reads CPUID there, since CPUID reports data for whichever processor runs it.
    /// </summary>
    private static List<IProcessorAffinity> ReadAllProcessorAffinities(IDtpLog log)
    {
        List<IProcessorAffinity> result = null;
        ushort processorGroupNum = GetActiveProcessorGroupCount();

        Thread thread = new Thread(() =>
        {
            nint thisThread = GetCurrentThread();

            if (thisThread == 0)
            {
                log?.Error($"GetAllProcessorAffinities: unable to get native thread id");
                return;
            }

            List<(uint coreId, string coreType, ProcessorAffinity proc)> processorAffinities = new();

            // A bit that names no processor fails SetThreadGroupAffinity and is skipped.
            for (ushort group = 0; group < processorGroupNum; group++)
            {
                for (int bit = 0; bit < 64; bit++)
                {
                    ulong mask = 1UL << bit;

                    GROUP_AFFINITY grActivate = new GROUP_AFFINITY { Group = group, Mask = (nuint)mask };
                    string header = $"failed to read info from CPUID: " +
                                    $"on processor (group = {group}, mask = {mask:X}h): ";

                    if (!SetThreadGroupAffinity(thisThread, ref grActivate, out _))
                    {
                        uint err = GetLastError();

                        log?.Trace($"{header}" +
                                   $"failed to set thread group affinity (probably due to no such processor), " +
                                   $"error = {err} ");

                        continue;
                    }

                    try
                    {
                        var info = CpuId.ReadProcessorInfo();

                        ProcessorAffinity item = new()
                        {
                            _group = group, _mask = mask,
                            _brandName     = info.Brand,
                            _familyId      = info.FamilyId,
                            _modelId       = info.ModelId,
                            _siliconStepping = info.Stepping,
                            SocketId         = info.SocketId, ThreadId = info.ThreadId
                        };

                        processorAffinities.Add((info.CoreId, info.CoreType, item));
                    }
                    catch (Exception ex) when (ex is CpuNotSupportedException or ArchitectureNotSupportedException)
                    {
                        // An unsupported architecture or vendor is the same on every processor, so
                        // the whole scan stops and returns what was built before; nothing is built
                        // if this happens in group 0.
                        log?.Error(header + ex.Message);
                        return;
                    }
                    catch (Exception ex)
                    {
                        log?.Error(header + ex.Message);
                        continue;
                    }
                }

                // Processors sharing a CPUID core id are numbered together: the first core id seen
                // gets 0, the next 1, and so on. For example, core ids 0, 0, 4, 4 become "Core_0",
                // "Core_0", "Core_1", "Core_1".
                int coreId = 0;

                // The result is rebuilt after each group from every processor found so far, so
                // after the last group it covers all groups.
                result = processorAffinities.GroupBy(i => i.coreId)
                                            .SelectMany(coreGroup =>
                                                        {
                                                            var r = coreGroup.Select(i =>
                                                                                 {
                                                                                     i.proc.CoreId = $"{i.coreType}_{coreId}";
                                                                                     return (IProcessorAffinity)i.proc;
                                                                                 })
                                                                         .ToList();

                                                            coreId++;

                                                            return r;
                                                        })
                                            .ToList();
            }
        });

        thread.Start();
        thread.Join();

        result?.ForEach(i =>
                        {
                            if (i is ProcessorAffinity pi)
                            {
                                log?.Trace($"CPU info from CPUID: brand = '{pi._brandName}', " +
                                           $"family = {pi._familyId:X2}h, model = {pi._modelId:X2}h, " +
                                           $"socket = {pi.SocketId}, core = {pi.CoreId}, thread = {pi.ThreadId}");
                            }
                        });

        // Returns an empty list, never null, when nothing could be read.
        return result ?? new();
    }
}
