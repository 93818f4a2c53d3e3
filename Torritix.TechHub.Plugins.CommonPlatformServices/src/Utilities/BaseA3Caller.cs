/*
 * Shared front end for the callers: its helpers build a register set for a subcommand, call the
 * derived ExecSmi, and return AX, AX and BX, or the transfer buffer. Buffered calls prefill the
 * buffer with one of two patterns. The pattern is chosen by a spec version that is queried through
 * ExecSmi and cached once read. Derived callers report each call through SignalSmiOccurred.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    using System;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
    using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;

    public abstract class BaseA3Caller : DebugExProperty, IA3Caller
    {
        protected const string BufferInitText = "DELLCODE";
        protected const string DiagBufferInitText = "DELLDIAG";
        protected readonly IDtpLog _log;

        /// <summary>
        /// uint.MaxValue means no version has been read successfully yet.
        /// </summary>
        private uint _specVersion = uint.MaxValue;

        protected BaseA3Caller(IDtpLog log)
            : base(log)
        {
            _log = log;
        }

        public event EventHandler<SmiEventArgs> SmiOccurred;

        public abstract void ExecSmi(ref Regs regs);

        public void SendA3Cmd(byte subCmd, byte bl, byte bh)
        {
            var regs = new Regs();
            // AL selects the general data interface, AH the subcommand, and BL and BH carry its
            // arguments.
            regs.H.Al = (byte)CommonPlatformBios.GeneralDataInterface; // Data
            regs.H.Ah = subCmd; // Sub Command
            regs.H.Bl = bl; // BL
            regs.H.Bh = bh; // BH

            ExecSmi(ref regs);
        }

        public (ushort Ax, ushort Bx) SendA3CmdRetAxBxVal(byte subCmd, byte bl, byte bh)
        {
            var regs = new Regs();
            regs.H.Al = (byte)CommonPlatformBios.GeneralDataInterface; // Data
            regs.H.Ah = subCmd; // Sub Command
            regs.H.Bl = bl; // BL
            regs.H.Bh = bh; // BH

            ExecSmi(ref regs);
            return (regs.W.Ax, regs.W.Bx);
        }

        public ushort SendA3CmdRetVal(byte subCmd, byte bl, byte bh)
        {
            var regs = new Regs();
            regs.H.Al = (byte)CommonPlatformBios.GeneralDataInterface; // Data
            regs.H.Ah = subCmd; // Sub Command
            regs.H.Bl = bl; // BL
            regs.H.Bh = bh; // BH

            ExecSmi(ref regs);
            return regs.W.Ax;
        }

        /// <summary>
        /// The buffer size must be a multiple of the pattern length: 64 works, while 60 makes
        /// FillValidBuffer throw. The returned array is whatever r.TransferBuffer holds after the
        /// call, which a derived ExecSmi may have replaced.
        /// </summary>
        public byte[] SendA3WithRetBuff(ref Regs r, uint buffSize, bool diagBuffer)
        {
            byte[] buff = new byte[buffSize];
            FillValidBuffer(ref buff, diagBuffer ? DiagBufferInitText : BufferInitText);

            r.UseTransferBuffer = true;
            r.TransferBufferSize = buffSize;
            r.TransferBuffer = buff;

            ExecSmi(ref r);
            return r.TransferBuffer;
        }

        public byte[] SendA3WithRetBuff(ref Regs r, uint buffSize)
        {
            return SendA3WithRetBuff(ref r, buffSize, IsDiagInitTextSupported());
        }

        protected void SignalSmiOccurred(SmiEventArgs e)
        {
            SmiOccurred.SafeInvokeAsync(this, e);
        }

        protected void FillValidBuffer(ref byte[] buffer, string bufferText = BufferInitText)
        {
            // This check ensures the inner loop writes only whole copies of the pattern without
            // running past the end. A zero-length buffer passes and is left untouched.
            if (buffer.Length % bufferText.Length != 0)
            {
                throw new ArgumentException($"{nameof(FillValidBuffer)}: argument {nameof(buffer)} size was not a multiple of {bufferText.Length}");
            }

            for (int i = 0; i < buffer.Length;)
            {
                foreach (char c in bufferText)
                {
                    buffer[i++] = (byte)c;
                }
            }
        }

        private bool IsDiagInitTextSupported()
        {
            // The query runs only while no version is cached. If the reply lacks either expected
            // value, nothing is stored, so the next call queries again and this call compares
            // uint.MaxValue against the limit.
            if (_specVersion == uint.MaxValue)
            {
                Regs regs = new Regs() { };
                regs.D.Eax = 0xFEA3;
                regs.D.Ebx = 0x141;
                ExecSmi(ref regs);
                if (regs.D.Edx == 0x44454C4C && regs.D.Eax == 0x44494147)
                {
                    _specVersion = regs.D.Ecx;
                    _log.Trace($"{nameof(IsDiagInitTextSupported)} - update spec version: \"0x{_specVersion:X}\"");
                }
            }

            // A reported version at or below 2.3.0 selects the diagnostics pattern; a higher one
            // selects the default pattern.
            return _specVersion <= (uint)CommonPlatformApiSpecVersion.SpecVersion_2_3_0;
        }

        public bool IsCommandSuccess(ushort ax)
        {
            return ax == (ushort)CommonPlatformErrorCode.Success;
        }
    }
}
