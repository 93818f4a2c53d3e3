using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Provides access to the C# implementation of EC Fan requests over MMIO (for reading data from the Fans)
    ///
    /// Each method represents a specific command/subcommand supported by the EC.
    /// </summary>
    public static class EcMmioFanRequest
    {
        /// <summary>
        /// The EC thermal command
        /// </summary>
        private const byte MmioEcThermal = 3;

        /// <summary>
        /// The fan install check subcommand
        /// </summary>
        private const byte InstallCheck = 0;

        /// <summary>
        /// The fan speed subcommand
        /// </summary>
        private const byte Speed = 1;

        /// <summary>
        /// The Fan Install Check - how many Fans are installed?
        /// </summary>
        /// <param name="ecMmioCaller">The implementation instance to use</param>
        /// <returns>
        /// Instance of the <see cref="MmioBuffer"/> with the request response
        /// </returns>
        public static MmioBuffer SendFanInstallCheckRequest(this IMmioCaller ecMmioCaller)
        {
            // Fan requests share command 3 with the thermal requests; the subcommand byte tells
            // them apart.
            var requestBuffer = new MmioBuffer(MmioEcThermal, [InstallCheck]);
            var response = ecMmioCaller.SendRequestBuffer(requestBuffer);

            if (!response.Success())
            {
                throw new DtpException($"Failure in EC MMIO command {nameof(MmioEcThermal)} {nameof(InstallCheck)}: {response.Header.Status}, DataLength = {response.Header.DataLength}");
            }

            return response;
        }

        /// <summary>
        /// The Fan Speed request - returns the current RPM speed of the Fans
        /// </summary>
        /// <param name="ecMmioCaller">The implementation instance to use</param>
        /// <param name="subCommandParameters">The parameters to pass to the EC that are specific to the subcommand</param>
        /// <returns>
        /// Instance of the <see cref="MmioBuffer"/> with the request response
        /// </returns>
        public static MmioBuffer SendFanSpeedRequest(this IMmioCaller ecMmioCaller, Byte[] subCommandParameters)
        {
            var command = new Byte[] { Speed };
            // The speed subcommand byte is prepended to the caller's parameters.
            var requestBuffer = new MmioBuffer(MmioEcThermal, [.. command.Concat(subCommandParameters)]);
            var response = ecMmioCaller.SendRequestBuffer(requestBuffer);

            if (!response.Success())
            {
                throw new DtpException($"Failure in EC MMIO command {nameof(MmioEcThermal)} {nameof(Speed)}: {response.Header.Status}, DataLength = {response.Header.DataLength}");
            }

            return response;
        }
    }
}
