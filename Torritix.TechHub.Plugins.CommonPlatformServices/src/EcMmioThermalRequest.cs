using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Provides access to the C# implementation of EC Thermal requests over MMIO (for reading data from the Thermals)
    ///
    /// Each method represents a specific command/subcommand supported by the EC.
    /// </summary>
    public static class EcMmioThermalRequest
    {
        /// <summary>
        /// The EC thermal command
        /// </summary>
        private const byte MmioEcThermal = 3;

        /// <summary>
        /// The thermal install check subcommand
        /// </summary>
        private const byte InstallCheck = 0;

        /// <summary>
        /// The number of installed thermal sensors subcommand
        /// </summary>
        private const byte NumberOfInstall = 2;

        /// <summary>
        /// The thermal temperature subcommand
        /// </summary>
        private const byte GetTemperature = 3;

        /// <summary>
        /// The Number of Thermal Sensors Installed request
        /// </summary>
        /// <param name="ecMmioCaller">The implementation instance to use</param>
        /// <returns>
        /// Instance of the <see cref="MmioBuffer"/> with the request response
        /// </returns>
        public static MmioBuffer SendThermalNumberOfInstallRequest(this IMmioCaller ecMmioCaller)
        {
            // Only the subcommand byte is sent; the count of installed sensors comes back in the
            // response data.
            var requestBuffer = new MmioBuffer(MmioEcThermal, [NumberOfInstall]);
            var response = ecMmioCaller.SendRequestBuffer(requestBuffer);

            if (!response.Success())
            {
                // The message names InstallCheck even though this request sends NumberOfInstall.
                throw new DtpException($"Failure in EC MMIO command {nameof(MmioEcThermal)} {nameof(InstallCheck)}: {response.Header.Status}, DataLength = {response.Header.DataLength}");
            }

            return response;
        }

        /// <summary>
        /// The Thermal Temperature sesor reading and class request
        /// </summary>
        /// <param name="ecMmioCaller">The implementation instance to use</param>
        /// <param name="subCommandParameters">The parameters to pass to the EC that are specific to the subcommand</param>
        /// <returns>
        /// Instance of the <see cref="MmioBuffer"/> with the request response
        /// </returns>
        public static MmioBuffer SendThermalTemperatureAndClassRequest(this IMmioCaller ecMmioCaller, Byte[] subCommandParameters)
        {
            var command = new byte[] { GetTemperature };
            // The temperature subcommand byte is prepended to the caller's parameters, as with the
            // other subcommand requests.
            var requestBuffer = new MmioBuffer(MmioEcThermal, [.. command.Concat(subCommandParameters)]);
            var response = ecMmioCaller.SendRequestBuffer(requestBuffer);

            if (!response.Success())
            {
                throw new DtpException($"Failure in EC MMIO command {nameof(MmioEcThermal)} {nameof(GetTemperature)}: {response.Header.Status}, DataLength = {response.Header.DataLength}");
            }

            return response;
        }
    }
}
