/*
 * Sends a register set to a native diagnostics interface that is created once, at construction,
 * and copies the results back. Initialize keeps the native handle and sets IsInitialized only when
 * both creation and initialization succeed; otherwise every later ExecSmi call fails at the guard
 * in ExecuteDiags. ExecSmi turns EAX, EBX and ECX into four-byte arrays, and EDX into either four
 * bytes or the caller's transfer buffer. ExecuteDiags then copies these to unmanaged buffers under
 * a lock, runs the native call and copies the outputs back, which may have been resized.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
    using Torritix.TechHub.Sdk.Common.Unmanaged;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    public class A3CallerBiosIntf : BaseA3Caller
    {
        public BiosIntfApiInvoker _nativeInvoker;
        public bool IsInitialized { get; private set; }

        private readonly object _BiosIntfLock = new();

        private nint _DiagsIntf = IntPtr.Zero;

        public A3CallerBiosIntf(IDtpLog log)
            : base(log)
        {
            _nativeInvoker = new BiosIntfApiInvoker(log, false);
            Initialize();
        }

        /// <summary>
        /// If initialization reports failure, the created handle is deleted and _DiagsIntf stays
        /// zero. An exception is only logged, so the constructor does not throw from here.
        /// </summary>
        private void Initialize()
        {
            try
            {
                var diagsIntf = _nativeInvoker.CreateDiagsIntf();
                var status = _nativeInvoker.InitializeDiagsIntf(diagsIntf);
                if (status != BiosIntfStatus.Success)
                {
                    _nativeInvoker.DeleteDiagsIntf(diagsIntf);
                    _log.Error($"Failed to initialize DiagsIntf: {status}");
                    return;
                }

                _DiagsIntf = diagsIntf;
                IsInitialized = true;
            }
            catch (Exception ex)
            {
                _log.Error("Cannot create DiagsIntf: " + ex.Message);
            }
        }

        public override void ExecSmi(ref Regs regs)
        {
            // Zero-extends EDX output shorter than four bytes so BitConverter.ToUInt32 has enough
            // input. For example, a returned {0x01, 0x02} becomes {0x01, 0x02, 0x00, 0x00}, which
            // reads as 0x0201 on a little-endian machine.
            static byte[] PadTo4Bytes(byte[] reg)
            {
                if (reg.Length >= 4)
                {
                    return reg;
                }

                var newReg = new byte[4];
                Array.Copy(reg, newReg, reg.Length);
                reg = newReg;
                return reg;
            }

            uint eaxLen = sizeof(uint);
            byte[] eaxVal = BitConverter.GetBytes(regs.D.Eax);
            uint ebxLen = sizeof(uint);
            byte[] ebxVal = BitConverter.GetBytes(regs.D.Ebx);
            uint ecxLen = sizeof(uint);
            byte[] ecxVal = BitConverter.GetBytes(regs.D.Ecx);
            uint edxLen;
            byte[] edxVal;
            if (regs.UseTransferBuffer)
            {
                // With a transfer buffer, the whole buffer travels in the EDX slot at its declared
                // size, for example 64 bytes instead of four.
                edxLen = regs.TransferBufferSize;
                edxVal = regs.TransferBuffer;
            }
            else
            {
                edxLen = sizeof(uint);
                edxVal = BitConverter.GetBytes(regs.D.Edx);
            }

            var status = ExecuteDiags(eaxLen, ref eaxVal, ebxLen, ref ebxVal, ecxLen, ref ecxVal, edxLen, ref edxVal);
            if (status != BiosIntfStatus.Success)
            {
                // On failure only AX is set, to the 0xFFFF error marker; the other registers and
                // the transfer buffer keep their input values.
                regs.W.Ax = 0xFFFF;
                _log.Error($"{nameof(ExecSmi)}: {nameof(ExecuteDiags)} returned error, status = {status}");
                return;
            }

            regs.D.Eax = BitConverter.ToUInt32(eaxVal);
            regs.D.Ebx = BitConverter.ToUInt32(ebxVal);
            regs.D.Ecx = BitConverter.ToUInt32(ecxVal);
            // With a transfer buffer, EDX receives the first four bytes of the returned buffer,
            // and the whole buffer is also handed back.
            regs.D.Edx = BitConverter.ToUInt32(PadTo4Bytes(edxVal));
            if (regs.UseTransferBuffer)
            {
                regs.TransferBuffer = edxVal;
            }
        }

        private BiosIntfStatus ExecuteDiags(uint eaxLen, ref byte[] eaxValue, uint ebxLen, ref byte[] ebxValue, uint ecxLen, ref byte[] ecxValue, uint edxLen, ref byte[] edxValue)
        {
            if (_DiagsIntf == IntPtr.Zero || !IsInitialized)
            {
                return BiosIntfStatus.Unsuccessful;
            }

            try
            {
                // The lock serializes native calls on the shared handle. The using declarations
                // free the four unmanaged buffers when the block exits, including on early return
                // or exception.
                lock (_BiosIntfLock)
                {
                    using var eaxBuffer = new HGlobalBuffer((int)eaxLen);
                    using var ebxBuffer = new HGlobalBuffer((int)ebxLen);
                    using var ecxBuffer = new HGlobalBuffer((int)ecxLen);
                    using var edxBuffer = new HGlobalBuffer((int)edxLen);
                    System.Runtime.InteropServices.Marshal.Copy(eaxValue, 0, eaxBuffer, (int)eaxLen);
                    System.Runtime.InteropServices.Marshal.Copy(ebxValue, 0, ebxBuffer, (int)ebxLen);
                    System.Runtime.InteropServices.Marshal.Copy(ecxValue, 0, ecxBuffer, (int)ecxLen);
                    System.Runtime.InteropServices.Marshal.Copy(edxValue, 0, edxBuffer, (int)edxLen);

                    // The native call may rewrite each length through its ref argument to report
                    // how many bytes it actually returned.
                    var status = _nativeInvoker.ExecuteDiags(_DiagsIntf, eaxBuffer, ref eaxLen, ebxBuffer, ref ebxLen, ecxBuffer, ref ecxLen, edxBuffer, ref edxLen);
                    if (status != BiosIntfStatus.Success)
                    {
                        return status;
                    }

                    // An array is reallocated only when the reported length differs, so each copy
                    // below fits exactly. For example, a 64-byte EDX buffer reported back as 16
                    // bytes becomes a new 16-byte array, and the caller receives that shorter
                    // array.
                    if ((int)eaxLen != (eaxValue?.Length ?? 0))
                    {
                        eaxValue = new byte[(int)eaxLen];
                    }

                    if ((int)ebxLen != (ebxValue?.Length ?? 0))
                    {
                        ebxValue = new byte[(int)ebxLen];
                    }

                    if ((int)ecxLen != (ecxValue?.Length ?? 0))
                    {
                        ecxValue = new byte[(int)ecxLen];
                    }

                    if ((int)edxLen != (edxValue?.Length ?? 0))
                    {
                        edxValue = new byte[(int)edxLen];
                    }

                    System.Runtime.InteropServices.Marshal.Copy(eaxBuffer, eaxValue, 0, (int)eaxLen);
                    System.Runtime.InteropServices.Marshal.Copy(ebxBuffer, ebxValue, 0, (int)ebxLen);
                    System.Runtime.InteropServices.Marshal.Copy(ecxBuffer, ecxValue, 0, (int)ecxLen);
                    System.Runtime.InteropServices.Marshal.Copy(edxBuffer, edxValue, 0, (int)edxLen);

                    return BiosIntfStatus.Success;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into Unsuccessful, which ExecSmi reports as AX
                // 0xFFFF.
                _log.Error("Execute ExecuteDiags Failed: " + ex.Message);
            }

            return BiosIntfStatus.Unsuccessful;
        }
    }
}
