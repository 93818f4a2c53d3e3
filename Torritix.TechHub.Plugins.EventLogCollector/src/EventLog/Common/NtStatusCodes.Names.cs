using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.EventLog.Common
{
    /// <summary>
    /// The names of the NTSTATUS codes that application crashes and boot applications report most.
    /// </summary>
    internal partial class NtStatusCodes
    {
        private static readonly Dictionary<uint, string> Names = new()
        {
            [0x00000000] = "STATUS_SUCCESS",
            [0x80000003] = "STATUS_BREAKPOINT",
            [0x80000004] = "STATUS_SINGLE_STEP",
            [0xC0000005] = "STATUS_ACCESS_VIOLATION",
            [0xC0000006] = "STATUS_IN_PAGE_ERROR",
            [0xC0000008] = "STATUS_INVALID_HANDLE",
            [0xC000000D] = "STATUS_INVALID_PARAMETER",
            [0xC0000017] = "STATUS_NO_MEMORY",
            [0xC000001D] = "STATUS_ILLEGAL_INSTRUCTION",
            [0xC0000025] = "STATUS_NONCONTINUABLE_EXCEPTION",
            [0xC0000026] = "STATUS_INVALID_DISPOSITION",
            [0xC000008C] = "STATUS_ARRAY_BOUNDS_EXCEEDED",
            [0xC000008E] = "STATUS_FLOAT_DIVIDE_BY_ZERO",
            [0xC0000094] = "STATUS_INTEGER_DIVIDE_BY_ZERO",
            [0xC0000095] = "STATUS_INTEGER_OVERFLOW",
            [0xC0000096] = "STATUS_PRIVILEGED_INSTRUCTION",
            [0xC00000FD] = "STATUS_STACK_OVERFLOW",
            [0xC0000135] = "STATUS_DLL_NOT_FOUND",
            [0xC0000139] = "STATUS_ENTRYPOINT_NOT_FOUND",
            [0xC0000142] = "STATUS_DLL_INIT_FAILED",
            [0xC0000194] = "STATUS_POSSIBLE_DEADLOCK",
            [0xC0000374] = "STATUS_HEAP_CORRUPTION",
            [0xC0000409] = "STATUS_STACK_BUFFER_OVERRUN",
            [0xC0000417] = "STATUS_INVALID_CRUNTIME_PARAMETER",
            [0xC0000420] = "STATUS_ASSERTION_FAILURE",
            [0xE0434352] = "CLR_EXCEPTION",
        };

        /// <summary>
        /// The name of an NTSTATUS code, or null for a code that the table does not name.
        /// </summary>
        public static string GetErrorString(uint code) => Names.TryGetValue(code, out var name) ? name : null;
    }
}
