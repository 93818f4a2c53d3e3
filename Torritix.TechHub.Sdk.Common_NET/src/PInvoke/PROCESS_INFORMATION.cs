/*
 * Receives the process and thread handles and ids from CreateProcessAsUser's out parameter; field
 * order fixes the marshaled layout.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PInvoke
{
    public struct PROCESS_INFORMATION
    {
        public IntPtr Process;
        public IntPtr Thread;
        public uint ProcessId;
        public uint ThreadId;
    }
}
