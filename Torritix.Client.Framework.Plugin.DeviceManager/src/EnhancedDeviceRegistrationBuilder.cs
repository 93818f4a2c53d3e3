/*
 * Builds the enhanced device registration object from a fixed server address, resource paths and
 * TPM device that are given once to the constructor and then reused for every Build call. Build
 * checks that the communication provider already has a non-empty server URL, overwrites that URL
 * with the stored server, and then hands every collaborator to EnhancedDeviceRegistration,
 * together with a new RegistryKeyFactory.
 */
using System;
using Torritix.Client.Framework.Plugin.DeviceManager.Common;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Communication.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Security.Interfaces;
using Tpm2Lib;

namespace Torritix.Client.Framework.Plugin.DeviceManager
{
    public class EnhancedDeviceRegistrationBuilder : IDeviceRegistrationBuilder
    {
        /// <summary>
        /// This server address replaces the provider's URL on each Build, so every registration
        /// made by this builder talks to the same server.
        /// </summary>
        private readonly string _server;
        private readonly EnhancedRegistrationResourcePaths _resourcePaths;
        private readonly Tpm2Device _tpm2Device;

        public EnhancedDeviceRegistrationBuilder(string server, EnhancedRegistrationResourcePaths resourcePaths, Tpm2Device tpm2Device)
        {
            _server = server;
            _resourcePaths = resourcePaths;
            _tpm2Device = tpm2Device;
        }

        /// <summary>
        /// Builds Device Registration object
        /// </summary>
        /// <param name="serviceTag">TSR system service tag</param>
        /// <param name="secureStorage">TSR secure storage</param>
        /// <param name="certificateStore">TSR certificate store</param>
        /// <param name="deviceProperties">TSR device properties</param>
        /// <param name="communicationProvider">TSR communication provider</param>
        /// <param name="agent">TSR agent properties</param>
        /// <param name="log">TSR logging facility</param>
        public IDeviceRegistration Build(string serviceTag, 
            ISecureDataStorageAsync secureStorage, 
            ICertificateStore certificateStore, 
            IDeviceProperties deviceProperties, 
            ICommunicationProvider communicationProvider, 
            IAgent agent, 
            ILog log)
        {
            // The null-conditional chain makes a null provider, a null ServerInfo, and a null or
            // empty URL all raise the same ArgumentNullException. The check runs before the
            // overwrite below, so a provider whose URL is empty is rejected even though its URL
            // would be replaced.
            if (string.IsNullOrEmpty(communicationProvider?.ServerInfo?.ServerUrl))
            {
                throw new ArgumentNullException(nameof(communicationProvider), $"Missing server URL");
            }

            // This mutates the caller's provider in place, so the caller sees the new URL after
            // Build returns.
            communicationProvider.ServerInfo.ServerUrl = _server;

            // Each Build gets its own RegistryKeyFactory, while the TPM device and resource paths
            // are shared by every registration this builder creates.
            return new EnhancedDeviceRegistration(serviceTag, _resourcePaths, _tpm2Device, secureStorage, certificateStore, deviceProperties, communicationProvider, agent, log, null, new RegistryKeyFactory());
        }
    }
}
