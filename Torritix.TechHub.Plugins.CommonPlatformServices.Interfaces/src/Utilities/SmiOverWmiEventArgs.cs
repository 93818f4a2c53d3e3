/*
 * Carries the result of an SMI call made over WMI, passing the Regs registers, the transfer-buffer
 * flag and the timing to SmiEventArgs.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public class SmiOverWmiEventArgs : SmiEventArgs
    {
        public SmiOverWmiEventArgs(Regs regs, TimeSpan duration, DateTimeOffset startTime, DateTimeOffset endTime)
            : base(regs.D.Eax, regs.D.Ebx, regs.D.Ecx, regs.D.Edx, regs.UseTransferBuffer, duration, startTime, endTime)
        {
        }
    }
}
