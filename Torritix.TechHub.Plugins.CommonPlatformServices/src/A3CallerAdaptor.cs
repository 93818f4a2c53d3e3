/*
 * Reads power adaptor values through the injected IA3Caller: each getter sends command 0x24 with a
 * request code from the nested enum and returns the 16-bit result. Two reserved results become
 * DtpException instead of data, so no real reading can equal them.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public class A3CallerAdaptor : IAdaptor
    {
        private readonly IA3Caller _caller;

        public A3CallerAdaptor(IA3Caller caller)
        {
            _caller = caller;
        }

        public ushort GetId()
        {
            var status = _caller.SendA3CmdRetVal(
                0x24,
                0x00,
                (byte)InfoRequestDataCode.AdaptorId);
            // 0xFFFF means the call failed and 0xFFFE means the value is not available; anything
            // else, including 0, is returned unchanged.
            if (status == 0xFFFF)
            {
                throw new DtpException("GetId: A3 Error Occurred");
            }

            if (status == 0xFFFE)
            {
                throw new DtpException("GetId: Info not available with A3 call");
            }

            return status;
        }

        public ushort GetDesignPower()
        {

            var status = _caller.SendA3CmdRetVal(
                0x24,
                0x00,
                (byte)InfoRequestDataCode.DesignPower);
            if (status == 0xFFFF)
            {
                throw new DtpException("GetDesignPower: A3 Error Occurred");
            }

            if (status == 0xFFFE)
            {
                throw new DtpException("GetDesignPower: Info not available with A3 call");
            }

            return status;
        }

        /// <summary>
        /// Each value is cast to a byte and sent as the third argument of the A3 call.
        /// </summary>
        private enum InfoRequestDataCode
        {
            AdaptorId = 0x00,
            DesignPower = 0x03
        }
    }
}
