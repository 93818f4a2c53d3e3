/*
 * Issues the register-based command through the Execute method of a WMI diagnostics class rather
 * than a native call. ExecSmi takes the first instance of the class, fills the method's EAX to EDX
 * length and value parameters from the registers, and invokes the method while timing it. It then
 * reads each register back from the returned byte arrays. Lookup and invocation each run under the
 * lock in separate sections, so parameter setup is not serialized. SmiOccurred receives the input
 * registers and the timing.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    using System.Linq;
    using System.Management;
    using Torritix.TechHub.Sdk.Common;
    using Torritix.TechHub.Sdk.Common.Utilities;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;
    using Torritix.TechHub.Sdk.Exceptions;

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    public class A3CallerWmi : BaseA3Caller
    {
        internal const string DiagnosticsNamespace = "root\\dcim\\sysman\\diagnostics";
        internal const string LegacyDiagsClassPath = "LegacyDiags";
        private const string ExecuteMethodName = "Execute";

        private readonly object _wmiLock = new ();

        public A3CallerWmi(IDtpLog log)
            : base(log)
        {
        }

        public override void ExecSmi(ref Regs regs)
        {
            DisposableEnumerable<ManagementObject> managementObjs;
            ManagementObject diagsInst;
            lock (_wmiLock)
            {
                try
                {
                    // A ManagementException here is rethrown as a DtpException naming the class.
                    managementObjs = new SmarterWmiHelper(DiagnosticsNamespace, LegacyDiagsClassPath).Get();
                    diagsInst = managementObjs.First();
                }
                catch (ManagementException ex)
                {
                    throw new DtpException("LegacyDiags WMI class not found.", ex);
                }
            }

            // Disposes the chosen instance and the query results when the method exits. The method
            // parameters, declared later, are disposed before this.
            using var cleaner = new Disposable(() =>
            {
                diagsInst.Dispose();
                managementObjs.Dispose();
            });

            using var methodMbo = diagsInst.GetMethodParameters(ExecuteMethodName);

            // EaxVal param
            methodMbo["EaxLen"] = sizeof(uint);
            methodMbo["EaxVal"] = BitConverter.GetBytes(regs.D.Eax);

            // EbxVal param
            methodMbo["EbxLen"] = sizeof(uint);
            methodMbo["EbxVal"] = BitConverter.GetBytes(regs.D.Ebx);

            // EcxVal param
            methodMbo["EcxLen"] = sizeof(uint);
            methodMbo["EcxVal"] = BitConverter.GetBytes(regs.D.Ecx);

            // Edx param
            if (regs.UseTransferBuffer)
            {
                // With a transfer buffer, EDX carries the whole buffer and its size rather than
                // four bytes.
                methodMbo["EdxLen"] = regs.TransferBufferSize;
                methodMbo["EdxVal"] = regs.TransferBuffer;
            }
            else
            {
                methodMbo["EdxLen"] = sizeof(uint);
                methodMbo["EdxVal"] = BitConverter.GetBytes(regs.D.Edx);
            }

            var measure = new Performance();
            DateTimeOffset strTime;
            ManagementBaseObject ret;
            DateTimeOffset endTime;
            lock (_wmiLock)
            {
                try
                {
                    strTime = DateTimeOffset.UtcNow;
                    ret = measure.MeasureExecution(() => diagsInst.InvokeMethod(ExecuteMethodName, methodMbo, null));
                    endTime = DateTimeOffset.UtcNow;
                }
                catch (ManagementException)
                {
                    // A ManagementException from the invocation surfaces as an ArgumentException.
                    throw new ArgumentException($"ExecSmi: WMI error, parameters invalid");
                }
            }

            using (ret)
            {
                // The snapshot is taken before the outputs overwrite regs, so the event reports
                // the input values.
                var regsIn = (Regs)regs.Clone();
                regs.D.Eax = BitConverter.ToUInt32((byte[])ret["EaxVal"], 0);
                regs.D.Ebx = BitConverter.ToUInt32((byte[])ret["EbxVal"], 0);
                regs.D.Ecx = BitConverter.ToUInt32((byte[])ret["EcxVal"], 0);
                // Each register is read from the first four bytes of its array. With a transfer
                // buffer, EDX gets the buffer's first four bytes, and the next step replaces the
                // buffer with the returned array.
                regs.D.Edx = BitConverter.ToUInt32((byte[])ret["EdxVal"], 0);
                if (regs.UseTransferBuffer)
                {
                    regs.TransferBuffer = (byte[])ret["EdxVal"];
                }

                SignalSmiOccurred(new SmiOverWmiEventArgs(regsIn, measure.ExecutionTimeSpan, strTime, endTime));
            }
        }
    }
}
