using System;
using System.Management;
using System.Text.RegularExpressions;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Platform.Tpm
{
    /// <summary>
    /// Class TpmDeviceInfo.
    /// Implements the <see cref="ITpmDeviceInfo" />
    /// </summary>
    /// <seealso cref="ITpmDeviceInfo" />
    internal sealed class TpmDeviceInfo : ITpmDeviceInfo
    {
        /// <summary>
        /// WMI IsActivated method name
        /// </summary>
        public const string _IsActivatedMethod = "IsActivated";

        /// <summary>
        /// The WMI IsEnabled method name
        /// </summary>
        public const string _IsEnabledMethod = "IsEnabled";

        /// <summary>
        /// The WMI IsOwned method name
        /// </summary>
        public const string _IsOwnedMethod = "IsOwned";

        /// <summary>
        /// The WMI IsReady method name
        /// </summary>
        public const string _IsReadyMethod = "IsReady";

        /// <summary>
        /// The WMI IsReadyInformation method name
        /// </summary>
        public const string _IsReadyInformationMethod = "IsReadyInformation";

        /// <summary>
        /// The WMI ManufacturerId property name
        /// </summary>
        public const string _ManufacturerIdProperty = "ManufacturerId";

        /// <summary>
        /// The WMI ManufacturerVersion property name
        /// </summary>
        public const string _ManufacturerVersionProperty = "ManufacturerVersion";

        /// <summary>
        /// The WMI ManufacturerVersionInfo property name
        /// </summary>
        public const string _ManufacturerVersionInfoProperty = "ManufacturerVersionInfo";

        /// <summary>
        /// The WMI PhysicalPresenceVersionInfo
        /// </summary>
        public const string _PhysicalPresenceVersionInfoProperty = "PhysicalPresenceVersionInfo";

        /// <summary>
        /// The WMI SpecVersion property name
        /// </summary>
        public const string _SpecVersionProperty = "SpecVersion";

        /// <summary>
        /// The WMI TPM namespace
        /// </summary>
        private const string _TpmWmiNamespace = @"root\cimv2\Security\MicrosoftTpm";

        /// <summary>
        /// The WMI TPM class name
        /// </summary>
        private const string _TpmWmiClassName = "Win32_Tpm";

        /// <summary>
        /// The not supported spec version
        /// </summary>
        private const string _NotSupportedSpecVersion = "Not Supported";

        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILogger _Log;

        /// <summary>
        /// Gets a value indicating whether this instance is activated.
        /// </summary>
        /// <value><c>true</c> if this instance is activated; otherwise, <c>false</c>.</value>
        public bool IsActivated { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is owned.
        /// </summary>
        /// <value><c>true</c> if this instance is owned; otherwise, <c>false</c>.</value>
        public bool IsOwned { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is present.
        /// </summary>
        /// <value><c>true</c> if this instance is present; otherwise, <c>false</c>.</value>
        public bool IsPresent { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is ready.
        /// </summary>
        /// <value><c>true</c> if this instance is ready; otherwise, <c>false</c>.</value>
        public bool IsReady { get; private set; }

        /// <summary>
        /// Gets the spec version.
        /// </summary>
        /// <value>The spec version.</value>
        public string SpecVersion { get; private set; }

        /// <summary>
        /// Gets the manufacturer version.
        /// </summary>
        /// <value>The manufacturer version.</value>
        public string ManufacturerVersion { get; private set; }

        /// <summary>
        /// Gets the manufacturer version information.
        /// </summary>
        /// <value>The manufacturer version information.</value>
        public string ManufacturerVersionInfo { get; private set; }

        /// <summary>
        /// Gets the manufacturer identifier.
        /// </summary>
        /// <value>The manufacturer identifier.</value>
        public string ManufacturerId { get; private set; }

        /// <summary>
        /// Gets the physical presence version information.
        /// </summary>
        /// <value>The physical presence version information.</value>
        public string PhysicalPresenceVersionInfo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TpmDeviceInfo"/> class.
        /// </summary>
        /// <param name="log">The log.</param>
        public TpmDeviceInfo(ILogger log)
        {
            _Log = log;
        }

        /// <summary>
        /// Performs a WMI query on the Microsoft Tpm namespace and fills up the state of this instance.
        /// </summary>
        /// <param name="wmiAccessor">a WMI accessor instance.</param>
        public void Discover(IWmiAccessor wmiAccessor)
        {
            if (wmiAccessor == null)
            {
                throw new ArgumentNullException("wmiAccessor");
            }

            using (IWmiExplorer wmiExplorer = wmiAccessor.GetLocalMachineWmiExplorer(_TpmWmiNamespace, _TpmWmiClassName))
            {
                // When no Win32_Tpm instance exists, every flag stays false and the strings stay
                // null.
                if (wmiExplorer.ObjectCount != 0)
                {
                    foreach (ManagementBaseObject item in wmiExplorer.Collection)
                    {
                        // With several instances, the last one overwrites the values read from
                        // earlier ones.
                        if (item is ManagementObject managementObject)
                        {
                            IsPresent = true;

                            // Falls back to 0 when the property is missing, which
                            // FormatManufactureId turns into an empty string.
                            uint manufacturerId = wmiExplorer.GetUInt32(managementObject, _ManufacturerIdProperty, 0);

                            ManufacturerId = FormatManufactureId(manufacturerId);

                            ManufacturerVersion = wmiExplorer.GetProp(managementObject, _ManufacturerVersionProperty);
                            ManufacturerVersionInfo = wmiExplorer.GetProp(managementObject, _ManufacturerVersionInfoProperty);
                            PhysicalPresenceVersionInfo = wmiExplorer.GetProp(managementObject, _PhysicalPresenceVersionInfoProperty);
                            SpecVersion = wmiExplorer.GetProp(managementObject, _SpecVersionProperty);

                            // Each of these is a WMI method call rather than a property read, so
                            // each one goes to the provider separately.
                            IsEnabled = wmiExplorer.CallBooleanMethod(managementObject, _IsEnabledMethod);
                            IsActivated = wmiExplorer.CallBooleanMethod(managementObject, _IsActivatedMethod);
                            IsOwned = wmiExplorer.CallBooleanMethod(managementObject, _IsOwnedMethod);
                            IsReady = wmiExplorer.CallBooleanMethod(managementObject, _IsReadyMethod);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Try to parse spec versions
        /// </summary>
        /// <param name="specVersion">The spec version.</param>
        /// <param name="revisionVersion">The revision version.</param>
        /// <param name="errataRevisionVersion">The errata revision version.</param>
        /// <returns>true if success</returns>
        public bool GetParsedSpecVersion(out Version specVersion, out Version revisionVersion, out Version errataRevisionVersion)
        {
            bool returnValue = false;
            specVersion = new Version();
            revisionVersion = new Version();
            errataRevisionVersion = new Version();

            try
            {
                // A missing value or the literal "Not Supported", matched case-insensitively,
                // leaves every version at 0.0 and returns false.
                if (!string.IsNullOrWhiteSpace(SpecVersion) && !string.Equals(SpecVersion, _NotSupportedSpecVersion, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Break up values and parse up to 3 versions.
                    // 1: Specification Version
                    // 2: Specification Revision
                    // 3: Specification Errata Revision
                    // IFX returns "2.0,1,0"
                    // Infineon's: "2.0, 7.62.2352.0, 0"
                    // Panasonic returns "NO TPMS"
                    // Microsoft reports "1.2" from WMI on Windows 7 even though the device is 2.0.
                    string[] values = SpecVersion.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    if (values.Length > 0)
                    {
                        if (Version.TryParse(values[0], out Version version))
                        {
                            specVersion = version;
                            // Success depends only on the first part; revision and errata are best
                            // effort.
                            returnValue = true;
                        }

                        if (values.Length > 1 && Version.TryParse(values[1], out version))
                        {
                            revisionVersion = version;
                        }

                        if (values.Length > 2 && Version.TryParse(values[2], out version))
                        {
                            errataRevisionVersion = version;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _Log.LogError(ex.Message);
            }

            return returnValue;
        }

        /// <summary>
        /// Formats the manufacture identifier as characters.
        /// </summary>
        /// <param name="manufactureId">The manufacture identifier.</param>
        /// <returns>string.</returns>
        public static string FormatManufactureId(uint manufactureId)
        {
            // The four bytes are read most significant first as characters. For example 0x41424300
            // gives "ABC\0", and the non-printable NUL is removed to leave "ABC".
            return Regex.Replace(new string(new char[] { (char)((manufactureId >> 24) & 0xFF),
                                                         (char)((manufactureId >> 16) & 0xFF),
                                                         (char)((manufactureId >> 8) & 0xFF),
                                                         (char)(manufactureId & 0xFF) }), @"[^\u0020-\u007E]+", string.Empty);
        }
    }
}
