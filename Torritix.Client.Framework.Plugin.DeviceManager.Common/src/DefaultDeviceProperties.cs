/*
 * Gathers fallback device properties from WMI and the platform layer: the BIOS serial number as
 * the service tag, OS name and version, a deterministic hardware id, the Base64 of the ASCII host
 * name and the platform device id. Gather fills these in two independently guarded steps, so a
 * failure reading the serial does not stop the rest. It returns the same instance so callers can
 * chain the call.
 */
using System;
using System.Text;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Helper;
using Platform = Torritix.Client.Framework.Common.Platform;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common
{
    /// <summary>
    ///     Used when no concrete implementation or configured implementation can be found.
    /// </summary>
    internal class DefaultDeviceProperties : IDeviceProperties
    {
        private readonly ILog _log;

        public DefaultDeviceProperties(ILog log)
        {
            _log = log;
        }

        public IDeviceProperties Gather()
        {
            try
            {
                ServiceTag = WmiBiosInfo.Discover().SerialNumber;
            }
            catch (Exception ex)
            {
                ServiceTag = string.Empty;
                _log?.Warning($"Error retrieving service tag from WMI: {ex.Message}");
            }

            try
            {
                var opInfo = WmiOpSysInfo.Discover();
                OperatingSystem = opInfo.Name;
                OperatingSystemVersion = opInfo.Version;

                // Create UniqueId
                var uid = new DeterministicUniqueIdentifier(_log);
                UniqueId = new HardwareId
                {
                    Id = uid.ToString(),
                    Spec = uid.InputCriteria()
                };

                // translate FQDN
                using (var cleanVal = new PinnedArray<byte>(Encoding.ASCII.GetBytes(Platform.Instance.GetLocalHostName())))
                {
                    // The bytes stay pinned only for the using block and are disposed right after
                    // the Base64 string is made. For example, host name "pc1" gives bytes 0x70
                    // 0x63 0x31 and Fqdn "cGMx".
                    Fqdn = ObfuscateValue(cleanVal);
                }

                PlatformId = Platform.Instance.GetUniqueDeviceId();

                if (!string.IsNullOrWhiteSpace(OperatingSystem) &&
                    !string.IsNullOrWhiteSpace(OperatingSystemVersion))
                    _log?.Info($"Running on {OperatingSystem} {OperatingSystemVersion}");
            }
            catch (Exception ex)
            {
                // A failure partway through leaves later properties unassigned. These lines turn
                // any still-null string into an empty one and keep values already set by this or
                // an earlier call. UniqueId is not defaulted and may stay null.
                ServiceTag ??= string.Empty;
                OperatingSystem ??= string.Empty;
                OperatingSystemVersion ??= string.Empty;
                Fqdn ??= string.Empty;
                PlatformId ??= string.Empty;

                _log?.Warning($"Error retrieving device properties: {ex.Message}");
            }

            return this;
        }

        public string ServiceTag { get; set; }

        public string OperatingSystem { get; set; }

        public string OperatingSystemVersion { get; set; }

        public HardwareId UniqueId { get; set; }

        public string Fqdn { get; set; }
        public string PlatformId { get; set; }

        /// <summary>
        /// Gather never assigns this, so it stays null unless a caller sets it.
        /// </summary>
        public PinnedArray<byte> EndpointSecureIdentity { get; set; }

        private static string ObfuscateValue(PinnedArray<byte> input)
        {
            return Convert.ToBase64String(input.Data);
        }
    }
}
