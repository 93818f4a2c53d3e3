using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Provides access to the C# implementation of EC BIOS Log requests over MMIO (for reading data from the BIOS Logs)
    ///
    /// Each method represents a specific command/subcommand supported by the EC.
    /// </summary>
    public static class EcMmioBiosLogRequest
    {
        /// <summary>
        /// The EC log retrieval command
        /// </summary>
        private const byte MmioEcGetLog = 4;

        /// <summary>
        /// The BIOS Log Retrieval request
        /// </summary>
        /// <param name="ecMmioCaller">The implementation instance to use</param>
        /// <param name="subCommandParameters">The parameters to pass to the EC that are specific to the subcommand</param>
        /// <returns>
        /// Instance of the <see cref="MmioBuffer"/> with the request response
        /// </returns>
        public static MmioBuffer SendBiosLogRetrievalRequest(this IMmioCaller ecMmioCaller, Byte[] subCommandParameters)
        {
            // No subcommand byte is added here; the caller's parameters form the whole payload.
            var requestBuffer = new MmioBuffer(MmioEcGetLog, subCommandParameters);
            var response = ecMmioCaller.SendRequestBuffer(requestBuffer);

            if (!response.Success())
            {
                // Interpolating the array prints its type name, not its contents.
                throw new DtpException($"Failure in EC MMIO command {nameof(MmioEcGetLog)} {subCommandParameters}: {response.Header.Status}, DataLength = {response.Header.DataLength}");
            }

            return response;
        }
    }
}
