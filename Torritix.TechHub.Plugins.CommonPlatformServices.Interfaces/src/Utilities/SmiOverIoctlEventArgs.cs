/*
 * Carries the result of an SMI call made over IOCTL, passing the EAX–EDX registers, the
 * transfer-buffer flag and the timing to SmiEventArgs.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /*
    * Information provided by the handler of this event.
    */
    public class SmiOverIoctlEventArgs : SmiEventArgs
    {
        public SmiOverIoctlEventArgs(Regs regs, TimeSpan duration, DateTimeOffset startTime, DateTimeOffset endTime)
            : base(regs.D.Eax, regs.D.Ebx, regs.D.Ecx, regs.D.Edx, regs.UseTransferBuffer, duration, startTime, endTime)
        {
        }
    }
}
