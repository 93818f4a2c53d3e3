/*
 * Carries the four 32-bit register values of an SMI call, whether a transfer buffer was used, and
 * its timing, as event arguments. Both constructors are protected, so only derived classes create
 * instances. The private init setters fix the values at construction.
 */
using Torritix.TechHub.Sdk.Common;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public class SmiEventArgs : EventArgs
    {
        public uint Eax { get; private init; }
        public uint Ebx { get; private init; }
        public uint Ecx { get; private init; }
        public uint Edx { get; private init; }

        public bool UseTransferBuffer { get; private init; }

        public TimeSpan Duration { get; private init; }
        public DateTimeOffset StartTime { get; private init; }
        public DateTimeOffset EndTime { get; private init; }

        /// <summary>
        /// Copies Eax to Edx from regs.D and UseTransferBuffer from regs, then chains to the
        /// explicit constructor. The duration and times are stored as given, with no check that
        /// they agree.
        /// </summary>
        protected SmiEventArgs(Regs regs, TimeSpan duration, DateTimeOffset startTime, DateTimeOffset endTime) : this(regs.D.Eax, regs.D.Ebx, regs.D.Ecx, regs.D.Edx, regs.UseTransferBuffer, duration, startTime, endTime) { }

        protected SmiEventArgs(uint eax, uint ebx, uint ecx, uint edx, bool useTransferBuffer, TimeSpan duration, DateTimeOffset startTime, DateTimeOffset endTime)
        {
            Eax = eax;
            Ebx = ebx;
            Ecx = ecx;
            Edx = edx;
            UseTransferBuffer = useTransferBuffer;
            Duration = duration;
            StartTime = startTime;
            EndTime = endTime;
        }
    }
}
