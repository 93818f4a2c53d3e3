using System;
using System.Runtime.Versioning;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;


namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// SPD Retriever Class
    /// This class implements the basic interface to the SPD retriever interface
    /// Windows Must-Have API
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class WmiSpd : ISpd
    {

        /// <summary>
        /// SPD request type identifiers to issue to WMI A3 function
        /// </summary>
        private enum SpdRequest
        {
            /// <summary>
            /// The enum order sets the numbers written to BL: ReadSpd is 0, SpdSize is 2 and so on.
            /// Reordering these members changes the request sent.
            /// </summary>
            ReadSpd,
            WriteSpd, ///< Reserved, not used, for future if needed
            SpdSize,
            CustomerUseAreaBase,
            CustomerUseAreaSize
        };

        /// <summary>
        /// Return values A3
        /// </summary>
        private enum SpdError
        {
            /// <summary>
            /// These are the AX codes SpdReadWrite maps to exceptions. AX 0 means success.
            /// </summary>
            Nonspecific             = 0xFFFF, // Non-specific error has occurred while performing function
            WriteRequestedProtectedArea = 0xFFFE, // Write requested to a protected area
            InvalidHandle           = 0xFFFD, // Invalid Type 17 Memory Device handle specified
            RequestOutsideSpdRange  = 0xFFFC, // Request is outside of SPD range
            NoSpd                   = 0xFFFB
        };

        private readonly byte _A3Al = 0xA3;
        private readonly byte _SpdAh = 0x63;
        private readonly IA3Caller _caller;

        /// <summary>
        /// Create an SPD object.
        /// </summary>
        /// <param name="handle">Type 17 Memory Device handle</param>
        /// <param name="caller">method to call A3</param>
        public WmiSpd(int handle, IA3Caller caller)
        {
            this.Handle = handle;
            _caller = caller;
        }

        /// <summary>
        /// Request A3 SPD related services, wrapper method
        /// </summary>
        /// <param name="r">A3 object to represent inputs and outputs</param>
        /// <returns>returned buffer</returns>
        private byte[] SpdReadWrite(ref Regs r)
        {
            // The call fills r in place, so callers read result values such as CX or BX from the
            // same struct after this returns.
            byte[] result = _caller.SendA3WithRetBuff(ref r, 32);

            if (r.W.Ax == 0)
            {
                return result;
            }

            switch ((SpdError)r.W.Ax)
            {
                case SpdError.Nonspecific:  // 0xFFFF
                    // Messages name GetData even when the caller was GetSize or a customer-area
                    // method.
                    throw new DtpException($"{nameof(GetData)}: Nonspecific error occurred while performing specified function ({(SpdError)r.W.Ax})");
                case SpdError.WriteRequestedProtectedArea:  // 0xFFFE
                    // Input problems are raised as ArgumentException, while firmware or device
                    // states are raised as DtpException.
                    throw new ArgumentException($"{nameof(GetData)}: Write was requested to protected area ({(SpdError)r.W.Ax})");
                case SpdError.InvalidHandle:    // 0xFFFD
                    throw new ArgumentException($"{nameof(GetData)}: Invalid Type 17 Memory Device handle specified ({(SpdError)r.W.Ax})");
                case SpdError.RequestOutsideSpdRange: // 0xFFFC
                    throw new ArgumentException($"{nameof(GetData)}: Request is outside of SPD range ({(SpdError)r.W.Ax})");
                case SpdError.NoSpd:    // 0xFFFB
                    throw new DtpException($"{nameof(GetData)}: There is no SPD (example: soldered down memory) ({(SpdError)r.W.Ax})");
                default:
                    throw new DtpException($"{nameof(GetData)}: Unknown error occurred while performing specified function ({(SpdError)r.W.Ax})");
            }
        }

        /// <summary>
        /// Type 17 Handle
        /// </summary>
        public int Handle { get; }

        /// <summary>
        /// Get a chunk of SPD from the device.
        /// </summary>
        /// <param name="baseBlocks"> Starting address</param>
        /// <param name="count">Blocks to return</param>
        /// <returns>Raw SPD data</returns>
        public byte[] GetData(int baseBlocks, int count)
        {
            // Define request
            Regs request = new Regs();
            request.H.Al = _A3Al;
            request.H.Ah = _SpdAh;

            request.W.Bx = (UInt16)Handle;
            // The shift moves the handle into the upper 16 bits of EBX, and the later BL write
            // then sets the low byte.
            request.D.Ebx <<= 16; // Avoid possible NULL pointer exception checking on BIOS side
            request.W.Cx = (UInt16)count;
            // After the shift, count sits in the upper half of ECX, and the next line puts
            // baseBlocks in CX. Both values are limited to 16 bits.
            request.D.Ecx <<= 16; // Avoid possible NULL pointer exception checking on BIOS side
            request.W.Cx = (UInt16)baseBlocks;
            // BL is set last so the earlier EBX shift cannot move it.
            request.H.Bl = (byte)SpdRequest.ReadSpd;

            return SpdReadWrite(ref request);
        }

        /// <summary>
        /// Get SPD Size
        /// </summary>
        /// <returns>Size of SPD</returns>
        public int GetSize()
        {
            // Define request
            Regs request = new Regs();
            request.H.Al = _A3Al;
            request.H.Ah = _SpdAh;

            request.W.Bx = (UInt16)Handle;
            request.D.Ebx <<= 16; // Avoid possible NULL pointer exception checking on BIOS side
            request.H.Bl = (byte)SpdRequest.SpdSize;
            SpdReadWrite(ref request);

            // The size comes back in CX of the changed request, and any returned buffer is
            // ignored.
            return request.W.Cx;
        }

        /// <summary>
        /// Get start offset of the customer use area
        /// </summary>
        /// <returns>Start of customer use area in SPD</returns>
        public int GetCustomerUseAreaBase()
        {
            // Define request
            Regs request = new Regs();
            request.H.Al = _A3Al;
            request.H.Ah = _SpdAh;

            request.W.Bx = (UInt16)Handle;
            request.D.Ebx <<= 16; // Avoid possible NULL pointer exception checking on BIOS side
            request.H.Bl = (byte)SpdRequest.CustomerUseAreaBase;
            SpdReadWrite(ref request);

            // The base comes back in BX, which overwrites the handle sent in.
            return request.W.Bx;
        }

        /// <summary>
        /// Customer Use Area Size
        /// </summary>
        /// <returns>Size of SPD customer use area</returns>
        public int GetCustomerUseAreaSize()
        {
            // Define request
            Regs request = new Regs();
            request.H.Al = _A3Al;
            request.H.Ah = _SpdAh;

            request.W.Bx = (UInt16)Handle;
            request.D.Ebx <<= 16; // Avoid possible NULL pointer exception checking on BIOS side
            request.H.Bl = (byte)SpdRequest.CustomerUseAreaSize;
            SpdReadWrite(ref request);

            return request.W.Cx;
        }
    }
}
