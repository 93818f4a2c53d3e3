using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Provides access to the C# implementation of EC Battery requests over MMIO (for reading data from the Battery)
    ///
    /// Each method represents a specific command/subcommand supported by the EC.
    /// </summary>
    public static class EcMmioBatteryRequest
    {
        /// <summary>
        /// The EC battery command
        /// </summary>
        private const byte MmioEcBattery = 1;

        /// <summary>
        /// The battery numeric sensor data subcommand
        /// </summary>
        private const byte NumericData = 0;

        /// <summary>
        /// The battery string data subcommand
        /// </summary>
        private const byte StringData = 1;

        /// <summary>
        /// The battery status manager data subcommand
        /// </summary>
        private const byte BattManData = 2;

        /// <summary>
        /// The battery install check subcommand
        /// </summary>
        private const byte InstallCheck = 3;

        /// <summary>
        /// The Battery Status Manager MMIO request
        /// </summary>
        /// <param name="ecMmioCaller">The implementation instance to use</param>
        /// <param name="subCommandParameters">The parameters to pass to the EC that are specific to the subcommand</param>
        /// <returns>
        /// Instance of the <see cref="MmioBuffer"/> with the request response
        /// </returns>
        public static MmioBuffer SendBattmanRequest(this IMmioCaller ecMmioCaller, Byte[] subCommandParameters)
        {
            var command = new byte[] { BattManData };
            // The request payload is the subcommand byte followed by the caller's parameters, e.g.
            // parameters { 5 } give { 2, 5 }.
            var requestBuffer = new MmioBuffer(MmioEcBattery, [.. command.Concat(subCommandParameters)]);
            var response = ecMmioCaller.SendRequestBuffer(requestBuffer);

            if (!response.Success())
            {
                throw new DtpException($"Failure in EC MMIO command {nameof(MmioEcBattery)} {nameof(BattManData)}: {response.Header.Status}, DataLength = {response.Header.DataLength}");
            }

            return response;
        }

        /// <summary>
        /// The Battery Numeric Sensor Data request - this returns the current numeric sensor data from the Battery
        /// </summary>
        /// <param name="ecMmioCaller">The implementation instance to use</param>
        /// <param name="subCommandParameters">The parameters to pass to the EC that are specific to the subcommand</param>
        /// <returns>
        /// Instance of the <see cref="MmioBuffer"/> with the request response
        /// </returns>
        public static MmioBuffer SendBatteryNumericDataRequest(this IMmioCaller ecMmioCaller, Byte[] subCommandParameters)
        {
            var command = new byte[] { NumericData };
            var requestBuffer = new MmioBuffer(MmioEcBattery, [.. command.Concat(subCommandParameters)]);
            var response = ecMmioCaller.SendRequestBuffer(requestBuffer);

            // The data check runs before the status check, so an all-zero or missing payload
            // raises RetrievalMethodNullResultException even when the status is also a failure.
            if (!response.IsDataValid())
            {
                throw new RetrievalMethodNullResultException($"EcMmio call returned null or invalid data {nameof(MmioEcBattery)} {nameof(NumericData)}: {response.Header.Status}, DataLength = {response.Header.DataLength}");
            }

            // Reached only with a non-zero payload; a failed status or zero length still raises
            // DtpException.
            if (!response.Success())
            {
                throw new DtpException($"Failure in EC MMIO command {nameof(MmioEcBattery)} {nameof(NumericData)}: {response.Header.Status}, DataLength = {response.Header.DataLength}");
            }

            return response;
        }

        /// <summary>
        /// The Battery String Data request - this returns the current string sensor data from the Battery
        /// </summary>
        /// <param name="ecMmioCaller">The implementation instance to use</param>
        /// <param name="subCommandParameters">The parameters to pass to the EC that are specific to the subcommand</param>
        /// <returns>
        /// Instance of the <see cref="MmioBuffer"/> with the request response
        /// </returns>
        public static MmioBuffer SendBatteryStringDataRequest(this IMmioCaller ecMmioCaller, Byte[] subCommandParameters)
        {
            var command = new byte[] { StringData };
            var requestBuffer = new MmioBuffer(MmioEcBattery, [.. command.Concat(subCommandParameters)]);
            var response = ecMmioCaller.SendRequestBuffer(requestBuffer);

            if (!response.Success())
            {
                throw new DtpException($"Failure in EC MMIO command {nameof(MmioEcBattery)} {nameof(StringData)}: {response.Header.Status}, DataLength = {response.Header.DataLength}");
            }

            return response;
        }

        /// <summary>
        /// The Battery Install Check - did we find a compatible Battery?
        /// </summary>
        /// <param name="ecMmioCaller">The implementation instance to use</param>
        /// <returns>
        /// Instance of the <see cref="MmioBuffer"/> with the request response
        /// </returns>
        public static MmioBuffer SendBatteryInstallCheckRequest(this IMmioCaller ecMmioCaller)
        {
            // The install check carries no parameters; the payload is just the subcommand byte.
            var requestBuffer = new MmioBuffer(MmioEcBattery, [InstallCheck]);
            var response = ecMmioCaller.SendRequestBuffer(requestBuffer);

            if (!response.Success())
            {
                throw new DtpException($"Failure in EC MMIO command {nameof(MmioEcBattery)} {nameof(InstallCheck)}: {response.Header.Status}, DataLength = {response.Header.DataLength}");
            }

            return response;
        }
    }
}
