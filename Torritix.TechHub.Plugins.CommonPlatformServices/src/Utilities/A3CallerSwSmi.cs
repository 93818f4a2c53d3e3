/*
 * Issues a software SMI through a native driver call, times it, and raises SmiOccurred with a
 * register snapshot and the start and end times. ExecSmi clones the caller's registers, runs the
 * local ExecuteSmi on that clone, then assigns the clone back to the caller. Native calls are
 * serialized by a lock. A failed call sets AX to 0xFFFF, and for battery-related subcommands it
 * also throws.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    using System.Runtime.InteropServices;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
    using Torritix.TechHub.Sdk.Common;
    using Torritix.TechHub.Sdk.Common.Utilities;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    public class A3CallerSwSmi : BaseA3Caller
    {
        private readonly DbUtilApiInvoker _nativeInvoker;
        private readonly object _smiLock = new ();

        public A3CallerSwSmi(IDtpLog log)
            : base(log)
        {
            _nativeInvoker = new DbUtilApiInvoker(log, false);
        }

        public override void ExecSmi(ref Regs regs)
        {
            // AH selects the subcommand; these four battery-related values are the only ones for
            // which a native failure throws instead of just setting AX.
            bool isBatteryCommand = regs.H.Ah == (byte)BatterySubCommands.BatteryCommand || regs.H.Ah == (byte)BatterySubCommands.SuperCapacitorCommand || regs.H.Ah == (byte)BatterySubCommands.ThirdPartyBatteryCommand || regs.H.Ah == (byte)BatterySubCommands.ExpandedCommand;
            var measure = new Performance();
            var regsIn = (Regs)regs.Clone();
            var strTime = DateTimeOffset.UtcNow;
            measure.MeasureExecution(() => ExecuteSmi(regsIn));

            var endTime = DateTimeOffset.UtcNow;
            var regsOut = (Regs)regs.Clone();
            regs = regsIn;
            SignalSmiOccurred(new SmiOverIoctlEventArgs(regsOut, measure.ExecutionTimeSpan, strTime, endTime));

            int ExecuteSmi(Regs regs)
            {
                var status = DBUL_STATUS.OS_TORRITIX_NO_ERROR;
                var msg = new DBU2_SMI();
                msg.CpuRegs.RAX = regs.D.Eax;
                msg.CpuRegs.RBX = regs.D.Ebx;
                if (regs.UseTransferBuffer)
                {
                    // A nonzero ECX is kept; otherwise the transfer buffer size is sent. For
                    // example, ECX 0 with a 256-byte buffer sends 256.
                    msg.CpuRegs.RCX = regs.D.Ecx != 0 ? regs.D.Ecx : regs.TransferBufferSize;
                    msg.IoSize = regs.TransferBufferSize;

                    // Pinning keeps the managed buffer at a fixed address while native code reads
                    // and writes it. The handle is freed in finally even if the call throws.
                    var bHandle = GCHandle.Alloc(regs.TransferBuffer, GCHandleType.Pinned);
                    try
                    {
                        var barg = bHandle.AddrOfPinnedObject();
                        lock (_smiLock)
                        {
                            _nativeInvoker.ReadSwSmi(ref msg, barg, ref status);
                        }
                    }
                    finally
                    {
                        bHandle.Free();
                    }
                }
                else
                {
                    lock (_smiLock)
                    {
                        _nativeInvoker.ReadSwSmi(ref msg, IntPtr.Zero, ref status);
                    }
                }

                if (status != DBUL_STATUS.OS_TORRITIX_NO_ERROR)
                {
                    regs.W.Ax = 0xFFFF;
                    _log.Error($"{nameof(ExecSmi)}: {nameof(_nativeInvoker.ReadSwSmi)} returned error, status = {status}");
                    if (isBatteryCommand)
                    {
                        throw new RetrievalMethodNullResultException();
                    }
                }
                else
                {
                    // Each 64-bit result is truncated to its low 32 bits.
                    regs.D.Eax = (uint)msg.CpuRegs.RAX;
                    regs.D.Ebx = (uint)msg.CpuRegs.RBX;
                    regs.D.Ecx = (uint)msg.CpuRegs.RCX;
                    regs.D.Edx = (uint)msg.CpuRegs.RDX;
                }

                // The result is constant and carries no status; errors travel through AX or the
                // exception.
                return 0;
            }
        }
    }
}
