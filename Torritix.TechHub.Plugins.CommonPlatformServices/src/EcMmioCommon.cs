using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System;
using System.Linq;
using static Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces.MmioHeader;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Provides common extension methods for working with EC Mmio requests
    /// </summary>
    public static class EcMmioCommon
    {
        /// <summary>
        /// Converts an array of bytes to unsigned 16 bit value from the specified offset
        /// </summary>
        /// <param name="byteArray">The byte array to convert</param>
        /// <param name="offset">The location at which to convert</param>
        /// <returns>
        /// A 16-bit unsigned integer formed by two bytes beginning at startIndex
        /// </returns>
        /// <exception cref="ArgumentException">
        /// startIndex equals the length of value -1.
        ///
        /// - or -
        ///
        /// value does not contain a converted byte value at startIndex -1.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// value is null
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// startIndex is less than 0 or greater than the length of value -1
        /// </exception>
        public static UInt16 GetUInt16FromOffset(this Byte[] byteArray, int offset)
        {
            // BitConverter uses the machine's byte order, so on x64 bytes { 0x34, 0x12 } at offset
            // 0 give 0x1234.
            return BitConverter.ToUInt16(byteArray, offset);
        }

        /// <summary>
        /// Convenience method to indicate success from an EC Mmio request.
        /// </summary>
        /// <param name="response">The response returned from an EC Mmio request</param>
        /// <returns>
        /// Returns <c>true</c> when the response indicates a successful response
        /// </returns>
        public static bool Success(this MmioBuffer response)
        {
            // A success status with zero data length still counts as failure, so callers that need
            // a payload can rely on one being present.
            return response.Header.Status == MmioStatus.Success && response.Header.DataLength != 0;
        }

        /// <summary>
        /// Convenience method to indicate a non-zero response from an EC Mmio request.
        /// </summary>
        /// <param name="response">The response returned from an EC Mmio request</param>
        /// <returns>
        /// Returns <c>true</c> when the response indicates a non-null response
        /// </returns>
        public static bool IsDataValid(this MmioBuffer response)
        {
            // A missing payload is treated as invalid rather than raising.
            if (response.Data.Data == null)
            {
                return false;
            }

            // loop through byte array and exit as soon as we have data
            foreach (Byte data in response.Data.Data)
            {
                if (data != 0)
                {
                    return true;
                }
            }

            // An empty or all-zero payload is reported as invalid, so a reading that is genuinely
            // all zeros cannot be told apart from no data.
            return false;
        }
    }
}
