using System;
using System.Xml.Serialization;
using Torritix.Client.Framework.Common.Platform;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Windows;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery
{
    /// <summary>
    /// Provides information about the Win32_Bios management class interpreted for a Torritix Windows system
    /// </summary>
    [XmlRoot("BiosInfo")]
    public class WmiBiosInfo
    { 
        /// <summary>
        /// Shared source used by both Discover overloads; set it before calling Discover so it is
        /// used instead of the Windows source.
        /// </summary>
        [XmlIgnore]
        private static IWmiBiosInfo _instance;

        public WmiBiosInfo()
        {
            Name = string.Empty;
            Manufacturer = string.Empty;
            SerialNumber = string.Empty;
            Version = string.Empty;
            SMBiosVersion = string.Empty;
        }

        /// <summary>
        /// An instance of the source used to discover Win32_Bios properties
        /// </summary>
        [XmlIgnore]
        public static IWmiBiosInfo Instance
        {
            get
            {
                // Lazy creation under the lock makes sure only one source object is ever set.
                lock (InstanceLock)
                {
                    if (_instance != null)
                    {
                        return _instance;
                    }
                    // Family is read but not used; the Windows source is chosen no matter what the
                    // platform is.
                    Family family = Torritix.Client.Framework.Common.Platform.Instance.Family;
                    _instance = new WmiBiosInfoWindows();
                    return _instance;
                }
            }
            set
            {
                lock (InstanceLock)
                {
                    _instance = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the BIOS
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer of the BIOS
        /// </summary>
        [XmlAttribute]
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the serial number of the BIOS
        /// </summary>
        [XmlAttribute]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the version of the BIOS
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the version of system management BIOS
        /// </summary>
        [XmlAttribute]
        public string SMBiosVersion { get; set; }

        /// <summary>
        /// Discovers information for this class
        /// </summary>
        /// <returns>An instance of this class</returns>
        public static WmiBiosInfo Discover()
        {
            return WmiBiosInfo.Instance.Discover();
        }

        /// <summary>
        /// Discovers information for this class
        /// </summary>
        /// <param name="computerName">Name of remote computer</param>
        /// <returns>An instance of this class</returns>
        public static WmiBiosInfo Discover(string computerName)
        {
            return WmiBiosInfo.Instance.Discover(computerName);
        }

        /// <summary>
        /// The lock object is static readonly, so it is ready before any Instance getter or setter
        /// takes it.
        /// </summary>
        [XmlIgnore]
        private static readonly object InstanceLock = new object();
    }
}
