using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    ///     Takes the information retrieved from the A3 call and formats it to the users desired format.
    /// </summary>
    public class A3CallerBiosLog : IBiosLog
    {
        /// <summary>
        /// Reads, clears and writes firmware event logs and progress codes through A3 function 0x5F
        /// and 0x53 requests.
        /// </summary>
        private readonly IA3Caller _caller;
        private readonly IDtpLog? _log;

        /// <summary>
        ///     Each bios log will be initialized with an A3 caller.
        /// </summary>
        public A3CallerBiosLog(IA3Caller caller, IDtpLog? log)
        {
            _log = log;
            _caller = caller;
        }

        /// <summary>
        ///     Method to enumerate the bios log instances by type.
        /// </summary>
        /// <param name="type">
        ///     Type of bios log (0, 1 ,2). 0 is a standard list while 1, and 2 are sub lists.
        /// </param>
        /// <returns>
        ///     List of bios log instances.
        /// </returns>
        public List<IBiosLogInstance> EnumerateBiosLogByType(BiosLogType type)
        {
            try
            {
                // Loop through each index (0 - 253) of the bios log information.
                var information = new List<IBiosLogInstance>();
                // Indexes 0..253 are queried. Reading stops at the first entry flagged as end of
                // log, and that entry is not added.
                foreach (byte index in Enumerable.Range(0, 254))
                {
                    var buffer = new Regs();
                    buffer.H.Al = 0xA3;
                    buffer.H.Ah = 0x5F;
                    buffer.H.Bl = index;
                    buffer.H.Bh = (byte)type;
                    buffer.D.Ecx = 16;

                    // Each entry is a 16-byte buffer. The status in AX is passed to the instance,
                    // which decides whether the entry ends the log.
                    byte[] rawBuffer = _caller.SendA3WithRetBuff(ref buffer, 16, diagBuffer: true);

                    var wmiBiosLogInstance = new WmiBiosLogInstance(buffer.W.Ax, index, type, rawBuffer);
                    _log?.Trace($"Ax: {buffer.W.Ax}, status: {wmiBiosLogInstance.Status}, {nameof(wmiBiosLogInstance.EndOfLog)}: {wmiBiosLogInstance.EndOfLog()}, buffer: {string.Join("", wmiBiosLogInstance.RawBuffer.Select(b => string.Format("{0:x2}", b)))}");

                    // Check if this is the last index before adding it to the array.
                    if (wmiBiosLogInstance.EndOfLog())
                    {
                        break;
                    }

                    information.Add(wmiBiosLogInstance);
                }

                return information;
            }
            catch (Exception ex)
            {
                // Any failure discards the entries already read and returns an empty list, so
                // callers cannot tell a failure from an empty log.
                _log?.Error("Failure during EnumerateBiosLogByType.")
                    .Debug(ex);
                return new List<IBiosLogInstance>();
            }
        }

        /// <summary>
        ///     Method to clear the Bios logs on the system
        /// </summary>
        /// <returns>
        ///     Bool value of true upon success, else false
        /// </returns>
        public bool ClearBiosLog()
        {
            // Function 0x53 with BL=254 clears the log. The request is resent once a second until
            // it succeeds, giving up after 11 retries (about 11 seconds).
            try
            {
                // Send A3 and assign AX register with result
                ushort ax = _caller.SendA3CmdRetVal(
                       0x53,
                       254,
                       0);

                int timeoutCounter = 0;
                // Retry until Success
                while (!_caller.IsCommandSuccess(ax))
                {
                    // Log not cleared. Send A3 again and check AX register
                    ax = _caller.SendA3CmdRetVal(
                       0x53,
                       254,
                       0);

                    timeoutCounter++;
                    Thread.Sleep(1000);

                    // The timeout throws inside the try, so the caller just gets false; the cause
                    // is only logged.
                    if (timeoutCounter > 10)
                    {
                        throw new DtpException($"Bios Log clear unsuccessful (AX is 0x{ax:X})");
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _log?.Error("Failure during ClearBiosLog.")
                    .Debug(ex);
                return false;
            }
        }

        /// <summary>
        ///     Method to get the progress codes logged by the Bios
        /// </summary>
        /// <param name="current">
        ///     Bool value of True for Current, False for Previous
        /// </param>
        /// <param name="pwrEvent">
        ///     Bool value of True for Power Events, False for Others
        /// </param>
        /// <returns>
        ///     List<UShort> of Progress codes
        /// </returns>
        public List<UInt16> GetProgressCode(bool current = false, bool pwrEvent = false)
        {
            try
            {
                var progressCodes = new List<UInt16>();

                // Go through all valid indexes (0 - 254)
                for (byte currentIndex = 0; currentIndex < 255; currentIndex++)
                {
                    var buffer = new Regs();
                    buffer.H.Al = 0xA3;
                    buffer.H.Ah = 0x53;
                    buffer.H.Bl = (byte)(current ? 0x02 : 0x01);
                    buffer.H.Bh = currentIndex;
                    buffer.D.Ecx = 16;

                    _caller.SendA3WithRetBuff(ref buffer, 16);

                    if (!_caller.IsCommandSuccess(buffer.W.Ax))
                    {
                        break;
                    }

                    // AX = 0 and requesting Power events
                    if (buffer.W.Ax == 0 && pwrEvent)
                    {
                        progressCodes.Add(buffer.H.Cl);
                    }
                    else
                    { // AX != 0 or requesting Others
                        progressCodes.Add(buffer.W.Bx);
                    }
                }

                return progressCodes;
            }
            catch (Exception ex)
            {
                _log?.Error("Failure during GetProgressCode.")
                    .Debug(ex);
                return new List<UInt16>();
            }
        }

        /// <summary>
        ///     Method to set a value as a Progress Code in Bios Log
        /// </summary>
        /// <param name="index">
        ///     Index to Progress code
        /// </param>
        /// <param name="setCode">
        ///     Information to set to Bios Log
        /// </param>
        /// <returns>
        ///     True if AX is 0 after the call, else false
        /// </returns>
        public bool SetProgressCode(int index, UInt16 setCode)
        {
            // BL=0 selects writing. The index is truncated to one byte, so only 0..255 is
            // addressable.
            try
            {
                var buffer = new Regs();
                buffer.H.Al = 0xA3;
                buffer.H.Ah = 0x53;
                buffer.H.Bl = 0x00;
                buffer.H.Bh = (byte)index;
                buffer.D.Ecx = 16;
                // CX is the low word of ECX, so the code is set after ECX or it would be lost.
                buffer.W.Cx = setCode;

                _caller.SendA3WithRetBuff(ref buffer, 16);

                if (!_caller.IsCommandSuccess(buffer.W.Ax))
                {
                    throw new DtpException($"Invalid index for progress code or function is not supported (AX is 0x{buffer.W.Ax:X})");
                }

                // A success status other than 0 returns false without throwing.
                return buffer.W.Ax == 0;
            }
            catch (Exception ex) when (ex is not DtpException)
            {
                _log?.Error("Failure during SetProgressCode.")
                    .Debug(ex);
                return false;
            }
        }
    }
}
