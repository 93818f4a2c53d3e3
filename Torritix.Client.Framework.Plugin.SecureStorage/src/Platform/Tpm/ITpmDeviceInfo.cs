using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Platform;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Platform.Tpm
{
    /// <summary>
    /// TPM state and version data read from WMI.
    /// </summary>
    internal interface ITpmDeviceInfo
    {
        bool IsActivated { get; }
        bool IsEnabled { get; }
        bool IsOwned { get; }
        bool IsReady { get; }

        string SpecVersion { get; }
        string ManufacturerVersion { get; }
        string ManufacturerVersionInfo { get; }
        string ManufacturerId { get; }

        // Refer to - https://trustedcomputinggroup.org/wp-content/uploads/Registry-of-Reserved-TPM-2-0-Handles-and-Localities-Version-1.2.pdf
        string PhysicalPresenceVersionInfo { get; }

        /// <summary>
        /// Uses the WmiAccessor class and queries the 3 Tpm WMI classes to pull all of 
        /// the interesting / relevant Tpm information and populates this class object.
        /// </summary>
        /// <param name="wmiAccessor">WmiAccessor object containing the BIOS WMI class name and WMI namespace.</param>
        void Discover(IWmiAccessor wmiAccessor);

        /// <summary>
        /// Parses Version, Revision and ErrataRevision out of SpecVersion string.
        /// </summary>
        /// Example: SpecVersion = "2.0, 1.38, 0"
        /// specVersion = "2.0.0.0", revisionVersion = "1.38.0.0", errataRevisionVersion = "0.0.0.0"
        /// <param name="specVersion">Out param Version = OSVersion.Major and OSVersion.Minor.</param>
        /// <param name="revisionVersion">Out param Revision = OSVersion.Build and OSVersion. Revision.</param>
        /// <param name="errataRevisionVersion">Out param ErrataRevision = "0.0.0.0"</param>
        /// <returns>Whether the method was able to parse the spec version string into specVersion and revisionVersion</returns>
        bool GetParsedSpecVersion(out Version specVersion, out Version revisionVersion, out Version errataRevisionVersion);
    }
}
