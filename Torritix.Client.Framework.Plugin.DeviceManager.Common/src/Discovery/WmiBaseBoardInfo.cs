using System.Xml.Serialization;
using Torritix.Client.Framework.Common.Platform;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Windows;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery
{
    /// <summary>
    /// Provides information about the Win32_Baseboard class interpreted for a Torritix Windows system
    /// </summary>
    [XmlRoot("BaseBoardInfo")]
    public class WmiBaseBoardInfo
    {
        [XmlIgnore]
        private static IWmiBaseBoardInfo _instance;

        /// <summary>
        /// An instance of the source used to discover Win32_Baseboard properties
        /// </summary>
        [XmlIgnore]
        public static IWmiBaseBoardInfo Instance
        {
            get
            {
                // Created lazily under the lock so concurrent callers share one source object; the
                // setter lets a different source be swapped in.
                lock (InstanceLock)
                {
                    if (_instance != null)
                    {
                        return _instance;
                    }
                    // The platform family is read but not used; the Windows source is always
                    // created.
                    Family family = Torritix.Client.Framework.Common.Platform.Instance.Family;
                    _instance = new WmiBaseBoardInfoWindows();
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
        /// Returns the manufacturer retrieved by this instance
        /// </summary>
        [XmlAttribute]
        public string Manufacturer { get; set; }

        /// <summary>
        /// Returns the serial number retrieved by this instance
        /// </summary>
        [XmlAttribute]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Constructor.  Instantiates an instance without inspecting the system.
        /// </summary>
        public WmiBaseBoardInfo()
        {
            Manufacturer = string.Empty;
            SerialNumber = string.Empty;
        }

        /// <summary>
        /// Returns a new instance of this scanned from the local system
        /// </summary>
        /// <returns>Instance of this class</returns>
        public static WmiBaseBoardInfo Discover()
        {
            return Instance.Discover();
        }

        /// <summary>
        /// Returns a new instance of this scanned from a remote system
        /// </summary>
        /// <param name="computerName">Name of the remote computer</param>
        /// <returns>Instance of this class</returns>
        public static WmiBaseBoardInfo Discover(string computerName)
        {
            return Instance.Discover(computerName);
        }

        /// <summary>
        /// Static readonly fields are set up before static members are first used, so the lock
        /// exists before any Instance access even though it is declared last.
        /// </summary>
        [XmlIgnore]
        private static readonly object InstanceLock = new object();
    }
}
