using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Allows running any code on a specified processor to acquire native machine state.
    /// </summary>
    public class ProcessorAffinity : IProcessorAffinity
    {
        public uint SocketId { get; private set; }
        /// <summary>
        /// Internal setter because the core label is assigned only after all processors are grouped
        /// by core.
        /// </summary>
        public string CoreId { get; internal set; }
        public uint ThreadId { get; private set; }

        private ushort _group;
        private ulong _mask;

        // for debugging purpose
        private string _brandName;
        private uint _familyId;
        private uint _modelId;
        private uint _siliconStepping;

        /// <summary>
        /// Runs given code on a thread with specified processor affinity (ensures no other thread is running
        /// at the same time). Captures any thrown exception and rethrow it on the current thread.
        /// </summary>
        public void Run(Action action)
        {
            Exception exception = null;

            // A fresh thread is used so that pinning it never changes the caller's thread
            // affinity.
            Thread thread = new(() =>
            {
                try
                {
                    // set affinity
                    var groupAffinity = new PInvoke.Kernel32.GROUP_AFFINITY { Group = _group, Mask = (nuint)_mask };
                    var nativeThreadId = PInvoke.Kernel32.GetCurrentThread();
                    // GetCurrentThread returns a pseudo-handle for the calling thread, so the
                    // affinity applies only to this new thread.
                    if (nativeThreadId == IntPtr.Zero || !PInvoke.Kernel32.SetThreadGroupAffinity(
                        nativeThreadId, ref groupAffinity, out _))
                    {
                        throw new Exception($"failed to set thread group affinity: group = {_group}, mask = {_mask:X}h");
                    }

                    // for debugging purpose
                    var processorDesc = $"processor '{_brandName ?? "N/A"}', {_familyId:X2}_{_modelId:X2}H, Stepping {_siliconStepping}";
                    // Named data slots are per thread, so only code running inside the action sees
                    // this description.
                    Thread.SetData(Thread.GetNamedDataSlot("ProcessorDescription"), processorDesc);

                    // run
                    action();
                }
                catch (Exception e)
                {
                    // The exception is stored rather than thrown, because an unhandled exception
                    // on this thread would not reach the caller.
                    exception = e;
                }
            })
            {
                Name = "ProcessorAffinityThread" // for debugging
            };

            thread.Start();
            // Join blocks the caller until the action finishes, so the captured exception is set
            // before it is checked.
            thread.Join();

            if (exception != null)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Runs given code on a thread with specified processor affinity (ensures no other thread is running
        /// at the same time) and return result. Captures any thrown exception and rethrow it on the current thread.
        /// </summary>
        public T Run<T>(Func<T> func)
        {
            // default values avoid compiler errors
            Exception exception = null;
            // Stays default only when func throws, and in that case the exception is rethrown
            // instead of returned.
            var returnValue = default(T);

            // Same pattern as Run(Action), but the result of func is captured for the caller.
            Thread thread = new(() =>
            {
                try
                {
                    // set affinity
                    var groupAffinity = new PInvoke.Kernel32.GROUP_AFFINITY { Group = _group, Mask = (nuint)_mask };
                    var nativeThreadId = PInvoke.Kernel32.GetCurrentThread();
                    if (nativeThreadId == IntPtr.Zero || !PInvoke.Kernel32.SetThreadGroupAffinity(
                        nativeThreadId, ref groupAffinity, out _))
                    {
                        throw new Exception($"failed to set thread group affinity: group = {_group}, mask = {_mask:X}h");
                    }

                    // for debugging purpose
                    var processorDesc = $"processor '{_brandName ?? "N/A"}', {_familyId:X2}_{_modelId:X2}H, Stepping {_siliconStepping}";
                    Thread.SetData(Thread.GetNamedDataSlot("ProcessorDescription"), processorDesc);

                    // run
                    returnValue = func();
                }
                catch (Exception e)
                {
                    exception = e;
                }
            })
            {
                Name = "ProcessorAffinityThread" // for debugging
            };

            thread.Start();
            // The caller waits here, so returnValue is read only after func has finished.
            thread.Join();

            if (exception != null)
            {
                throw exception;
            }

            return returnValue;
        }


        /// <summary>
        /// retrieves list of processor affinity objects, to be passed to <see cref="Run(Action)"/> or <see cref="Run{T}(Func{T})"/>.
        /// </summary>
        public static List<IProcessorAffinity> GetAllProcessorAffinities(IDtpLog log)
        {
            lock (_staticSync)
            {
                // The first call builds the list and every later call reuses it, even if a
                // different log is passed. An empty result is cached too, so a failed enumeration
                // is never retried.
                return _allProcessorAffinities ??= _GetAllProcessorAffinities(log);
            }
        }

        private static List<IProcessorAffinity> _GetAllProcessorAffinities(IDtpLog log)
        {
            List<IProcessorAffinity> ret = null;

            var processorGroupNum = PInvoke.Kernel32.GetActiveProcessorGroupCount();

            // Enumeration runs on its own thread so that changing affinity one processor at a time
            // never moves the caller's thread.
            Thread thread = new(() =>
            {
                var nativeThreadId = PInvoke.Kernel32.GetCurrentThread();
                if (nativeThreadId == IntPtr.Zero)
                {
                    log?.Error($"GetAllProcessorAffinities: unable to get native thread id");
                    return;
                }

                var allCpus = new List<(uint, string, ProcessorAffinity)>();

                // enumerate processor group(s)
                for (ushort group = 0; group < processorGroupNum; group++)
                {
                    // enumerate 64 possible bit affinities in a group
                    for (var index = 0; index < 64; index++)
                    {
                        // Each bit selects one logical processor within the group, so a group
                        // holds at most 64 of them.
                        var mask = (ulong)1 << index;
                        var groupAffinity = new PInvoke.Kernel32.GROUP_AFFINITY { Group = group, Mask = (nuint)mask };
                        // The text is built up front so every failure path logs which group and
                        // mask it concerns.
                        var lastLog = $"failed to read info from CPUID: on processor (group = {group}, mask = {mask:X}h): ";

                        // try set affinity, if failed, either no such processor or a bug, either way skip.
                        if (!PInvoke.Kernel32.SetThreadGroupAffinity(
                            nativeThreadId, ref groupAffinity, out _))
                        {
                            // Read right after the failed call so the error code belongs to
                            // SetThreadGroupAffinity.
                            var error = PInvoke.Kernel32.GetLastError();
                            log?.Trace(lastLog + $"failed to set thread group affinity (probably due to no such processor), error = {error} ");
                            // Bits with no processor behind them are skipped, so gaps in the mask
                            // are allowed.
                            continue;
                        }

                        try
                        {
                            var info = CpuId.ReadProcessorInfo();
                            var cpu = new ProcessorAffinity
                            {
                                _group = group,
                                _mask = mask,
                                _brandName = info.Brand,
                                _familyId = info.FamilyId,
                                _modelId = info.ModelId,
                                _siliconStepping = info.Stepping,

                                SocketId = info.SocketId,
                                ThreadId = info.ThreadId
                            };

                            allCpus.Add((info.CoreId, info.CoreType, cpu));
                        }
                        catch (Exception ex) when (
                           ex is CpuNotSupportedException || ex is ArchitectureNotSupportedException)
                        {
                            // Returning leaves ret as built from earlier groups, or null, which
                            // becomes an empty list below.
                            log?.Error(lastLog + ex.Message);
                            // these two exceptions indicate current architecture can't be supported anyway, so simply return.
                            return;
                        }
                        catch (Exception ex)
                        {
                            log?.Error(lastLog + ex.Message);
                            // Other read errors skip only this processor; the rest are still
                            // enumerated.
                            continue;
                        }
                    }

                    // ret is rebuilt after each group from allCpus, which keeps growing across
                    // groups, so the pass after the last group holds every processor found.
                    int coreId = 0;
                    ret = allCpus
                        .GroupBy(i => i.Item1) // item1: core id
                        .SelectMany((group) =>
                        {
                            var list = group
                                .Select(i =>
                                {
                                    // Processors sharing a CPUID core id get one sequential index,
                                    // in order of first appearance. For example, core ids 0,0,4,4
                                    // give suffixes _0,_0,_1,_1 after the core type.
                                    i.Item3.CoreId = $"{i.Item2}_{coreId}"; // item2: core type, item3: processor affinity
                                    return (IProcessorAffinity)i.Item3;
                                }).ToList();
                            // This runs once per distinct core id, so coreId counts cores, not
                            // processors.
                            coreId++;
                            return list;
                        }).ToList();
                }
            });

            thread.Start();
            thread.Join();

            // The Trace loop runs on the calling thread after Join, when ret is complete.
            ret?.ForEach(i =>
            {
                if (i is ProcessorAffinity processorAffinity)
                {
                    log?.Trace($"CPU info from CPUID: brand = '{processorAffinity._brandName}', " +
                        $"family = {processorAffinity._familyId:X2}h, model = {processorAffinity._modelId:X2}h, " +
                        $"socket = {processorAffinity.SocketId}, core = {processorAffinity.CoreId}, thread = {processorAffinity.ThreadId}");
                }
            });
            // Callers always get a list, never null.
            return ret ?? new List<IProcessorAffinity>();
        }

        //
        // define single object for all processor affinities
        //
        private static List<IProcessorAffinity> _allProcessorAffinities = null;
        /// <summary>
        /// Guards the lazy creation of the shared list across threads.
        /// </summary>
        private static readonly object _staticSync = new();
    }
}
