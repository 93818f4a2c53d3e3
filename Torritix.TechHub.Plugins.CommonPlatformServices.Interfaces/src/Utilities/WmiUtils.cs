using Torritix.TechHub.Sdk.Exceptions;
using System.Runtime.InteropServices;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public class WmiUtils
    {
        /// <summary>
        /// Builds a buffer of bufferSize bytes. The first four bytes hold bufferSize minus four,
        /// and the rest is filled with repeated "DSCI".
        /// </summary>
        public static byte[] GetOutputBuffer(int bufferSize)
        {
            int intSize = Marshal.SizeOf(typeof(int));
            // At least one byte of data area is required beyond the length prefix.
            if (bufferSize <= intSize)
            {
                throw new DtpException("Buffer Size is smaller than size of integer.");
            }
            // The first 32-bit value holds the length of the data area that follows it.
            byte[] rtnBuffer = new byte[bufferSize];
            Buffer.BlockCopy(BitConverter.GetBytes(bufferSize - intSize), 0, rtnBuffer, 0, intSize);
            // Initialize buffer with padding data, so if the caller overruns the actual response length, they can detect it.
            byte[] bufferPadding = Encoding.ASCII.GetBytes("DSCI");
            // Only whole four-byte copies are written. With bufferSize 10, the prefix holds 6,
            // padding goes at offset 4, and bytes 8 and 9 stay zero.
            for (int i = intSize; i < rtnBuffer.Length; i += bufferPadding.Length)
            {
                if ((i + bufferPadding.Length) <= rtnBuffer.Length)
                {
                    Buffer.BlockCopy(bufferPadding, 0, rtnBuffer, i, bufferPadding.Length);
                }
            }
            return rtnBuffer;
        }
    }
}
