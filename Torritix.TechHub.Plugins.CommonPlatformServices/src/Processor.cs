/*
 * Reports the logical processor count and, on Intel machines, a hybrid core type for each logical
 * processor. GetCoreTypes checks the manufacturer over WMI and takes the count from GetSystemInfo.
 * It then pins the current thread to each processor in turn and reads CPUID there. Results go into
 * the shared _coreTypes list, which each run clears and returns as a copy, and the thread's
 * starting affinity is restored in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public class Processor : IProcessor
    {
        private readonly IDtpLog _log;
        /// <summary>
        /// Filled by GetCoreTypes, which clears it before each run.
        /// </summary>
        private readonly List<CoreType> _coreTypes;

        public Processor(IDtpLog log)
        {
            _log = log;

            _coreTypes = new List<CoreType>();
        }

        /// <summary>
        /// Any failure, including one from the native call, is rethrown as a DtpException whose
        /// message embeds the full original exception text.
        /// </summary>
        public int GetNumberOfProcessors()
        {
            int numOfProc;

            try
            {
                NativeMethods.GetSystemInfo(out NativeMethods.SystemInfo systemInfo);
                numOfProc = (int)systemInfo.NumberOfProcessors;
            }
            catch (Exception e)
            {
                throw new DtpException($"Failed to get number of processors: {e}");
            }

            return numOfProc;
        }

        public List<CoreType> GetCoreTypes()
        {
            IntPtr originalMask = IntPtr.Zero;

            // Pins the thread with a single-bit mask (processorId 3 gives 1UL << 3 = 0x8) and
            // appends one CoreType. Errors are logged and swallowed, so a failed processor adds no
            // entry and later entries no longer line up with processor ids.
            void RunCpuIdOnProcessor(int processorId)
            {
                try
                {
                    // Checked inside the try, so without X86Base support each processor only logs
                    // an error and adds nothing, and GetCoreTypes then returns an empty list.
                    if (!System.Runtime.Intrinsics.X86.X86Base.IsSupported)
                    {
                        throw new DtpException("X86 CPUID instruction not supported");
                    }

                    // Set current thread affinity to target core __->__ This will cause the OS to run this thread on that core
                    IntPtr previousMask = NativeMethods.SetThreadAffinityMask(NativeMethods.GetCurrentThread(), (UIntPtr)(1UL << processorId));
                    // The API returns the previous mask, or zero on failure; a zero result skips
                    // this processor without adding an entry.
                    if (previousMask == IntPtr.Zero)
                    {
                        _log?.Error($"Failed to set thread affinity mask for ProcessorId = {processorId}");
                        return;
                    }

                    // Only the first successful call returns the thread's starting mask; later
                    // calls return the single-bit mask set for the previous processor.
                    if (originalMask == IntPtr.Zero)
                    {
                        originalMask = previousMask;
                    }

                    // CPUID leaf 0x1A reports the core type in EAX bits 31..24. For example, EAX
                    // 0x40000001 shifted right by 24 and masked with 0xFF gives 0x40, recorded as
                    // PCore; 0x20 is recorded as ECore and anything else as Unknown.
                    int hybridInformation = (System.Runtime.Intrinsics.X86.X86Base.CpuId(0x1A, 0).Item1 >> 24) & 0xFF;
                    if (hybridInformation == 0x20)
                    {
                        _log?.Debug($"ProcessorId = {processorId} core type is ECore");
                        _coreTypes.Add(CoreType.ECore);
                    }
                    else if (hybridInformation == 0x40)
                    {
                        _log?.Debug($"ProcessorId = {processorId} core type is PCore");
                        _coreTypes.Add(CoreType.PCore);
                    }
                    else
                    {
                        _log?.Debug($"ProcessorId = {processorId} core type is Unknown");
                        _coreTypes.Add(CoreType.Unknown);
                    }
                }
                catch (Exception e)
                {
                    _log?.Error($"Failed to get core type for ProcessorId = {processorId}").Debug(e);
                }
            }

            // Checked outside the try, so its exception is not rewrapped, and a non-Intel result
            // leaves the thread's affinity and the previous _coreTypes untouched.
            if (!IsIntelProcessor())
            {
                throw new DtpException("Processor must be Intel based to get core types");
            }

            try
            {
                int numOfProc = GetNumberOfProcessors();

                if (numOfProc < 1)
                {
                    throw new DtpException($"Unable to get number of processors. Number of processors = {numOfProc}");
                }

                // The thread's original affinity is restored afterwards.
                _coreTypes.Clear();
                for (int processorId = 0; processorId < numOfProc; processorId++)
                {
                    RunCpuIdOnProcessor(processorId);
                }
            }
            catch (Exception e)
            {
                throw new DtpException("Failed to get core types: " + e.Message);
            }
            finally
            {
                // Skipped when no affinity call succeeded. The unchecked context keeps the
                // long-to-ulong cast of a mask whose top bit is set from throwing when overflow
                // checking is on.
                if (originalMask != IntPtr.Zero)
                {
                    NativeMethods.SetThreadAffinityMask(NativeMethods.GetCurrentThread(), unchecked((UIntPtr)(ulong)originalMask.ToInt64()));
                }
            }

            return _coreTypes.ToList();
        }

        /// <summary>
        /// True when any Win32_Processor instance has a Manufacturer containing "Intel"
        /// (case-sensitive). A null Manufacturer counts as no match, and any exception is logged
        /// and yields false.
        /// </summary>
        private bool IsIntelProcessor()
        {
            try
            {
                const string BUILTIN_PROCESSOR = "Win32_Processor";
                const string MANUFACTURER_PROP = "Manufacturer";

                var processor = new SmarterWmiHelper2(BUILTIN_PROCESSOR);

                using var cpuEnumerable = processor.Get();
                return cpuEnumerable.Any(obj =>
                {
                    object manufacturer = obj[MANUFACTURER_PROP];
                    return manufacturer?.ToString().Contains("Intel") ?? false;
                });
            }
            catch (Exception e)
            {
                _log.Debug("Error checking CPU manufacturer: " + e.Message);
                return false;
            }
        }
    }

    internal class NativeMethods
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetSystemInfo", SetLastError = true)]
        [System.Runtime.InteropServices.DefaultDllImportSearchPaths(System.Runtime.InteropServices.DllImportSearchPath.System32)]
        public static extern void GetSystemInfo(out SystemInfo systemInfo);

        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetCurrentThread", SetLastError = true)]
        [System.Runtime.InteropServices.DefaultDllImportSearchPaths(System.Runtime.InteropServices.DllImportSearchPath.System32)]
        public static extern IntPtr GetCurrentThread();

        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "SetThreadAffinityMask", SetLastError = true)]
        [System.Runtime.InteropServices.DefaultDllImportSearchPaths(System.Runtime.InteropServices.DllImportSearchPath.System32)]
        public static extern IntPtr SetThreadAffinityMask(IntPtr thread, UIntPtr threadAffinityMask);

        /// <summary>
        /// Mirrors the Win32 SYSTEM_INFO layout field by field with default sequential layout, so
        /// every field keeps its offset even though only NumberOfProcessors is read.
        /// </summary>
        public struct SystemInfo
        {
            public ushort ProcessorArchitecture;
            public ushort Reserved;
            public uint PageSize;
            public IntPtr MinimumApplicationAddress;
            public IntPtr MaximumApplicationAddress;
            public IntPtr ActiveProcessorMask;
            public uint NumberOfProcessors;
            public uint ProcessorType;
            public uint AllocationGranularity;
            public ushort ProcessorLevel;
            public ushort ProcessorRevision;
        }
    }
}
